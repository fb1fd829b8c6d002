/*
 * Declares two event delegate shapes and the FieldType codes that tag the value kind of each field
 * descriptor.
 */
using System;

namespace Notrium_Modder
{
	public delegate void ChangedEventHandler(object sender, EventArgs e);
	public delegate void CommentEventHandler(object sender, string e);

	public enum FieldType
	{
		Str = 0,
		MultiStr = 1,
		Int = 2,
		Float = 3,
		Bool = 4,
		List = 5,
		CountedList = 6,
		Map = 7
	}
}
