/*
 * Models a creature specialty: a Type code from 0 to 5 plus four float parameters, Par0 to Par3,
 * whose meaning depends on that code. GetFields builds the field layout and labels and bounds each
 * parameter by type. It also attaches lookup tables, either mod lists such as bars or lights or
 * the small static tables built here. oldToString turns the same values back into one readable
 * sentence, and Description exposes that sentence as a single-element array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Notrium_Modder
{
	public class Specialty : VeryBaseObject
	{
		public Specialty(Mod mod) : base(mod) { }
		public Specialty(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

		/// <summary>
		/// Shared by every Specialty instance and built once, on the first access of SpecTypes,
		/// using the mod of whichever instance asks first.
		/// </summary>
		protected static SortedList specTypes = null;
		public SortedList SpecTypes
		{
			get
			{
				if (specTypes == null)
				{
					specTypes = new SortedList();
					// Keys run 0 to 5 because Count is read before each insert, so "0=has bar"
					// gets key 0 and ID 0. Each value is an ArrayList holding one BaseObject with
					// ID and Name, the same shape as the other lookup tables here.
					foreach (string s in new string[] {
								"0=has bar",
								"1=weapon class damage multiplier",
								"2=carries light",
								"3=force AI calculation",
								"4=prevent collision detection",
								"5=force AI to be never calculated"
						})
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", specTypes.Count);
						obj.SetValue("Name", s);
						specTypes[specTypes.Count] = new ArrayList(new object[] { obj });
					}
				}
				return specTypes;
			}
		}

		/// <summary>
		/// Two-entry table, with key 0 "no" and key 1 "yes", used for the four collision flags of
		/// type 4.
		/// </summary>
		protected static SortedList yesNo = null;
		public SortedList YesNo
		{
			get
			{
				if (yesNo == null)
				{
					yesNo = new SortedList();
					foreach (string s in new string[] {
								"no",
								"yes"
						})
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", yesNo.Count);
						obj.SetValue("Name", s);
						yesNo[yesNo.Count] = new ArrayList(new object[] { obj });
					}
				}
				return yesNo;
			}
		}

		/// <summary>
		/// Keys are 0 hands, 1 legs and 2 head, matching the 0 to 2 range on Par3 for type 2.
		/// </summary>
		protected static SortedList attachTo = null;
		public SortedList AttachTo
		{
			get
			{
				if (attachTo == null)
				{
					attachTo = new SortedList();
					foreach (string s in new string[] {
								"hands",
								"legs",
								"head"
						})
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", attachTo.Count);
						obj.SetValue("Name", s);
						attachTo[attachTo.Count] = new ArrayList(new object[] { obj });
					}
				}
				return attachTo;
			}
		}

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields(Loading);
			res.Add(new FieldDescriptor("Description", FieldType.Str));
			// The range 0 to 5 matches the six SpecTypes entries.
			res.Add(new FieldDescriptor("Type", FieldType.Int, 0, 5, SpecTypes));
			// While loading, the four parameters get plain float descriptors, so the layout does
			// not depend on Type. Otherwise the layout below is chosen from the current Type
			// value.
			if (Loading)
			{
				res.Add(new FieldDescriptor("Par0", FieldType.Float));
				res.Add(new FieldDescriptor("Par1", FieldType.Float));
				res.Add(new FieldDescriptor("Par2", FieldType.Float));
				res.Add(new FieldDescriptor("Par3", FieldType.Float));
			}
			else
			{
				switch (Type)
				{
					case 0:
						// Par0 holds a bar index stored as a float, with mod.Bars as its lookup;
						// oldToString casts it back to int.
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Min"));
						res.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Max"));
						res.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Initial"));
						break;
					case 1:
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.WeaponClasses, "Class"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Multiplier"));
						res.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
						res.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
						break;
					case 2:
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Lights, "Light"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Size"));
						res.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Transparency"));
						res.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, 2f, AttachTo, "Attach to"));
						break;
					// Types 3 and 5 take no parameters, so all four stay unlabelled floats.
					case 3:
					case 5:
						res.Add(new FieldDescriptor("Par0", FieldType.Float, null, null, null, ""));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						res.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
						res.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
						break;
					case 4:
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, YesNo, "Ignore plot objects"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Ignore creatures"));
						res.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, 1f, YesNo, "Ignore bullets"));
						res.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, 1f, YesNo, "Ignore props"));
						break;
					// Types outside 0 to 5 fall back to the same unlabelled floats used during
					// loading.
					default:
						res.Add(new FieldDescriptor("Par0", FieldType.Float));
						res.Add(new FieldDescriptor("Par1", FieldType.Float));
						res.Add(new FieldDescriptor("Par2", FieldType.Float));
						res.Add(new FieldDescriptor("Par3", FieldType.Float));
						break;
				}
			}
			return res;
		}
		public int Type { get { return (int)GetValue("Type"); } }
		public float Par0 { get { return (float)GetValue("Par0"); } }
		public float Par1 { get { return (float)GetValue("Par1"); } }
		public float Par2 { get { return (float)GetValue("Par2"); } }
		public float Par3 { get { return (float)GetValue("Par3"); } }

		public override string [] Description { get { return new string[] { oldToString() }; } }

		public string oldToString()
		{
			// Picks a sentence template by Type. Parameters that refer to mod lists are truncated
			// to int and passed to mod.Get along with the matching list.
			switch (Type)
			{
				case 0: return string.Format("has [{0}] bar with a range of ({1}:{2}) and initial value {3}", mod.Get((int)Par0, mod.Bars).Signature, Par1, Par2, Par3);
				case 1: return string.Format("damage from [{0}] weapon class is multiplyed by {1}", mod.Get((int)Par0, mod.WeaponClasses).Signature, Par1);
				// A Par3 of 0 reads hands, 1 reads legs, and any other value reads head.
				case 2: return string.Format("carries [{0}] light with {1} size, {2} transparency, attached to {3}",
					mod.Get((int)Par0, mod.Lights).Signature, Par1, Par2,
					Par3 == 0 ? "hands" : (Par3 == 1 ? "legs" : "head"));
				case 3: return string.Format("creature's AI always calculates");
				// Each flag adds its item only when it is exactly 1, so Par0=1 and Par2=1 give
				// "prevented colision detection with: plot objects; bullets;".
				case 4: return string.Format("prevented colision detection with:{0}{1}{2}{3}", Par0 == 1 ? " plot objects;" : "", Par1 == 1 ? " creatures;" : "", Par2 == 1 ? " bullets;" : "", Par3 == 1 ? " props;" : "");
				case 5: return string.Format("creature's AI never calculates");
				default: return string.Format("[unknown specialty {0} {1} {2} {3} {4}]", Type, Par0, Par1, Par2, Par3);
			}
		}
	}
}
