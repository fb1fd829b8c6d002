/*
 * Describes one animation frame as a loadable object whose field layout adds a texture string and
 * a float time, with 0 as the time's lowest value, to the base fields.
 */
using System.IO;
using System.Collections;

namespace Notrium_Modder
{
	public class AnimationFrame : VeryBaseObject
	{
		public AnimationFrame(Mod mod) : base(mod) { }
		public AnimationFrame(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields(Loading);
			res.Add(new FieldDescriptor("Texture", FieldType.Str));
			res.Add(new FieldDescriptor("Time", FieldType.Float, 0f));
			return res;
		}
	}
}
