/*
 * Describes the editable fields of a creature record and of two script kinds nested in it, and
 * turns their stored values into readable summary lines. GetFields adds a FieldDescriptor for each
 * setting to the base list. Some of these fields are tied to the mod's item, particle, tactic or
 * weapon tables, or to a small fixed choice list built lazily in a static SortedList.
 * GetFieldDescription and the Description properties read the values back through GetValue. Fields
 * that pair up are folded into one line under the first, so the partner's case returns nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Notrium_Modder
{
	public class Creature : BaseObject
	{
		/// <summary>
		/// Static, so every Creature shares it; it is filled once, with BaseObject entries made
		/// from the mod of whichever instance first reads AttackType.
		/// </summary>
		protected static SortedList attackType = null;

		public Creature(Mod mod) : base(mod)
		{
		}

		public Creature(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			: base(file, mod, EndSign, ErrorPath, out Errors, out Success)
		{
		}

		public SortedList AttackType
		{
			get
			{
				if (attackType == null)
				{
					attackType = new SortedList();

					string[] list = new string[] { "ranged", "close" };
					BaseObject desc;

					// Key i maps to a one-item ArrayList holding a BaseObject whose ID is i, so
					// key 0 is ranged and key 1 is close, the same numbers GetFieldDescription
					// tests for.
					for (int i = 0; i < list.Length; ++i)
					{
						desc = new BaseObject(mod);
						desc.SetValue("ID", i);
						desc.SetValue("Name", list[i]);
						attackType.Add(i, new ArrayList(new object[] { desc }));
					}
				}

				return attackType;
			}
		}

		public override ArrayList GetFields(bool Loading)
		{
			// The creature's fields follow those of the base class; a field given a mod table
			// holds an index into it, as GetFieldDescription shows for Corpse item, which looks
			// its value up in mod.Items.
			ArrayList res = base.GetFields(Loading);

			res.Add(new FieldDescriptor("Class", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Texture", FieldType.Str));
			res.Add(new FieldDescriptor("Draw layer", FieldType.Int, 0, 2));
			res.Add(new FieldDescriptor("Corpse item", FieldType.Int, -2, null, mod.Items));
			res.Add(new FieldDescriptor("Corpse item amount", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Attack type", FieldType.Int, 0, 1, this.AttackType));
			res.Add(new FieldDescriptor("Radar particle", FieldType.Int, -1, null, mod.Particles));
			res.Add(new FieldDescriptor("Primary tactic", FieldType.Int, 0, null, mod.Tactics));
			res.Add(new FieldDescriptor("Secondary tactic", FieldType.Int, 0, null, mod.Tactics));
			res.Add(new FieldDescriptor("Footstep particle", FieldType.Int, -1, null, mod.Particles));
			res.Add(new FieldDescriptor("Death countdown", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Eat item", FieldType.Int, -1, null, mod.Items));

			res.Add(new FieldDescriptor("Size", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Weight", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Max speed", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Min speed", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Leg speed", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Turn speed", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Inertia", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Hide behind walls", FieldType.Bool));

			res.Add(new FieldDescriptor("Weapon", FieldType.Int, -1, null, mod.Weapons));
			res.Add(new FieldDescriptor("Weapon X", FieldType.Float));
			res.Add(new FieldDescriptor("Weapon Y", FieldType.Float));

			res.Add(new FieldDescriptor("Blood particle", FieldType.Int, 0, null, mod.Particles));
			res.Add(new FieldDescriptor("Bars visible", FieldType.Bool));
			res.Add(new FieldDescriptor("Death speed", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("Can cross areas", FieldType.Bool));

			res.Add(new FieldDescriptor("Hear range", FieldType.Float, 0.0f));
			res.Add(new FieldDescriptor("See range", FieldType.Float, 0.0f));
			// The second number is a full turn, 2π, so this angle is measured in radians.
			res.Add(new FieldDescriptor("See angle", FieldType.Float, 0.0f, (float)Math.PI * 2.0f));

			// List fields name a begin marker, an end marker and the type of their entries;
			// TimedScript and DeathScript below are two such entry types.
			res.Add(new FieldDescriptor("Footstep sounds", FieldType.List, "begin_footstep_sounds", "end_footstep_sounds", typeof(SmallSound)));
			res.Add(new FieldDescriptor("Hit sounds", FieldType.List, "begin_hit_sounds", "end_hit_sounds", typeof(SmallSound)));
			res.Add(new FieldDescriptor("Die sounds", FieldType.List, "begin_die_sounds", "end_die_sounds", typeof(SmallSound)));

			res.Add(new FieldDescriptor("Eat block", FieldType.List, "begin_eat_block", "end_eat_block", typeof(SimpleScript)));
			res.Add(new FieldDescriptor("Death block", FieldType.List, "begin_death_block", "end_death_block", typeof(DeathScript)));
			res.Add(new FieldDescriptor("Hit block", FieldType.List, "begin_hit_block", "end_hit_block", typeof(SimpleScript)));
			res.Add(new FieldDescriptor("Timed block", FieldType.List, "begin_timed_block", "end_timed_block", typeof(TimedScript)));

			res.Add(new FieldDescriptor("Specialties", FieldType.List, "begin_specialties", "end_specialties", typeof(Specialty)));

			return res;
		}

		public override string[] GetFieldDescription(FieldDescriptor Desc)
		{
			ArrayList res = new ArrayList();

			switch (Desc.Name)
			{
				// These add no line of their own because their values are printed with a partner:
				// the amount under Corpse item, Max speed under Min speed.
				case "Corpse item amount":
				case "Max speed":
					break;

				case "Corpse item":
					// A negative index means no corpse item; for amount 2 and an item whose
					// Signature is s, the line reads "leaves 2 of [s] item".
					if ((int)GetValue("Corpse item") >= 0)
					{
						res.Add("leaves " + GetValue("Corpse item amount") + " of [" + mod.Get((int)GetValue("Corpse item"), mod.Items).Signature + "] item");
					}
					break;

				case "Attack type":
					// Only 0 and 1 are keys of AttackType; any other stored number is reported as
					// unknown.
					if ((int)GetValue("Attack type") == 0 || (int)GetValue("Attack type") == 1)
						res.Add((int)GetValue("Attack type") == 0 ? "attacks from distance" : "closes to attack");
					else
						res.Add("UNKNOWN attack type");
					break;

				case "Death countdown":
					if ((int)GetValue("Death countdown") > 0)
						res.Add("lives for " + GetValue("Death countdown") + " seconds");
					break;

				case "Min speed":
					// Example: Min speed 1.5 and Max speed 3 give "speed: 1.5 - 3".
					res.Add("speed: " + GetValue("Min speed") + " - " + GetValue("Max speed"));
					break;

				case "Hide behind walls":
					// The flag is read back as an int, with 1 meaning set; any other value adds no
					// line.
					if ((int)GetValue("Hide behind walls") == 1)
						res.Add("not visible behind walls");
					break;

				case "Can cross areas":
					if ((int)GetValue("Can cross areas") == 1)
						res.Add("can cross area borders");
					break;

				default:
					// Fields without a case here take the base class's wording.
					res.AddRange(base.GetFieldDescription(Desc));
					break;
			}

			return (string[])res.ToArray(typeof(string));
		}

		/// <summary>
		/// One entry of a creature's Timed block; its Description shows it as running every Time
		/// milliseconds, with conditions under "if" and effects under "then".
		/// </summary>
		public class TimedScript : VeryBaseObject
		{
			public TimedScript(Mod mod)
				: base(mod)
			{
			}

			public TimedScript(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
				: base(file, mod, EndSign, ErrorPath, out Errors, out Success)
			{
			}

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList res = base.GetFields(Loading);

				res.Add(new FieldDescriptor("Time", FieldType.Int, 0));
				res.Add(new FieldDescriptor("Conditions", FieldType.List, "begin_conditions", "end_conditions", typeof(Condition)));
				res.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects", "end_effects", typeof(Effect)));

				return res;
			}

			public override string[] Description
			{
				get
				{
					ArrayList res = new ArrayList();

					// Time is held in milliseconds, so 2500 becomes "run every 2.5 seconds".
					res.Add(String.Format("run every {0} seconds", (int)GetValue("Time") / 1000.0d));
					// "if" appears only when there are conditions, and "then" only when effects
					// follow; with no conditions the effects sit straight under the first line.
					// Only the first line of each condition's or effect's Description is used.
					if (((ArrayList)GetValue("Conditions")).Count > 0)
					{
						res.Add("  if");
						foreach (Condition cond in (ArrayList)GetValue("Conditions"))
							res.Add("    " + cond.Description[0]);
						if (((ArrayList)GetValue("Effects")).Count > 0)
							res.Add("  then");
					}
					foreach (Effect eff in (ArrayList)GetValue("Effects"))
						res.Add("    " + eff.Description[0]);

					return (string[])res.ToArray(typeof(string));
				}
			}
		}

		/// <summary>
		/// One entry of a creature's Death block, laid out like TimedScript but headed by the kind
		/// of death instead of a period.
		/// </summary>
		public class DeathScript : VeryBaseObject
		{
			/// <summary>
			/// Static like attackType, so it is built once and shared by all DeathScript objects;
			/// its keys 0 to 2 match the cases in Description.
			/// </summary>
			protected static SortedList killType = null;

			public DeathScript(Mod mod)
				: base(mod)
			{
			}

			public DeathScript(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
				: base(file, mod, EndSign, ErrorPath, out Errors, out Success)
			{
			}

			public SortedList KillType
			{
				get
				{
					if (killType == null)
					{
						killType = new SortedList();

						string[] list = new string[] { "any death", "timed death", "killed by player" };
						BaseObject desc;

						for (int i = 0; i < list.Length; ++i)
						{
							desc = new BaseObject(mod);
							desc.SetValue("ID", i);
							desc.SetValue("Name", list[i]);
							killType.Add(i, new ArrayList(new object[] { desc }));
						}
					}

					return killType;
				}
			}

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList res = base.GetFields(Loading);

				// Type is tied to KillType, whose three keys 0, 1 and 2 are the only values
				// Description names.
				res.Add(new FieldDescriptor("Type", FieldType.Int, 0, 2, this.KillType));
				res.Add(new FieldDescriptor("Conditions", FieldType.List, "begin_conditions", "end_conditions", typeof(Condition)));
				res.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects", "end_effects", typeof(Effect)));

				return res;
			}

			public override string[] Description
			{
				get
				{
					ArrayList res = new ArrayList();

					switch ((int)GetValue("Type"))
					{
						case 0:
							res.Add("When dies");
							break;

						case 1:
							res.Add("When dies by itself");
							break;

						case 2:
							res.Add("When killed by player");
							break;

						// A value outside 0 to 2 still yields a header line, so the listing below
						// it keeps its place.
						default:
							res.Add("Unknown death type");
							break;
					}

					// Same if/then layout as TimedScript.Description.
					if (((ArrayList)GetValue("Conditions")).Count > 0)
					{
						res.Add("  if");
						foreach (Condition cond in (ArrayList)GetValue("Conditions"))
							res.Add("    " + cond.Description[0]);
						if (((ArrayList)GetValue("Effects")).Count > 0)
							res.Add("  then");
					}
					foreach (Effect eff in (ArrayList)GetValue("Effects"))
						res.Add("    " + eff.Description[0]);

					return (string[])res.ToArray(typeof(string));
				}
			}
		}
	}
}
