/*
 * Describes a song entry: an ID, the song text and whether it can be picked at random. Its text
 * form is the Song field itself.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
    public class Song : VeryBaseObject
    {
        public Song(Mod mod) : base(mod) { }
        public Song(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

        public override ArrayList GetFields(bool Loading)
        {
            // Starts from an empty list rather than base.GetFields, so a song has only these three
            // fields.
            ArrayList fields = new ArrayList();
            fields.Add(new FieldDescriptor("ID", FieldType.Int, 0));
            fields.Add(new FieldDescriptor("Song", FieldType.Str));
            fields.Add(new FieldDescriptor("Can be randomly selected", FieldType.Bool));
            return fields;
        }

        public override string ToString()
        {
            // This cast needs the stored Song value to be a string.
            return (string)GetValue("Song");
        }
    }
}
