/*
 * Defines WeaponClass, a plain named object that weapons refer to, and Weapon. Weapon's field
 * layout covers projectile behaviour, visuals, sounds, push forces and three nested lists: wield
 * conditions, fire effects and hit effects. Two static lookup tables supply names for the trace
 * and effect colour codes. Description turns the stored values into readable lines, converting
 * millisecond timings and skipping parts that are unset or empty.
 */
using System;
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
	public class WeaponClass : BaseObject
	{
		public WeaponClass(Mod mod) : base(mod) { }
	}
	public class Weapon : BaseObject
	{
		public Weapon(Mod mod) : base(mod) { }
		public Weapon(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

		/// <summary>
		/// Shared by all weapons and built on first access; keys 0 to 5 follow the name order
		/// because Count is read before each insert.
		/// </summary>
		protected static SortedList trace = null;
		public SortedList Trace
		{
			get
			{
				if (trace == null)
				{
					trace = new SortedList();
					foreach (string s in new string[] {
								"no",
								"blue",
								"bullet",
								"red",
								"green",
								"yellow"
						})
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", trace.Count);
						obj.SetValue("Name", s);
						trace[trace.Count] = new ArrayList(new object[] { obj });
					}
				}
				return trace;
			}
		}
		/// <summary>
		/// Keys are 0 no, 1 red, 2 green and 3 blue; the field that uses this table allows -1,
		/// which has no entry here.
		/// </summary>
		protected static SortedList effColor = null;
		public SortedList EffColor
		{
			get
			{
				if (effColor == null)
				{
					effColor = new SortedList();
					foreach (string s in new string[] {
								"no",
								"red",
								"green",
								"blue"
						})
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", effColor.Count);
						obj.SetValue("Name", s);
						effColor[effColor.Count] = new ArrayList(new object[] { obj });
					}
				}
				return effColor;
			}
		}

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields(Loading);
			// Class is an index into mod.WeaponClasses, with 0 as its lowest value.
			res.Add(new FieldDescriptor("Class", FieldType.Int, 0, null, mod.WeaponClasses));
			res.Add(new FieldDescriptor("Texture", FieldType.Str));
			res.Add(new FieldDescriptor("Bullet count", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Piercing", FieldType.Bool));
			res.Add(new FieldDescriptor("Bullet size", FieldType.Float));
			// Spread is bounded from 0 to 2π, computed in double and cast to float.
			res.Add(new FieldDescriptor("Spread", FieldType.Float, 0f, (float)(Math.PI*2)));
			res.Add(new FieldDescriptor("Bullet speed", FieldType.Float));
			res.Add(new FieldDescriptor("Bullet time", FieldType.Float));
			res.Add(new FieldDescriptor("Fire rate", FieldType.Int));
			res.Add(new FieldDescriptor("Trace", FieldType.Int, 0, 5, Trace));
			res.Add(new FieldDescriptor("Effect color", FieldType.Int, -1, 3, EffColor));
			res.Add(new FieldDescriptor("Particle", FieldType.Int, -1, null, mod.Particles));
			res.Add(new FieldDescriptor("Effect sound", FieldType.Str));
			res.Add(new FieldDescriptor("Push target", FieldType.Float));
			res.Add(new FieldDescriptor("Push shooter", FieldType.Float));
			res.Add(new FieldDescriptor("Fire sound", FieldType.Str));
			res.Add(new FieldDescriptor("Hit sound", FieldType.Str));
			res.Add(new FieldDescriptor("Anger", FieldType.Float));
			res.Add(new FieldDescriptor("Wield conditions", FieldType.List, "begin_wield_conditions", "end_wield_conditions", typeof(Condition)));
			res.Add(new FieldDescriptor("Fire effects", FieldType.List, "begin_fire_effects", "end_fire_effects", typeof(Effect)));
			res.Add(new FieldDescriptor("Hit effects", FieldType.List, "begin_hit_effects", "end_hit_effects", typeof(Effect)));
			return res;
		}

		public override string[] Description
		{
			get
			{
				ArrayList res = new ArrayList();
				res.Add("[" + GetValue("Name") + "]");
				res.Add("bullets: " + GetValue("Bullet count"));
				res.Add("spread: " + GetValue("Spread"));
				res.Add("piercing: " + ((int)GetValue("Piercing") == 1 ? "yes" : "no"));
				// Trace codes outside 0 to 5 add no line.
				switch ((int)GetValue("Trace"))
				{
					case 1: res.Add("blue trace"); break;
					case 4: res.Add("green trace"); break;
					case 0: res.Add("no trace"); break;
					case 3: res.Add("red trace"); break;
					case 2: res.Add("bullet trace"); break;
					case 5: res.Add("yellow trace"); break;
				}
				res.Add("speed: " + GetValue("Bullet speed"));
				// Bullet time is in milliseconds, so 1500 shows as 1.5sec.
				res.Add("shot time: " + (((float)GetValue("Bullet time")) / 1000d) + "sec");
				// Fire rate is read as milliseconds between shots, so 250 gives 4 shots/second; a
				// rate of 0 gives Infinity because the division is done in double.
				res.Add("fire rate: " + (1000d / ((int)GetValue("Fire rate"))) + " shots/second");
				ArrayList eff = new ArrayList();
				// An effect colour of 0 or -1 adds nothing, and the on-hit line is printed only if
				// a colour or a particle was added.
				switch ((int)GetValue("Effect color"))
				{
					case 3: eff.Add("colorise with blue"); break;
					case 2: eff.Add("colorise with green"); break;
					case 1: eff.Add("colorise with red"); break;
				}
				// Particle values below 0 skip the lookup; otherwise the index is resolved through
				// mod.Get against mod.Particles.
				if ((int)GetValue("Particle") >= 0)
					eff.Add("emit [" + mod.Get((int)GetValue("Particle"), mod.Particles).Signature + "] particles");
				if (eff.Count > 0)
					res.Add("on hit " + string.Join(", ", (string[])eff.ToArray(typeof(string))));
				// Push values are shown only when positive.
				if ((float)GetValue("Push target") > 0)
					res.Add("target pushed: " + GetValue("Push target"));
				if ((float)GetValue("Push shooter") > 0)
					res.Add("shooter pushed: " + GetValue("Push shooter"));
				res.Add("anger level: " + GetValue("Anger"));
				// Each nested list gets a heading only when it is non-empty, and only the first
				// description line of each item is listed.
				if (((ArrayList)GetValue("Wield conditions")).Count > 0)
				{
					res.Add("");
					res.Add("---------Wield conditions---------");
					foreach (Condition c in (ArrayList)GetValue("Wield conditions"))
						res.Add("  " + c.Description[0]);
				}
				if (((ArrayList)GetValue("Fire effects")).Count > 0)
				{
					res.Add("");
					res.Add("---------Fire effects---------");
					foreach (Effect c in (ArrayList)GetValue("Fire effects"))
						res.Add("  " + c.Description[0]);
				}
				if (((ArrayList)GetValue("Hit effects")).Count > 0)
				{
					res.Add("");
					res.Add("---------Hit effects---------");
					foreach (Effect c in (ArrayList)GetValue("Hit effects"))
						res.Add("  " + c.Description[0]);
				}
				return (string[])res.ToArray(typeof(string));
			}
		}
	}
}
