/*
 * Represents a sound by a single string field, Sample, which is also its whole description.
 */
using System.Collections;

namespace Notrium_Modder
{
	public class SmallSound : VeryBaseObject
	{
		public SmallSound(Mod mod) : base(mod){}
		public SmallSound(System.IO.StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			: base(file, mod, EndSign, ErrorPath, out Errors, out Success){}

		public override System.Collections.ArrayList GetFields(bool Loading)
		{
			ArrayList arr = base.GetFields (Loading);
			arr.Add(new FieldDescriptor("Sample", FieldType.Str));
			return arr;
		}

		public override string[] Description
		{
			get
			{
				// Returns the stored Sample as the only line; the cast requires the value to be a
				// string or null.
				return new string[]{(string)GetValue("Sample")};
			}
		}
	}
}
