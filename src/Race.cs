/*
 * Defines the player race record and the three kinds of entry nested in it: player specialties,
 * disabled item classes and weapon frames. Each type lists its fields through GetFields and builds
 * readable text through Description. The race fields include four list fields whose entries are
 * created as the nested types, plus a list of JustAnId entries. Race.Description then collects the
 * Description text of its weapon frames and specialties under headed sections. The specialty type
 * keeps two lookup tables in static fields; every instance shares them, and the first read of each
 * property builds it.
 */
using System;
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
    /// <summary>
    /// A race is a BaseObject with start settings, body and texture fields, and four lists of
    /// nested records.
    /// </summary>
    public class Race : BaseObject
    {
        public Race(Mod mod) : base(mod) { }
        public Race(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }
        
        /// <summary>
        /// One entry of a race's Specialties list. Type decides what the four float parameters Par0
        /// to Par3 mean, and Level limits the difficulties at which the specialty applies.
        /// </summary>
        public class PlayerSpecialty : VeryBaseObject
        {
            public PlayerSpecialty(Mod mod) : base(mod) { }
            public PlayerSpecialty(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }
            /// <summary>
            /// Cached across all instances and built on the first read of SpecTypes. Each key is a
            /// type code, and each value is an ArrayList holding one BaseObject that carries the
            /// same ID and a display Name.
            /// </summary>
            protected static SortedList specTypes = null;
            public SortedList SpecTypes
            {
                get
                {
                    if (specTypes == null)
                    {
                        specTypes = new SortedList();
                        // Each string's array index is its type code. The "?" at index 1 only
                        // keeps codes 2 to 7 at their positions.
                        string[] types = new string[] { "0=cannot drop item class", "?", "2=has item slot", "3=start with item", "4=cannot drop item", "5=has bar", "6=if bar1 < x%, change bar2", "7=if bar1 > x%, change bar2" };
                        for (int i = 0; i < types.Length; ++i)
                        {
                            BaseObject obj = new BaseObject(mod);
                            obj.SetValue("ID", i);
                            obj.SetValue("Name", types[i]);
                            // Key and ID are both i, so a stored Type value and its table entry
                            // match.
                            specTypes.Add(i, new ArrayList(new object[] { obj }));
                        }
                        // Removing key 1 leaves codes 0 and 2 to 7. Type 1 gets no named entry and
                        // falls to the default branches in GetFields and Description.
                        specTypes.Remove(1);
                    }
                    return specTypes;
                }
            }

            /// <summary>
            /// Cached in the same way as specTypes, keyed by the difficulty codes -2 to 2.
            /// </summary>
            protected static SortedList levels = null;
            public SortedList Levels
            {
                get
                {
                    if (levels == null)
                    {
                        levels = new SortedList();
                        string[] _levels = new string[] { "Easy", "Easy and Medium", "All", "Medium and Hard", "Hard" };
                        for (int i = 0; i < _levels.Length; ++i)
                        {
                            BaseObject obj = new BaseObject(mod);
                            // Indexes are shifted down by 2, so i=0 gives -2 "Easy", i=2 gives 0
                            // "All" and i=4 gives 2 "Hard". These match the -2 to 2 range of the
                            // Level field and the wording in Description.
                            obj.SetValue("ID", i - 2);
                            obj.SetValue("Name", _levels[i]);
                            levels.Add(i - 2, new ArrayList(new object[] { obj }));
                        }
                    }
                    return levels;
                }
            }

            /// <summary>
            /// Base fields come first, then Description, Type and Level, then Message and Par0 to
            /// Par3. Every branch adds the same names in the same order; only the extra descriptor
            /// arguments change with Type.
            /// </summary>
            public override ArrayList GetFields(bool Loading)
            {
                ArrayList fields = base.GetFields(Loading);
                fields.Add(new FieldDescriptor("Description", FieldType.Str));
                // The range 0 to 7 covers code 1 even though SpecTypes has no entry for it.
                fields.Add(new FieldDescriptor("Type", FieldType.Int, 0, 7, SpecTypes));
                fields.Add(new FieldDescriptor("Level", FieldType.Int, -2, 2, Levels));
                // When Loading is true, the parameters get plain descriptors without reading Type,
                // which is itself one of these fields. Otherwise the switch reads the current Type
                // to attach per-type labels and lookup lists.
                if (Loading)
                {
                    fields.Add(new FieldDescriptor("Message", FieldType.Str));
                    fields.Add(new FieldDescriptor("Par0", FieldType.Float));
                    fields.Add(new FieldDescriptor("Par1", FieldType.Float));
                    fields.Add(new FieldDescriptor("Par2", FieldType.Float));
                    fields.Add(new FieldDescriptor("Par3", FieldType.Float));
                }
                else switch (Type)
                    {
                        // For type 0, Par0 is an item class number. The other parameters get empty
                        // labels and are not used by Description.
                        case 0:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, null));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, null, "Item class"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                            break;
                        // For type 2, Message holds a texture name, Par0 is the slot, and Par1 and
                        // Par2 give the X and Y position.
                        case 2:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, "Texture"));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, null, "Item slot"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "X"));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Y"));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                            break;
                        // For type 3, Par0 picks from mod.Items. Par1 is the count and gets 1.0f
                        // where the other parameters get 0.0f or null.
                        case 3:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, null));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, mod.Items, "Item"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, 1.0f, null, null, "Number"));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                            break;
                        case 4:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, null));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, mod.Items, "Item"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                            break;
                        // For type 5, Par0 picks the bar from mod.Bars, and Par1 to Par3 give its
                        // minimum, maximum and initial value.
                        case 5:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, null));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, mod.Bars, "Bar"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Min"));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Max"));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Initial"));
                            break;
                        // Types 6 and 7 get identical descriptors, with two bar lookups and a
                        // percent and a value. Only the comparison wording in Description tells
                        // them apart.
                        case 6:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, null));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, mod.Bars, "Checked bar"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Precent"));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, 0.0f, null, mod.Bars, "Updated bar"));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Value"));
                            break;
                        case 7:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str, null, null, null, null));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float, 0.0f, null, mod.Bars, "Checked bar"));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Precent"));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float, 0.0f, null, mod.Bars, "Updated bar"));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Value"));
                            break;
                        // Reached for type 1 and any other code outside 0 to 7, with the same
                        // plain descriptors as loading.
                        default:
                            fields.Add(new FieldDescriptor("Message", FieldType.Str));
                            fields.Add(new FieldDescriptor("Par0", FieldType.Float));
                            fields.Add(new FieldDescriptor("Par1", FieldType.Float));
                            fields.Add(new FieldDescriptor("Par2", FieldType.Float));
                            fields.Add(new FieldDescriptor("Par3", FieldType.Float));
                            break;
                    }
                return fields;
            }

            /// <summary>
            /// These are unboxing casts, so the stored value must be exactly an int or a float. For
            /// example, an int stored in Par0 would throw InvalidCastException.
            /// </summary>
            public int Type { get { return (int)GetValue("Type"); } }
            public int Level { get { return (int)GetValue("Level"); } }
            public float Par0 { get { return (float)GetValue("Par0"); } }
            public float Par1 { get { return (float)GetValue("Par1"); } }
            public float Par2 { get { return (float)GetValue("Par2"); } }
            public float Par3 { get { return (float)GetValue("Par3"); } }

            public override string[] Description
            {
                get
                {
                    // The output starts with the bracketed description and an optional indented
                    // message, then adds a level line and one line for the type.
                    ArrayList description = new ArrayList();
                    description.Add("[" + GetValue("Description") + "]");
                    if ((string)GetValue("Message") != "") description.Add("  " + GetValue("Message"));
                    // Level 0 ("All") adds no line. For example, Level -1 gives "if level is not
                    // Hard", which matches the "Easy and Medium" entry in Levels.
                    if (Level != 0)
                        description.Add("if level is " +
                            (Level == -2 ? "Easy" :
                            Level == -1 ? "not Hard" :
                            Level == 0 ? "any" :
                            Level == 1 ? "not Easy" :
                            Level == 2 ? "Hard" :
                            "UNKNOWN"));
                    switch (Type)
                    {
                        case 0:
                            description.Add("  cannot drop item class " + Par0);
                            break;
                        case 2:
                            description.Add("  has item slot " + Par0 + " at (" + Par1 + " ;" + Par2 + ")");
                            break;
                        case 3:
                            // (int)Par0 truncates toward zero, so 2.9 becomes 2. That number and
                            // mod.Items go to mod.Get, and the result's Signature is printed.
                            description.Add("  starts with " + Par1 + " of [" + mod.Get((int)Par0, mod.Items).Signature + "] items");
                            break;
                        case 4:
                            description.Add("  cannot drop [" + mod.Get((int)Par0, mod.Items).Signature + "]");
                            break;
                        case 5:
                            description.Add(String.Format("  has [{0}] bar with a range of ({1}:{2}) and initial value {3}", mod.Get((int)Par0, mod.Bars).Signature, Par1, Par2, Par3));
                            break;
                        case 6:
                            // Type 6 reads "less than" and type 7 reads "greater than". Both look
                            // up Par0 and Par2 in mod.Bars.
                            description.Add(String.Format("  if [{0}] bar is less than {1}% modify [{2}] bar by {3}", mod.Get((int)Par0, mod.Bars).Signature, Par1, mod.Get((int)Par2, mod.Bars).Signature, Par3));
                            break;
                        case 7:
                            description.Add(String.Format("  if [{0}] bar is greater than {1}% modify [{2}] bar by {3}", mod.Get((int)Par0, mod.Bars).Signature, Par1, mod.Get((int)Par2, mod.Bars).Signature, Par3));
                            break;
                        default:
                            // Covers type 1 and any unknown code by printing the raw type and all
                            // four parameters.
                            description.Add(String.Format("[unknown player specialty {0} {1} {2} {3} {4}]", Type, Par0, Par1, Par2, Par3));
                            break;
                    }
                    return (string[])description.ToArray(typeof(string));
                }
            }
        }

        /// <summary>
        /// One entry of a race's Disabled item classes list, holding a number and a message.
        /// </summary>
        public class DisabledItemClass : VeryBaseObject
        {
            public DisabledItemClass(Mod mod) : base(mod) { }
            public DisabledItemClass(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

            public override ArrayList GetFields(bool Loading)
            {
                ArrayList fields = base.GetFields(Loading);
                fields.Add(new FieldDescriptor("Number", FieldType.Int));
                fields.Add(new FieldDescriptor("Message", FieldType.Str));
                return fields;
            }

            public override string[] Description
            {
                get
                {
                    // Concatenating with "" makes the result a string. Number 3 with message "x"
                    // gives "3: x".
                    return new string[] { "" + GetValue("Number") + ": " + GetValue("Message") };
                }
            }
        }

        /// <summary>
        /// One entry of a race's Weapon frames list, linking a weapon class to a texture row and an
        /// offset.
        /// </summary>
        public class WeaponFrame : VeryBaseObject
        {
            public WeaponFrame(Mod mod) : base(mod) { }
            public WeaponFrame(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

            public override ArrayList GetFields(bool Loading)
            {
                ArrayList fields = base.GetFields(Loading);
                // Class is looked up in mod.WeaponClasses, and Row is limited to 0 to 3.
                fields.Add(new FieldDescriptor("Class", FieldType.Int, 0, null, mod.WeaponClasses));
                fields.Add(new FieldDescriptor("Can use", FieldType.Bool));
                fields.Add(new FieldDescriptor("Texture", FieldType.Str));
                fields.Add(new FieldDescriptor("Row", FieldType.Int, 0, 3));
                fields.Add(new FieldDescriptor("X", FieldType.Float));
                fields.Add(new FieldDescriptor("Y", FieldType.Float));
                return fields;
            }

            public override string[] Description
            {
                get
                {
                    string text;
                    // Bool fields are read back as ints here. Only 1 prints "can use"; any other
                    // value prints "can't use".
                    if ((int)GetValue("Can use") == 1) text = "can use"; else text = "can't use";
                    text += " weapon class [" + mod.Get((int)GetValue("Class"), mod.WeaponClasses).Signature + "]";
                    return new string[] { text };
                }
            }
        }

        /// <summary>
        /// Race fields follow the base fields in this order. Each list field gives the strings that
        /// open and close the list and the type created for each of its entries.
        /// </summary>
        public override ArrayList GetFields(bool Loading)
        {
            ArrayList fields = base.GetFields(Loading);
            fields.Add(new FieldDescriptor("Can start", FieldType.Bool));
            fields.Add(new FieldDescriptor("Side", FieldType.Int, 0, null, mod.Sides));
            fields.Add(new FieldDescriptor("Start area", FieldType.Int, 0, null, mod.Areas));
            fields.Add(new FieldDescriptor("Journal", FieldType.Str));
            fields.Add(new FieldDescriptor("Description", FieldType.MultiStr));
            fields.Add(new FieldDescriptor("Creature", FieldType.Int, 0, null, mod.Creatures));
            fields.Add(new FieldDescriptor("Start animation", FieldType.Int, 0, null, mod.Animations));
            // Day length has a lower bound of 1, and the other numeric fields start at 0.
            fields.Add(new FieldDescriptor("Day length", FieldType.Int, 1));
            fields.Add(new FieldDescriptor("Carry weight", FieldType.Float, 0.0f));
            fields.Add(new FieldDescriptor("Temperature modifier", FieldType.Float));
            fields.Add(new FieldDescriptor("Ragdoll texture", FieldType.Str));
            fields.Add(new FieldDescriptor("Interface texture", FieldType.Str));
            fields.Add(new FieldDescriptor("Weapon frames", FieldType.List, "begin_weapon_frames", "end_weapon_frames", typeof(WeaponFrame)));
            fields.Add(new FieldDescriptor("Specialties", FieldType.List, "begin_specialties", "end_specialties", typeof(PlayerSpecialty)));
            fields.Add(new FieldDescriptor("Disabled endings", FieldType.List, "begin_disabled_endings", "end_disabled_endings", typeof(JustAnId)));
            fields.Add(new FieldDescriptor("Disabled item classes", FieldType.List, "begin_disabled_item_classes", "end_disabled_item_classes", typeof(DisabledItemClass)));
            return fields;
        }

        /// <summary>
        /// Builds the name, playability, side and start area lines, then one section for each
        /// non-empty list that has a heading.
        /// </summary>
        public override string[] Description
        {
            get
            {
                ArrayList temp = new ArrayList();
                temp.Add("[" + GetValue("Name") + "]");
                if ((int)GetValue("Can start") == 1) temp.Add("playable"); else temp.Add("unplayable");
                temp.Add("side: [" + mod.Get((int)GetValue("Side"), mod.Sides).Signature + "]");
                temp.Add("starts in: [" + mod.Get((int)GetValue("Start area"), mod.Areas).Signature + "]");
                // A section with its blank line and heading appears only when its list has
                // entries. Disabled endings get no section.
                if (((ArrayList)GetValue("Weapon frames")).Count > 0)
                {
                    temp.Add("");
                    temp.Add("---------Weapon frames---------");
                    foreach (WeaponFrame el in (ArrayList)GetValue("Weapon frames"))
                        temp.AddRange(el.Description);
                }
                if (((ArrayList)GetValue("Specialties")).Count > 0)
                {
                    temp.Add("");
                    temp.Add("---------Specialties---------");
                    // Each specialty may give several lines, so a blank line follows each one to
                    // keep them apart.
                    foreach (PlayerSpecialty el in (ArrayList)GetValue("Specialties"))
                    {
                        temp.AddRange(el.Description);
                        temp.Add("");
                    }
                }
                if (((ArrayList)GetValue("Disabled item classes")).Count > 0)
                {
                    temp.Add("");
                    temp.Add("---------Disabled item classes---------");
                    // Entries here go through ToString rather than Description and are indented by
                    // two spaces.
                    foreach (DisabledItemClass el in (ArrayList)GetValue("Disabled item classes"))
                        temp.Add("  " + el.ToString());
                }
                return (string[])temp.ToArray(typeof(string));
            }
        }
    }
}
