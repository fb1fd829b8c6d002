/*
 * Defines a side and a single-reference record used to list the sides it is hostile to. A Side's
 * Hostile sides field holds SideId entries, each storing one id looked up in mod.Sides, and
 * Side.Description prints the Signature of each looked-up side.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
    /// <summary>
    /// A list entry holding one id from mod.Sides.
    /// </summary>
    public class SideId : VeryBaseObject
    {
        public SideId(Mod mod) : base(mod) { }
        public SideId(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

        public override ArrayList GetFields(bool Loading)
        {
            ArrayList fields = base.GetFields(Loading);
            fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.Sides));
            return fields;
        }

        public override string[] Description
        {
            get
            {
                // Prints the looked-up side through ToString, whereas Side.Description prints its
                // Signature.
                return new string[] { mod.Get((int)GetValue("id"), mod.Sides).ToString() };
            }
        }
    }

    public class Side : BaseObject
    {
        public Side(Mod mod) : base(mod) { }
        public Side(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

        public override ArrayList GetFields(bool Loading)
        {
            ArrayList fields = base.GetFields(Loading);
            // This list is opened by start_hostile_sides, not by a begin_ prefix.
            fields.Add(new FieldDescriptor("Hostile sides", FieldType.List, "start_hostile_sides", "end_hostile_sides", typeof(SideId)));
            return fields;
        }

        public override string[] Description
        {
            get
            {
                ArrayList temp = new ArrayList();
                temp.Add("[" + Name + "]");
                // With no hostile sides, only the bracketed name is returned.
                if (((ArrayList)GetValue("Hostile sides")).Count > 0)
                {
                    temp.Add("");
                    temp.Add("Hostile to:");
                    foreach (SideId el in (ArrayList)GetValue("Hostile sides"))
                        temp.Add("  [" + mod.Get((int)el.GetValue("id"), mod.Sides).Signature + "]");
                }
                return (string[])temp.ToArray(typeof(string));
            }
        }
    }
}
