/*
 * Describes a sound as a named object with one Sample field, and its Description is that single
 * sample string.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
    public class Sound : BaseObject
    {
        public Sound(Mod mod) : base(mod) { }
        public Sound(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

        public override ArrayList GetFields(bool Loading)
        {
            ArrayList fields = base.GetFields(Loading);
            fields.Add(new FieldDescriptor("Sample", FieldType.Str));
            return fields;
        }

        public override string[] Description
        {
            get
            {
                // Returns a single line holding the Sample value, cast to string.
                return new string[] { (string)GetValue("Sample") };
            }
        }
    }
}
