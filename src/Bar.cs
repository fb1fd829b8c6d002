/*
 * Describes a bar shown on screen as a set of typed, editable fields, and produces short text
 * summaries of them. GetFields builds the field list. The two lookup tables give the names behind
 * the Type and Anchor numbers. GetFieldDescription reads the current values back to describe each
 * field. The TypePar field changes shape depending on Type, so the field list depends on the
 * object's state as well as on whether it is loading.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Notrium_Modder
{
	public class Bar: BaseObject
	{
		public Bar(Mod mod): base(mod)
		{
		}
		public Bar(StreamReader file, Mod mod,string EndSign, string ErrorPath, out string[] Errors, out bool Success): base(file, mod, EndSign, ErrorPath, out Errors, out Success)
		{
		}
		/// <summary>
		/// Built once and shared by every Bar. Its items are created with the mod of whichever
		/// instance first reads BarType.
		/// </summary>
		protected static SortedList barType=null;
		/// <summary>
		/// Maps each index 0 to 6 to a one-element ArrayList holding a BaseObject whose ID is that
		/// index and whose Name is the label at the same position. For example, key 2 holds the
		/// object named "number of items".
		/// </summary>
		public SortedList BarType
		{
			get
			{
				if(barType==null)
				{
					barType=new SortedList();
					string[] list={"normal", "temperature", "number of items", "ammo", "armor", "weight", "seconds"};
					for(int i=0; i<list.Length; i++)
					{
						BaseObject Item=new BaseObject(mod);
						Item.SetValue("ID", i);
						Item.SetValue("Name", list[i]);
						barType.Add(i, new ArrayList(new Object[]{Item}));
					}
				}
				return barType;
			}
		}
		/// <summary>
		/// Shared across all Bar instances and filled lazily by the Anchor property, in the same
		/// way as barType.
		/// </summary>
		protected static SortedList anchor=null;
		/// <summary>
		/// Maps 0 to 3 to the corner names, using the same one-item ArrayList layout as BarType.
		/// </summary>
		public SortedList Anchor
		{
			get
			{
				if(anchor==null)
				{
					anchor=new SortedList();
					string[] list={"left top", "right top", "left bottom", "right bottom"};
					for(int i=0; i<list.Length; i++)
					{
						BaseObject Item=new BaseObject(mod);
						Item.SetValue("ID", i);
						Item.SetValue("Name", list[i]);
						anchor.Add(i, new ArrayList(new Object[]{Item}));
					}
				}
				return anchor;
			}
		}
		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res=base.GetFields(Loading);
			// The bounds 0 to 6 match the seven entries in BarType.
			res.Add(new FieldDescriptor("Type", FieldType.Int, 0, 6, BarType));
			// While loading, the short-circuit stops Type from being read, and TypePar stays a
			// plain int. Otherwise only Type 2 ("number of items") turns TypePar into a reference
			// into mod.Items, captioned "Item".
			if(Loading || (int)GetValue("Type")!=2)
				res.Add(new FieldDescriptor("TypePar", FieldType.Int, 0, null, null,""));
			else res.Add(new FieldDescriptor("TypePar", FieldType.Int, 0, null, mod.Items, "Item"));
			res.Add(new FieldDescriptor("Visible", FieldType.Bool));
			res.Add(new FieldDescriptor("Visible on enemy", FieldType.Bool));
			res.Add(new FieldDescriptor("Show number", FieldType.Bool));
			// The bounds 0 to 3 match the four Anchor entries.
			res.Add(new FieldDescriptor("Anchor", FieldType.Int, 0, 3, Anchor));
			res.Add(new FieldDescriptor("X", FieldType.Int));
			res.Add(new FieldDescriptor("Y", FieldType.Int));
			res.Add(new FieldDescriptor("Picture", FieldType.Str));
			res.Add(new FieldDescriptor("Background", FieldType.Str));
			res.Add(new FieldDescriptor("Background X", FieldType.Int));
			res.Add(new FieldDescriptor("Background Y", FieldType.Int));
			res.Add(new FieldDescriptor("Background Width", FieldType.Int));
			res.Add(new FieldDescriptor("Background Height", FieldType.Int));
			res.Add(new FieldDescriptor("Height", FieldType.Int));
			res.Add(new FieldDescriptor("Length", FieldType.Int));
			res.Add(new FieldDescriptor("Min R", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Min G", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Min B", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Max R", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Max G", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Max B", FieldType.Float, 0f, 1f));
			return res;
		}
		public override string[] GetFieldDescription(FieldDescriptor Desc)
		{
			ArrayList d=new ArrayList();
			switch(Desc.Name)
			{
				// These fields add no lines of their own. TypePar is reported inside the Type
				// text, and the G and B channels inside the Min R and Max R lines.
				case "TypePar":
				case "Min G":
				case "Min B":
				case "Max G":
				case "Max B":
				break;
				case "Anchor":
				// Values outside 0 to 3 fall through to "UNKNOWN location" instead of throwing.
				switch((int)GetValue("Anchor"))
				{
					case 0: d.Add("located at top left");break;
					case 1: d.Add("located at top right"); break;
					case 2: d.Add("located at bottom left"); break;
					case 3: d.Add("located at bottom right"); break;
					default: d.Add("UNKNOWN location"); break;
				}
				break;
				case "Type":
				switch((int)GetValue("Type"))
				{
					case 3: d.Add("Shows the ammo for current weapon"); break;
					case 4: d.Add("Shows current armor level"); break;
					// TypePar is used here as an index into mod.Items, so the item's signature
					// appears in the text.
					case 2: d.Add("Shows the number of item ["+mod.Get((int)GetValue("TypePar"), mod.Items).Signature+"] in inventory"); break;
					case 0: d.Add("Normal bar"); break;
					case 6 : d.Add("Shows seconds passed"); break;
					case 1: d.Add("Shows body temperature"); break;
					case 5: d.Add("Shows current carried weight"); break;
					default: d.Add("UNKNOWN bar type"); break;
				}
				break;
				case "Min R": 
					// Gathers all three channels into one line. For example, Min R 1, Min G 0 and
					// Min B 0 give "Min color: RGB(1; 0; 0)".
					d.Add("Min color: RGB("+GetValue("Min R")+"; "+GetValue("Min G")+"; "+GetValue("Min B")+")");
				break;
				case "Max R": 
					d.Add("Max color: RGB("+GetValue("Max R")+"; "+GetValue("Max G")+"; "+GetValue("Max B")+")");
				break;
				// Every field not handled above uses the base description.
				default: d.AddRange(base.GetFieldDescription(Desc)); break;
			}
			return (string[])d.ToArray(typeof(string));
		}
	}
}
