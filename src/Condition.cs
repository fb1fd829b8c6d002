/*
 * Describes one scripted game condition as a numeric Type plus two float parameters, Par0 and
 * Par1, whose meaning changes with Type. GetFields tells the shared loading and editing code which
 * fields exist: while loading, both parameters are plain floats; otherwise each Type picks labels,
 * limits and the mod list a parameter indexes into. oldToString, reached through Description,
 * turns the same three values into readable text by resolving indexes with mod.Get. WhatLinks
 * reports references whose target depends on Par1 or on the sign of Par0. Five static SortedLists
 * are built lazily on first read and supply the choice lists for Type and for several parameters.
 */
using System.Collections;
using System;

namespace Notrium_Modder
{
	public class Condition : VeryBaseObject
	{
		/// <summary>
		/// Static caches shared by every Condition; each maps an index to a one-element ArrayList
		/// holding a BaseObject with ID and Name. Each stays null until its property is first read.
		/// After that the same list, built with the mod of the instance that read it first, is
		/// returned to all instances.
		/// </summary>
		protected static SortedList specTypes = null;
		protected static SortedList yesNo = null;
		protected static SortedList comp = null;
		protected static SortedList level = null;
		protected static SortedList mb = null;

		#region SpecTypes
		/// <summary>
		/// The position of each entry is its Type number, so this order must match the case numbers
		/// in GetFields, oldToString and WhatLinks. Inserting an entry in the middle would shift
		/// every later type, and the Type field's upper limit comes from this array's length.
		/// </summary>
		static private string[] specTypesAsStrings = {"must have item", "near plot_object", "near plot_object class", "creature's bar >= x",
														  "killed all creatures from area", "creature's bar < x", "player is race", "player is not race", "random",
														  "player is(not) in shade", "creature has eaten x eat items", "item is (not) wielded", "game difficulty",
														  "area", "near creature", "player is near", "has free weight", "terrain", "creature's bar maximum >= x",
														  "tactic", "anger level", "side", "creature is of type/class", "creature is (not) player", "player's bar >= x",
														  "player's bar < x", "creature is not of type/class", "creature's last dialog", "raining",
														  "amount of creatures in area >= x", "amount of creatures in area < x", "amount of creature class in area >= x",
														  "amount of creature class in area < x", "creature carried by another creature", "creature carrying another creature",
														  "near item", "creature's bar visible", "mouse button", "creature's bar = x", "creature's bar <> x",
														  "creature's bar1 < creature's bar2", "creature's bar1 > creature's bar2",
														  "creature's bar1 = creature's bar2", "creature's bar < x%", "creature's bar > x%",
														  "last weapon", "must have item class"};
		/// <summary>
		/// Built on first read with one entry per string, keyed 0 to 46 with the current array;
		/// those keys are the values the Type field stores.
		/// </summary>
		public SortedList SpecTypes
		{
			get
			{
				if (specTypes == null)
				{
					specTypes = new SortedList();
					foreach (string s in specTypesAsStrings)
					{
						BaseObject obj = new BaseObject(mod);
						// Count before Add is the next index, so IDs run 0, 1, 2 in array order
						// and always equal the key.
						obj.SetValue("ID", specTypes.Count);
						// The name carries the number as a prefix, so index 8 becomes "8=random".
						obj.SetValue("Name", specTypes.Count + "=" + s);
						specTypes.Add(specTypes.Count, new ArrayList(new BaseObject[]{obj}));
					}
				}
				return specTypes;
			}
		}
		#endregion SpecTypes

		#region CommonSpecVars
		/// <summary>
		/// Index 0 is "yes" and 1 is "no", which is why the descriptions treat a parameter of 0 as
		/// the positive wording and any other value as the negated one.
		/// </summary>
		static private string[] yesNoAsStrings = {"yes", "no"};
		public SortedList YesNo
		{
			get
			{
				if (yesNo == null)
				{
					yesNo = new SortedList();
					foreach (string s in yesNoAsStrings)
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", yesNo.Count);
						obj.SetValue("Name", s);
						yesNo.Add(yesNo.Count, new ArrayList(new BaseObject[]{obj}));
					}
				}
				return yesNo;
			}
		}
		/// <summary>
		/// Order gives 0 = higher, 1 = lower, 2 = equal, the same mapping oldToString hard-codes
		/// for type 12's Par0.
		/// </summary>
		static private string[] compAsStrings = {"higher", "lower", "equal"};
		public SortedList Comp
		{
			get
			{
				if (comp == null)
				{
					comp = new SortedList();
					foreach (string s in compAsStrings)
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", comp.Count);
						obj.SetValue("Name", s);
						comp.Add(comp.Count, new ArrayList(new BaseObject[]{obj}));
					}
				}
				return comp;
			}
		}
		/// <summary>
		/// Order gives 0 = easy, 1 = normal, 2 = hard, used as Par1 of type 12.
		/// </summary>
		static private string[] levelAsStrings = {"easy", "normal", "hard"};
		public SortedList Level
		{
			get
			{
				if (level == null)
				{
					level = new SortedList();
					foreach (string s in levelAsStrings)
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", level.Count);
						obj.SetValue("Name", s);
						level.Add(level.Count, new ArrayList(new BaseObject[]{obj}));
					}
				}
				return level;
			}
		}
		/// <summary>
		/// Order gives 0 = left, 1 = right, 2 = middle, matching the text oldToString prints for
		/// type 37.
		/// </summary>
		static private string[] mbAsStrings = {"left", "right", "middle"};
		public SortedList MB
		{
			get
			{
				if (mb == null)
				{
					mb = new SortedList();
					foreach (string s in mbAsStrings)
					{
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID", mb.Count);
						obj.SetValue("Name", s);
						mb.Add(mb.Count, new ArrayList(new BaseObject[]{obj}));
					}
				}
				return mb;
			}
		}
		#endregion

		public Condition(Mod mod) : base(mod){}
		public Condition(System.IO.StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			: base(file, mod, EndSign, ErrorPath, out Errors, out Success){}

		/// <summary>
		/// Extends the base field list with Type, Par0 and Par1, in that order. When Loading is
		/// false the Par descriptors are chosen from the current Type, and for types 22 and 26 also
		/// from the current Par1, so the result can change after those values are edited.
		/// </summary>
		public override System.Collections.ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields (Loading);
			// Type's numeric range is 0 to the last index of specTypesAsStrings, and SpecTypes
			// supplies its choices.
			res.Add(new FieldDescriptor("Type", FieldType.Int, 0, specTypesAsStrings.Length - 1, SpecTypes));
			// While loading, both parameters get bare float descriptors with no list or label; the
			// type-specific descriptors below are built only outside loading.
			if (Loading)
			{
				res.Add(new FieldDescriptor("Par0", FieldType.Float));
				res.Add(new FieldDescriptor("Par1", FieldType.Float));
			}
			else
			{
				// Each case adds exactly one Par0 and one Par1 descriptor, so every type exposes
				// both parameters even when it uses only one.
				switch (Type)
				{
					case 0://must have
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Items, "Item"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 1f, null, null, "Count"));
						break;
					case 1://plot_object
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.PlotObjects, "Plot object"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Distance"));
						break;
					case 2://plot_object_class
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.PlotObjectClasses, "Plot object class"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Distance"));
						break;
					case 3://bar >=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 4://killed_all
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Creatures, "Creature"));
						// -1 stands for the current area, as oldToString prints "current" when
						// Par1 == -1.
						res.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, mod.Areas, "Area"));
						break;
					case 5://bar<
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 6://is
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Races, "Race"));
						// Types that use only Par0 still describe Par1, with no limits, list or
						// label.
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 7://is(not)
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Races, "Race"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 8://random
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, null, "One of"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 9://in_shade
						// The 0f and 1f passed with YesNo match its keys 0 and 1.
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, YesNo, "In shade"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 10://times_eaten
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, null, "Number"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 11://is(not)_wielded
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Items, "Item"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Wielded"));
						break;
					case 12://difficulty=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 2f, Comp, "Comparison"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 2f, Level, "Level"));
						break;
					case 13://load_area=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Areas, "Area"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is"));
						break;
					case 14://near
						// Par0 here may be negative, naming a creature class by -Par0 as
						// oldToString shows, and its first numeric argument is -50f instead of the
						// 0f used elsewhere.
						res.Add(new FieldDescriptor("Par0", FieldType.Float, -50f, null, mod.Creatures, "Creature (Class)"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Distance"));
						break;
					case 15://player_is_near
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, null, "Distance"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Near"));
						break;
					case 16://has_free_weight
						res.Add(new FieldDescriptor("Par0", FieldType.Float, null, null, null, "Weight"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 17://terrain=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Terrains, "Terrain"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is"));
						break;
					case 18://bar_max>=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 19://tactic=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Tactics, "Tactic"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Primary"));
						break;
					case 20://level_anger
						// Unlike every other case, Par1 is described before Par0 here.
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "More"));
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, null, "Value"));
						break;
					case 21://side=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Sides, "Side"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is"));
						break;
					case 22://class=
					case 26://class<>
						// The Par0 descriptor depends on the current Par1: 0 ("yes" in YesNo)
						// makes Par0 a creature from mod.Creatures, 1 makes it a bare class
						// number, and any other value gives an unlabeled descriptor.
						// Convert.ToInt32 rounds to nearest, so a Par1 of 0.4 still selects the
						// creature list.
						switch (Convert.ToInt32(Par1))
						{
							case 0:
								res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Creatures, "Creature"));
								break;
							case 1:
								res.Add(new FieldDescriptor("Par0", FieldType.Float, 1f, null, null, "Class"));
								break;
							default:
								res.Add(new FieldDescriptor("Par0", FieldType.Float, null, null, null, null));
								break;
						}
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is creature"));
						break;
					case 23://is_player
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, YesNo, "Is"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 24://player_bar>=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 25://player_bar<
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 27://dialog was
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Dialogs, "Dialog"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is"));
						break;
					case 28://raining
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, YesNo, "Is raining"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 29://creatures_in_area>
						// -1 is the value oldToString treats as any creature, dropping the
						// creature name.
						res.Add(new FieldDescriptor("Par0", FieldType.Float, -1f, null, mod.Creatures, "Creature"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Number"));
						break;
					case 30://creatures_in_area<
						res.Add(new FieldDescriptor("Par0", FieldType.Float, -1f, null, mod.Creatures, "Creature"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Number"));
						break;
					case 31://class_in_area>
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 1f, null, null, "Class"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Number"));
						break;
					case 32://class_in_area<
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 1f, null, null, "Class"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Number"));
						break;
					case 33://is_carried
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, YesNo, "Is carried"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 34://carries
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, YesNo, "Carries"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
						break;
					case 35://near_item
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Items, "Item"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Distance"));
						break;
					case 36://bar_visible
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is visible"));
						break;
					case 37://mouse_button
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 2f, MB, "Button"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, YesNo, "Is pressed"));
						break;
					case 38://bar=
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 39://bar<>
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Value"));
						break;
					case 40://bar<bar
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar 1"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Bar 2"));
						break;
					case 41://bar>bar
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar 1"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Bar 2"));
						break;
					case 42://bar=bar
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar 1"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Bar 2"));
						break;
					case 43://bar_<_per_cent
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Percentage"));
						break;
					case 44://bar_>_per_cent
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, mod.Bars, "Bar"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Percentage"));
						break;
					case 45://last_weapon_is
						// Par0 is a weapon ID when non-negative and the negated ID of a weapon
						// class when negative. The first numeric argument is the negated last key
						// of mod.WeaponClasses, the largest key in that sorted list; with class
						// keys 1 to 4 it is -4f.
						res.Add(new FieldDescriptor("Par0", FieldType.Float, (float)-(int)mod.WeaponClasses.GetKey(mod.WeaponClasses.Count - 1), null, mod.Weapons, "Weapon (Class)"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Time"));
						break;
					case 46://has_class
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 1f, null, null, "Class"));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Number"));
						break;
					default:
						// Types outside the known cases still get both parameter descriptors, with
						// no list or label.
						res.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, null, null, null));
						res.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, null));
						break;
				}
			}
			return res;
		}

		/// <summary>
		/// These getters unbox the stored value, so Type must be stored as an int and the
		/// parameters as floats.
		/// </summary>
		public int Type
		{
			get {return (int)GetValue("Type");}
		}
		public float Par0
		{
			get {return (float)GetValue("Par0");}
		}
		public float Par1
		{
			get {return (float)GetValue("Par1");}
		}

		#region Description
		/// <summary>
		/// A single line produced by oldToString.
		/// </summary>
		public override string[] Description
		{
			get
			{
				return new string[]{oldToString()};
			}
		}
		/// <summary>
		/// Builds text from Type, Par0 and Par1. Parameters that index a mod list are truncated
		/// with (int) and resolved through mod.Get. Yes/no parameters print the positive wording
		/// for 0 and the negated wording for any other value.
		/// </summary>
		public string oldToString()
		{
			switch (Type)
			{
				case 0://must have
					// Par0 = 3 and Par1 = 2 give "player has 2 of [...] item", with the signature
					// of item 3 in the brackets.
					return String.Format("player has {0} of [{1}] item", Par1, mod.Get((int)Par0, mod.Items).Signature);
				case 1://plot_object
					return String.Format("creature is closer than {0}px to [{1}] plot object", Par1, mod.Get((int)Par0, mod.PlotObjects).Signature);
				case 2://plot_object_class
					return String.Format("creature is closer than {0}px to [{1}] plot object class", Par1, mod.Get((int)Par0, mod.PlotObjectClasses).Signature);
				case 3://bar >=
					return String.Format("creature's [{0}] bar >= {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 4://killed_all
					// Par1 == -1 prints "current"; any other value is looked up as an area.
					return String.Format("all [{0}] creatures in {1} area are killed", mod.Get((int)Par0, mod.Creatures).Signature, Par1 == -1 ? "current" : "[" + mod.Get((int)Par1, mod.Areas).Signature + "]");
				case 5://bar<
					return String.Format("creature's [{0}] bar < {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 6://is
					return "player is [" + mod.Get((int)Par0, mod.Races).Signature + "]";
				case 7://is(not)
					return "player is not [" + mod.Get((int)Par0, mod.Races).Signature + "]";
				case 8://random
					return "random 1/" + Par0;
				case 9://in_shade
					// Par0 = 1 gives "player is not in shade".
					return "player is " + (Par0 == 0 ? "" : "not ") + "in shade";
				case 10://times_eaten
					return "creature has eaten " + Par0 + " times";
				case 11://is(not)_wielded
					return "[" + mod.Get((int)Par0, mod.Items).Signature + "] item is " + (Par1 == 0 ? "" : "not ") + "wielded";
				case 12://difficulty=
					// Par0 chooses higher/lower/equal and Par1 chooses easy/normal/hard, each
					// falling through to its last word for any value other than 0 and 1. Par0 = 2
					// and Par1 = 1 read "difficulty is equal to normal".
					return "difficulty is " + (Par0 == 0 ? "higher than " : (Par0 == 1 ? "lower than " : "equal to ")) + (Par1 == 0 ? "easy" : Par1 == 1 ? "normal" : "hard");
				case 13://load_area=
					return "area is" + (Par1 == 0 ? "" : " not") + " [" + mod.Get((int)Par0, mod.Areas).Signature + "]";
				case 14://near
					// A negative Par0 names a class by its absolute value: Par0 = -3 and Par1 = 40
					// print "creature is closer than 40px to creature of class 3".
					return String.Format("creature is closer than {0}px to {1}", Par1, Par0 >= 0 ? String.Format("[{0}] creature", mod.Get((int)Par0, mod.Creatures).Signature) : "creature of class " + (-Par0));
				case 15://player_is_near
					return String.Format("player is {0} than {1}px", Par1 == 0 ? "nearer" : "farther", Par0);
				case 16://has_free_weight
					return "player has " + Par0 + " free weight";
				case 17://terrain=
					return "terrain is" + (Par1 == 0 ? "" : " not") + " [" + mod.Get((int)Par0, mod.Terrains).Signature + "]";
				case 18://bar_max>=
					return String.Format("creature's [{0}] bar maximum >= {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 19://tactic=
					return "creature's " + (Par1 == 0 ? "primary" : "secondary") + " tactic is [" + mod.Get((int)Par0, mod.Tactics).Signature + "]";
				case 20://level_anger
					return "creature's anger level is " + (Par1 == 0 ? "no less than " : "less than ") + Par0;
				case 21://side=
					return "creature is" + (Par1 == 0 ? "" : " not") + " of [" + mod.Get((int)Par0, mod.Sides).Signature + "] side";
				case 22://class=
					// Par1 == 0 resolves Par0 as a creature; otherwise Par0 is printed as a raw
					// class number, matching the descriptor switch in GetFields.
					return "creature is " + (Par1 == 0 ? "[" + mod.Get((int)Par0, mod.Creatures).Signature + "]" : "of " + Par0 + " class");
				case 23://is_player
					return "creature is" + (Par0 == 0 ? "" : " not") + " player";
				case 24://player_bar>=
					return String.Format("player's [{0}] bar >= {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 25://player_bar<
					return String.Format("player's [{0}] bar < {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 26://class<>
					return "creature is not " + (Par1 == 0 ? "[" + mod.Get((int)Par0, mod.Creatures).Signature + "]" : "of " + Par0 + " class");
				case 27://dialog was
					return "creature's last dialog was" + (Par1 == 0 ? "" : " not") + " [" + mod.Get((int)Par0, mod.Dialogs).Signature + "]";
				case 28://raining
					return "it is" + (Par0 == 0 ? "" : " not") + " raining";
				case 29://creatures_in_area>
					// Par0 == -1 omits the creature name, so the count covers any creatures.
					return String.Format("there are no less than {0} {1}creatures in area", Par1, (Par0 == -1 ? "" : " [" + mod.Get((int)Par0, mod.Creatures).Signature + "]"));
				case 30://creatures_in_area<
					return String.Format("there are less than {0} {1}creatures in area", Par1, (Par0 == -1 ? "" : " [" + mod.Get((int)Par0, mod.Creatures).Signature + "]"));
				case 31://class_in_area>
					return String.Format("there are no less than {0} creatures of {1} class in area", Par1, Par0);
				case 32://class_in_area<
					return String.Format("there are less than {0} creatures of {1} class in area", Par1, Par0);
				case 33://is_carried
					return "creature is" + (Par0 == 0 ? "" : " not") + " being carried";
				case 34://carries
					return "creature " + (Par0 == 0 ? "carries" : "doesn't carry") + " other creature";
				case 35://near_item
					return String.Format("creature is closer than {0}px to [{1}] item", Par1, mod.Get((int)Par0, mod.Items).Signature);
				case 36://bar_visible
					return "creature's [" + mod.Get((int)Par0, mod.Bars).Signature + "] bar is" + (Par1 == 0 ? "" : " not") + " visible";
				case 37://mouse_button
					return (Par0 == 0 ? "left" : Par0 == 1 ? "right" : "middle") + " mouse button is" + (Par1 == 0 ? "" : " not") + " pressed";
				case 38://bar=
					return String.Format("creature's [{0}] bar = {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 39://bar<>
					return String.Format("creature's [{0}] bar <> {1}", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 40://bar<bar
					return String.Format("creature's [{0}] bar < [{1}] bar", mod.Get((int)Par0, mod.Bars).Signature, mod.Get((int)Par1, mod.Bars).Signature);
				case 41://bar>bar
					return String.Format("creature's [{0}] bar > [{1}] bar", mod.Get((int)Par0, mod.Bars).Signature, mod.Get((int)Par1, mod.Bars).Signature);
				case 42://bar=bar
					return String.Format("creature's [{0}] bar = [{1}] bar", mod.Get((int)Par0, mod.Bars).Signature, mod.Get((int)Par1, mod.Bars).Signature);
				case 43://bar_<_per_cent
					return String.Format("creature's [{0}] bar is less than {1}%", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 44://bar_>_per_cent
					return String.Format("creature's [{0}] bar is more than {1}%", mod.Get((int)Par0, mod.Bars).Signature, Par1);
				case 45://last_weapon_is
					// A negative Par0 is negated back to a weapon class ID: Par0 = -2 and Par1 =
					// 500 name weapon class 2 within the last 500ms.
					return String.Format("creature was last hit with {0}, in last {1}ms", Par0 >= 0 ? String.Format("[{0}] weapon", mod.Get((int)Par0, mod.Weapons).Signature) : "weapon of [" + mod.Get(-(int)Par0, mod.WeaponClasses).Signature + "] class ", Par1);
				case 46://has_class
					return "player has " + Par1 + " of " + Par0 + " item class";
				default:
					// Unknown types print their raw numbers instead of throwing.
					return String.Format("[unknown condition {0} {1} {2}]", Type, Par0, Par1);
			}
		}
		#endregion

		#region WhatLinks
		/// <summary>
		/// Returns the names of this condition's fields that refer to Obj, each prefixed with
		/// Prefix. Two cases are settled here and return at once without asking base.WhatLinks:
		/// class=/class&lt;&gt; conditions that name a creature, and last-weapon conditions that
		/// name a weapon class.
		/// </summary>
		public override string[] WhatLinks(VeryBaseObject Obj, string Prefix)
		{
			ArrayList al = new ArrayList();
			if (Type == 22 || Type == 26)//class=, class<>
			{
				// Par0 holds a creature ID only when Par1 is 0. The check compares the runtime
				// type's short name, so it matches only objects whose class is named exactly
				// Creature. Otherwise control falls through to the checks below.
				if (Par1 == 0 && Obj.GetType().Name == "Creature")//class is<>creature
				{
					// Convert.ToInt32 rounds to nearest with ties to even, so a stored 2.5
					// compares as 2. The (int) cast requires the ID to be stored as an int.
					if (Convert.ToInt32(Par0) == (int)Obj.GetValue("ID")) al.Add(Prefix+"Creature");
					return (string[])al.ToArray(typeof(string));
				}
			}
			// A negative Par0 holds the negated weapon-class ID, so -Par0 is compared with Obj's
			// ID; a non-negative Par0 goes to the base check.
			if (Type == 45 && Par0 < 0 && Obj.GetType().Name == "WeaponClass")//last weapon is
			{
				if (Convert.ToInt32(-Par0) == (int)Obj.GetValue("ID")) al.Add(Prefix+"WeaponClass");
				return (string[])al.ToArray(typeof(string));
			}
			// Everything not settled above goes to base.WhatLinks, including class=/class<>
			// conditions whose Par1 is nonzero.
			al.AddRange(base.WhatLinks(Obj, Prefix));
			return (string[])al.ToArray(typeof(string));
		}
		#endregion
	}
}
