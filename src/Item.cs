/*
 * Defines the editable item record and its nested effect, combination, given-item and wield-slot
 * records. Each record lists its fields through GetFields and renders read-only text through
 * Description. Every GetFields override appends to the list the base returns, so the base fields
 * always come first, followed by the fields below in the order they are added. List fields carry
 * their own nested record type. Item.Description adds external combinations and the pairs of items
 * that combine into this one, turning IDs into signatures through mod.Get. Writing an item's
 * Combinations makes the mod recalculate combinations.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Notrium_Modder
{
	/// <summary>
	/// Summary description for Item.
	/// </summary>

	// Predmet
	public class Item:BaseObject
	{
		public Item(Mod mod): base(mod){}
		public Item(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

		/// <summary>
		/// Static, so one table is shared by every Item. It is built on the first read, and its
		/// objects keep the mod of whichever Item read ShowType first.
		/// </summary>
		protected static SortedList showType=null;
		/// <summary>
		/// Lookup table for the "Show on radar" field. It has the same shape as the ListForm
		/// collections: each key maps to an ArrayList of the objects with that ID.
		/// </summary>
		public SortedList ShowType
		{
			get
			{
				if (showType==null)
				{
					showType=new SortedList();
					// Each label takes the current count as its key and ID, so the three entries
					// get 0, 1 and 2 in this order.
					foreach (string s in new string[] {"don't show","show on scanner","always show"})
					{
						BaseObject obj=new BaseObject(mod);
						obj.SetValue("ID",showType.Count);
						obj.SetValue("Name",s);

						showType.Add(showType.Count,new ArrayList(new BaseObject[] {obj}));
					}
				}
				return showType;
			}
		}

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList result=base.GetFields (Loading);
			result.Add(new FieldDescriptor("Class",FieldType.Int));
			result.Add(new FieldDescriptor("Weight",FieldType.Float));
			result.Add(new FieldDescriptor("Short description",FieldType.MultiStr));
			result.Add(new FieldDescriptor("Long description",FieldType.MultiStr));
			result.Add(new FieldDescriptor("Size",FieldType.Float));
			result.Add(new FieldDescriptor("Show on radar",FieldType.Int,0,2,ShowType));
			result.Add(new FieldDescriptor("Particle",FieldType.Int,-1,null,mod.Particles));
			result.Add(new FieldDescriptor("Show in inventory",FieldType.Bool));
			result.Add(new FieldDescriptor("Texture",FieldType.Str));
			result.Add(new FieldDescriptor("Wield script",FieldType.Int,-1,null,mod.Scripts));
			result.Add(new FieldDescriptor("Wield disable script",FieldType.Int,-1,null,mod.Scripts));
			result.Add(new FieldDescriptor("Show help",FieldType.Bool));
			// Each list field names the marker strings that open and close its block and the
			// nested type built for each entry.
			result.Add(new FieldDescriptor("Slots",FieldType.List,"begin_wield_slots","end_wield_slots",typeof(WieldSlot)));
			result.Add(new FieldDescriptor("Effects",FieldType.List,"begin_effects_block","end_effects_block",typeof(ItemEffect)));
			result.Add(new FieldDescriptor("Combinations",FieldType.List,"begin_combinations","end_combinations",typeof(ItemCombination)));
			return result;
		}

		public override string[] Description
		{
			get
			{
				ArrayList result=new ArrayList();
				result.AddRange(base.Description);

				// External combinations are headed and listed only when there are any, and each
				// one adds all of its Description lines.
				if (DerivedCombinations.Count>0)
				{
					result.Add("----------External combinations----------");
					foreach (ItemCombination c in DerivedCombinations)
						result.AddRange(c.Description);
				}
				// The heading appears only when GotFrom has entries; for an empty list the loop
				// below adds nothing.
				if (GotFrom.Count>0)
					result.Add("----------Combined from----------");

				// Each entry holds {first source ID, second source ID}, the two items that
				// combine into this one.
				foreach (int[] gf in GotFrom)
					result.Add(string.Format("  [{0}]+[{1}]",mod.Get(gf[0],mod.Items).Signature,mod.Get(gf[1],mod.Items).Signature));
				return (string[])result.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Combinations shown under the "External combinations" heading. This class reads the list
		/// but never fills it.
		/// </summary>
		public ArrayList DerivedCombinations=new ArrayList();
		public ArrayList GotFrom=new ArrayList();	// int[2]s {FromID1, FromID2}

		/// <summary>
		/// The base stores the value before the mod's combinations are recalculated.
		/// </summary>
		public override void SetValue(string Name, object Value)
		{
			base.SetValue (Name,Value);
			if (Name=="Combinations") mod.RecalcCombinations();
		}

		/// <summary>
		/// One use of an item, with its key, texts, sound, vanish flag, conditions and effects,
		/// described as a short if/then block.
		/// </summary>
		public class ItemEffect:VeryBaseObject
		{
			public ItemEffect(Mod mod): base(mod){}
			public ItemEffect(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList result=base.GetFields (Loading);

				result.Add(new FieldDescriptor("Event text",FieldType.Str));
				result.Add(new FieldDescriptor("Fail text",FieldType.Str));
				result.Add(new FieldDescriptor("Sound",FieldType.Str));
				result.Add(new FieldDescriptor("Vanish",FieldType.Bool));
				result.Add(new FieldDescriptor("Key",FieldType.Str));
				result.Add(new FieldDescriptor("Quick",FieldType.Str));
				result.Add(new FieldDescriptor("Conditions",FieldType.List,"begin_conditions","end_conditions",typeof(Condition)));
				result.Add(new FieldDescriptor("Effects",FieldType.List,"begin_effects","end_effects",typeof(Effect)));
				
				return result;
			}

			public override string[] Description
			{
				get
				{
					ArrayList result=new ArrayList();

					string Key=(string )GetValue("Key");
					string Quick=(string )GetValue("Quick");

					// A Key or Quick of "-1" stands for none. Key "E", Quick "-1" and Vanish 1
					// give "Used with 'E' (discarded):". Both "-1" with Vanish 0 give "Use:".
					result.Add((Key!="-1" ? "Used with '"+Key+"'":"Use") + (Quick!="-1" ? " (quick '"+Quick+"')":"") + ((int )GetValue("Vanish")==1 ? " (discarded)":"") + ":");

					// The "if" block appears only when there are conditions, and "then" only when
					// effects follow as well. Each condition and each effect adds just the first
					// line of its own Description.
					if (((ArrayList )GetValue("Conditions")).Count>0)
					{
						result.Add("  if");
						foreach (Condition c in (ArrayList )GetValue("Conditions"))
							result.Add("    "+c.Description[0]);
						if (((ArrayList )GetValue("Effects")).Count>0)
							result.Add("  then");
					}
					foreach (Effect c in (ArrayList )GetValue("Effects"))
						result.Add("    "+c.Description[0]);
					
					return (string[])result.ToArray(typeof(string));
				}
			}
		}
		/// <summary>
		/// Combining this item with a partner item, with the time it takes, what is discarded and
		/// the items produced.
		/// </summary>
		public class ItemCombination:VeryBaseObject
		{
			public ItemCombination(Mod mod): base(mod){}
			public ItemCombination(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList result=base.GetFields (Loading);

				result.Add(new FieldDescriptor("Discard", FieldType.Bool));
				result.Add(new FieldDescriptor("Combines with", FieldType.Int, 0, null, mod.Items));
				result.Add(new FieldDescriptor("Discard other", FieldType.Bool));
				result.Add(new FieldDescriptor("Time", FieldType.Int,0));
				result.Add(new FieldDescriptor("Breakable", FieldType.Bool));

				result.Add(new FieldDescriptor("Items given", FieldType.List, "begin_items_given", "end_items_given", typeof(ItemGiven)));

				return result;
			}
			
			/// <summary>
			/// One item produced by a combination, together with how many.
			/// </summary>
			public class ItemGiven:VeryBaseObject
			{
				public ItemGiven(Mod mod): base(mod){}
				public ItemGiven(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

				public override ArrayList GetFields(bool Loading)
				{
					ArrayList result=base.GetFields (Loading);

					result.Add(new FieldDescriptor("Item", FieldType.Int,0,null,mod.Items));
					result.Add(new FieldDescriptor("Number", FieldType.Int,1));

					return result;
				}
				public override string[] Description
				{
					get
					{
						// Number 2 and Item 5 give "  Gives 2[...]", with item 5's signature in
						// the brackets.
						return new string[1] {"  Gives "+GetValue("Number")+"["+mod.Get((int )GetValue("Item"),mod.Items).Signature+"]"};
					}
				}
			}

			public override string[] Description
			{
				get
				{
					ArrayList result=new ArrayList();
					// Breakable 0 reads as irreversible. Breakable 0, Combines with 5 and Time 3
					// give "Irreversible combines with [signature of 5] in 3s".
					result.Add(((int)GetValue("Breakable")==0 ? "Irreversible combines":"Combines") +" with ["+mod.Get((int )GetValue("Combines with"),mod.Items).Signature+"] in "+GetValue("Time")+"s");

					// The case with both flags set is checked first. Otherwise the single flag
					// that is set names the discarded side, and with neither flag set both items
					// are kept.
					if ((int)GetValue("Discard")==1 && (int)GetValue("Discard other")==1) result.Add("  Both discarded");
						else if ((int)GetValue("Discard")==1) result.Add("  This discarded");
						else if ((int)GetValue("Discard other")==1) result.Add("  ["+mod.Get((int )GetValue("Combines with"),mod.Items).Signature+"] discarded");
						else result.Add("  Both saved");

					foreach (ItemGiven ig in (ArrayList )GetValue("Items given"))
						result.AddRange(ig.Description);

					return (string[])result.ToArray(typeof(string));
				}
			}
		}
		public class WieldSlot:VeryBaseObject
		{
			public WieldSlot(Mod mod): base(mod){}
			public WieldSlot(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):base(file,mod,EndSign,ErrorPath,out Errors,out Success){}
			
			public override ArrayList GetFields(bool Loading)
			{
				ArrayList result=base.GetFields (Loading);
				result.Add(new FieldDescriptor("Number",FieldType.Int));
				return result;
			}
			/// <summary>
			/// Returns the slot number as text, which is what ListForm displays and matches against
			/// its quick search.
			/// </summary>
			public override string ToString()
			{
				return GetValue("Number").ToString();
			}
		}
	}
}
