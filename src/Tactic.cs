/*
 * Models an AI tactic as a named object holding an ordered list of AngerLevel entries. Each level
 * gives a relative size, an action code from 0 to 6 with one integer parameter, and hit and eat
 * flags. The Levels list is read between begin_levels and end_levels tags. Tactic's Description
 * joins each level's lines under a heading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Notrium_Modder
{
	public class Tactic : BaseObject
	{
		public class AngerLevel : VeryBaseObject
		{
			public AngerLevel(Mod mod) : base(mod) {}
			public AngerLevel(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) {}

			/// <summary>
			/// Static and shared by all levels; keys 0 to 6 follow the order of the names because
			/// Count is taken before each insert.
			/// </summary>
			protected static SortedList action = null;
			public SortedList Action { get {
					if(action == null)
					{
						action = new SortedList();
						foreach(string s in new string[] {
								"do nothing",
								"stagger",
								"follow",
								"charge",
								"retreat",
								"hold position",
								"fire at random"
						})
						{
							BaseObject obj = new BaseObject(mod);
							obj.SetValue("ID", action.Count);
							obj.SetValue("Name", s);
							action[action.Count] = new ArrayList(new object[] { obj });
						}
					}
					return action;
				}
			}

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList res = base.GetFields(Loading);
				res.Add(new FieldDescriptor("Size", FieldType.Int, 0));
				// The range 0 to 6 matches the seven Action entries.
				res.Add(new FieldDescriptor("Action", FieldType.Int, 0, 6, Action));
				res.Add(new FieldDescriptor("Par", FieldType.Int, 0));
				res.Add(new FieldDescriptor("Can hit", FieldType.Bool));
				res.Add(new FieldDescriptor("Can eat", FieldType.Bool));
				return res;
			}

			public override string [] Description { get {
					ArrayList res = new ArrayList();
					res.Add("relative size: " + GetValue("Size"));
					// Only actions 2 and 5 use Par, as a distance in pixels; for example, action 5
					// with Par 200 reads "hold position, chase enemies no farther than 200px".
					switch((int)GetValue("Action"))
					{
						case 0: res.Add("do nothing"); break;
						case 1: res.Add("stagger"); break;
						case 2: res.Add("follow frendlies, attack enemy, when it's nearer than "+GetValue("Par")+"px"); break;
						case 3: res.Add("attack enemies"); break;
						case 4: res.Add("run from enemies"); break;
						case 5: res.Add("hold position, chase enemies no farther than "+GetValue("Par")+"px"); break;
						case 6: res.Add("fire at random"); break;
						default: res.Add("[unknown tactic action "+GetValue("Action")+" "+GetValue("Par")+"]"); break;
					}
					// Bool fields are read back as int, with 1 meaning true.
					res.Add((int)GetValue("Can hit") == 1 ? "can hit enemies" : "can't hit enemies");
					res.Add((int)GetValue("Can eat") == 1 ? "can eat" : "can't eat");
					// The trailing empty line separates consecutive levels in Tactic's combined
					// description.
					res.Add("");
					return (string[])res.ToArray(typeof(string));
				} }
		}
		public Tactic(Mod mod) : base(mod) { }
		public Tactic(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields(Loading);
			res.Add(new FieldDescriptor("Levels", FieldType.List, "begin_levels", "end_levels", typeof(AngerLevel)));
			return res;
		}

		public override string[] Description
		{
			get
			{
				ArrayList res = new ArrayList();
				res.Add("[" + Name + "]");
				// The heading is added only when at least one level exists, so an empty tactic
				// shows just its bracketed name.
				if (((ArrayList)GetValue("Levels")).Count > 0)
				{
					res.Add("");
					res.Add("------Levels------");
					foreach(AngerLevel lvl in (ArrayList)GetValue("Levels"))
						res.AddRange(lvl.Description);
				}
				return (string[])res.ToArray(typeof(string));
			}
		}
	}
}
