/*
 * Defines a script record: its trigger settings, timing, message and sound, plus lists of
 * conditions and effects. GetFields declares these, and the calling creature code is checked
 * against a shared three-entry lookup table. Description turns a script into an if/then text
 * block, showing only the first Description line of each condition and effect.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
    public class Script : BaseObject
    {
        public Script(Mod mod) : base(mod) { }
        public Script(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

        /// <summary>
        /// Shared by all scripts and built on the first read of CallCreature. Keys 0 to 2 map to
        /// one-entry ArrayLists holding a BaseObject with that ID and Name.
        /// </summary>
        protected static SortedList callCreature = null;
        public SortedList CallCreature
        {
            get
            {
                if (callCreature == null)
                {
                    callCreature = new SortedList();
                    string[] callCreatures = new string[] { "player", "nearest to mouse", "player controlled" };
                    for (int i = 0; i < callCreatures.Length; ++i)
                    {
                        BaseObject obj = new BaseObject(mod);
                        obj.SetValue("ID", i);
                        obj.SetValue("Name", callCreatures[i]);
                        callCreature.Add(i, new ArrayList(new object[] { obj }));
                    }
                }
                return callCreature;
            }
        }

        public override ArrayList GetFields(bool Loading)
        {
            ArrayList fields = base.GetFields(Loading);
            fields.Add(new FieldDescriptor("Run by itself", FieldType.Bool));
            fields.Add(new FieldDescriptor("Run at mouse", FieldType.Bool));
            // Limited to 0 to 2, the same codes as the CallCreature keys and the switch in
            // Description.
            fields.Add(new FieldDescriptor("Calling creature", FieldType.Int, 0, 2, CallCreature));
            fields.Add(new FieldDescriptor("Run every", FieldType.Int, 0));
            fields.Add(new FieldDescriptor("Message", FieldType.MultiStr));
            fields.Add(new FieldDescriptor("Journalled", FieldType.Bool));
            fields.Add(new FieldDescriptor("Sound", FieldType.Str));
            fields.Add(new FieldDescriptor("Delay next by", FieldType.Int, 0));
            fields.Add(new FieldDescriptor("One time", FieldType.Bool));
            fields.Add(new FieldDescriptor("Conditions", FieldType.List, "begin_conditions", "end_conditions", typeof(Condition)));
            fields.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects", "end_effects", typeof(Effect)));
            return fields;
        }

        public override string[] Description
        {
            get
            {
                ArrayList temp = new ArrayList();
                temp.Add("[" + GetValue("Name") + "]");
                temp.Add(GetValue("Message"));
                // Repeats the CallCreature names so the text does not need the table. Codes
                // outside 0 to 2 print as unknown.
                switch ((int)GetValue("Calling creature"))
                {
                    case 0:
                        temp.Add("Calling creature: player");
                        break;
                    case 1:
                        temp.Add("Calling creature: nearest to mouse");
                        break;
                    case 2:
                        temp.Add("Calling creature: player controlled");
                        break;
                    default:
                        temp.Add("UNKNOWN calling creature");
                        break;
                }

                // Bool fields compare against 1. A one-time script "checks every" interval, while
                // any other value reads "runs continuously".
                if ((int)GetValue("One time") == 1)
                    temp.Add("runs one time" + ((int)GetValue("Run by itself") == 1 ? " by itself" : "") + " checks every " + GetValue("Run every") + "ms");
                else
                    temp.Add("runs continuously" + ((int)GetValue("Run by itself") == 1 ? " by itself" : "") + " every " + GetValue("Run every") + "ms");

                // "if" and the conditions appear only when there is at least one condition. "then"
                // is added only when effects follow too.
                if (((ArrayList)GetValue("Conditions")).Count > 0)
                {
                    temp.Add("if");
                    foreach (Condition el in (ArrayList)GetValue("Conditions"))
                        temp.Add("  " + el.Description[0]);
                    if (((ArrayList)GetValue("Effects")).Count > 0)
                        temp.Add("then");
                }

                // Effects are listed even without conditions, and each contributes only its first
                // Description line.
                foreach (Effect el in (ArrayList)GetValue("Effects"))
                    temp.Add("  " + el.Description[0]);
                return (string[])temp.ToArray(typeof(string));
            }
        }
    }
}
