/*
 * Defines plot objects for a mod, an empty class type, and the effect blocks a plot object
 * carries. Each plot object lists its own fields, including a nested list of PlotObjectEffect
 * entries, and each of those holds its own conditions and effects lists. The choice lists for
 * trigger, radar display, placement and vanish modes are built once into static SortedLists and
 * shared by every instance. GetFields reads the current placement type to label the three
 * placement parameters, so that value must be set before the field set reflects it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Notrium_Modder
{
	public class PlotObjectClass:BaseObject{
		public PlotObjectClass(Mod mod):base(mod){}
		public PlotObjectClass(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			:base(file, mod, EndSign, ErrorPath, out Errors, out Success){
		
		}
	}
	public class PlotObject:BaseObject{
		/// <summary>
		/// These static caches are filled on first use of their properties and then shared by all
		/// plot objects, whichever mod first built them.
		/// </summary>
		protected static SortedList triggerBy = null;
		protected static SortedList showType = null;
		protected static SortedList placementType = null;
		public class PlotObjectEffect:VeryBaseObject{
			protected static SortedList vanish = null;
			public PlotObjectEffect(Mod mod):base(mod){}
			public PlotObjectEffect(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
				:base(file, mod, EndSign, ErrorPath, out Errors, out Success){
		
			}
			/// <summary>
			/// Builds the vanish choices once. Each key is the entry's position, 0 to 2, and maps
			/// to a one-element list holding a BaseObject whose ID matches the key and whose Name
			/// is the label.
			/// </summary>
			public SortedList Vanish{
				get{
					if (vanish==null){
						vanish = new SortedList();
						foreach(string o in new string[]{"one time effect","vanishes","reusable"}){
							BaseObject obj = new BaseObject(mod);
							obj.SetValue("ID",vanish.Count);
							obj.SetValue("Name",o);
							vanish.Add(vanish.Count,new ArrayList(new BaseObject[]{obj}));
						}										
					}
					return vanish;
				}
			}
			public override ArrayList GetFields(bool Loading){
				ArrayList list = base.GetFields(Loading);

				list.Add(new FieldDescriptor("Event text", FieldType.MultiStr));
				list.Add(new FieldDescriptor("Sound",FieldType.Str));
				list.Add(new FieldDescriptor("Vanish",FieldType.Int,0,2, Vanish));
				list.Add(new FieldDescriptor("Conditions", FieldType.List,"begin_conditions","end_conditions", typeof(Condition)));
				list.Add(new FieldDescriptor("Effects", FieldType.List,"begin_effects","end_effects", typeof(Effect)));

				return list;
			}
			public override string[] GetFieldDescription(FieldDescriptor Desc){
				ArrayList list = new ArrayList();

				switch(Desc.Name){
					// Effects render nothing on their own because the Conditions case below
					// already lists them.
					case "Effects":
						break;
					case "Vanish":
						// A value outside 0 to 2 adds no header, which leaves an empty array.
						switch((int)GetValue("Vanish")){
							case 0: list.Add("One time effect:");break;
							case 1: list.Add("Vanishes after this:");break;
							case 2: list.Add("Reusable:");break;
						}
						break;
					case "Conditions":
						// With conditions present, the output is "if", then one line per condition
						// (only the first line of each description), then "then" if there are
						// effects. With no conditions, the effects are listed alone.
						if(((ArrayList)GetValue("Conditions")).Count>0){
							list.Add("  if");
							foreach(Condition i in (ArrayList)GetValue("Conditions")){list.Add("    "+i.Description[0]);}								
							if(((ArrayList)GetValue("Effects")).Count>0) list.Add("  then");
						}
						foreach(Effect i in (ArrayList)GetValue("Effects")){list.Add("    "+i.Description[0]);}								

						break;
					default:
						return base.GetFieldDescription(Desc);
				}
				return (string[]) list.ToArray(typeof(string));
			}
		}
		public PlotObject(Mod mod):base(mod){}
		public PlotObject(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			:base(file, mod, EndSign, ErrorPath, out Errors, out Success){
		}
		public SortedList TriggerBy{
			get{
				// The five labels get IDs 0 to 4 in order, matching the 0 and 4 passed with this
				// list in GetFields.
				if (triggerBy==null){
					triggerBy = new SortedList();
					foreach(string o in new string[]{"right click","player near","right click or player near","map creation","periodically"}){
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID",triggerBy.Count);
						obj.SetValue("Name",o);
						triggerBy.Add(triggerBy.Count,new ArrayList(new BaseObject[]{obj}));
					}								
				}
				return triggerBy;
			}
		}
		public SortedList ShowType{
			get{
				if (showType==null){
					showType = new SortedList();
					foreach(string o in new string[]{"don't show","show on scanner","always show"}){
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID",showType.Count);
						obj.SetValue("Name",o);
						showType.Add(showType.Count,new ArrayList(new BaseObject[]{obj}));
					}								
				}
				return showType;
			}
		}
		public SortedList PlacementType{
			get{
				if (placementType==null){
					placementType = new SortedList();
					foreach(string o in new string[]{"random","at player start","at plot object", "exact"}){
						BaseObject obj = new BaseObject(mod);
						obj.SetValue("ID",placementType.Count);
						obj.SetValue("Name",o);
						placementType.Add(placementType.Count,new ArrayList(new BaseObject[]{obj}));
					}								
				}
				return placementType;
			}
		}
		public override ArrayList GetFields(bool Loading){
			ArrayList list = base.GetFields(Loading);
			
			list.Add(new FieldDescriptor("Area", FieldType.Int,-1,null, mod.Areas));
			list.Add(new FieldDescriptor("Class", FieldType.Int, 0, null, mod.PlotObjectClasses));
			list.Add(new FieldDescriptor("Definition", FieldType.Int,0));
			list.Add(new FieldDescriptor("Number", FieldType.Int,0));
			list.Add(new FieldDescriptor("Placement type", FieldType.Int,0,3,PlacementType));
			// During loading, and for placement type 0 or any value outside 1 to 3, the three
			// parameters get plain float descriptors with empty labels. Otherwise their labels
			// follow the chosen placement.
			if(Loading || (int) GetValue("Placement type")<1 || (int) GetValue("Placement type")>3){
				list.Add(new FieldDescriptor("Par0", FieldType.Float, null,null,null,""));
				list.Add(new FieldDescriptor("Par1", FieldType.Float, null,null,null,""));
				list.Add(new FieldDescriptor("Par2", FieldType.Float, null,null,null,""));
			} else switch((int) GetValue("Placement type")){
				case 1://at player start
					list.Add(new FieldDescriptor("Par0", FieldType.Float, null,null,null,""));
					// Par1 and Par2 are each passed the other's current value, which ties the
					// minimum and maximum distance fields together. With Par1 at 10 and Par2 at
					// 50, Par1 gets 0 and 50, and Par2 gets 10 (floored at 0 by Math.Max).
					list.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, (float)GetValue("Par2"), null, "Min distance"));
					list.Add(new FieldDescriptor("Par2", FieldType.Float, Math.Max(0f,(float)GetValue("Par1")),null,null,"Max distance"));
					break;
				case 2://at plot object
					// The referenced plot object's index is stored in a float field. Description
					// rounds it back to an int before the lookup.
					list.Add(new FieldDescriptor("Par0", FieldType.Float, 0f,null, mod.PlotObjects, "Plot object"));
					list.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, (float)GetValue("Par2"), null, "Min distance"));
					list.Add(new FieldDescriptor("Par2", FieldType.Float, Math.Max(0f,(float)GetValue("Par1")),null,null,"Max distance"));
					break;
				case 3://exact
					// X and Y both get 0 and 1. Description shows Par2 as a pixel distance from
					// the (X:Y) point.
					list.Add(new FieldDescriptor("Par0", FieldType.Float, 0f, 1f, null,"X"));
					list.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 1f, null,"Y"));
					list.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Vary location" ));
					break;
			}

			list.Add(new FieldDescriptor("Show on radar", FieldType.Int,0,2, ShowType));
			list.Add(new FieldDescriptor("Particle", FieldType.Int,-1,null, mod.Particles));
			list.Add(new FieldDescriptor("Sound", FieldType.Str));
			// Description skips this value at -1. Otherwise it divides the value by 1000, so 2500
			// reads as 2.5 seconds.
			list.Add(new FieldDescriptor("Time to delete", FieldType.Float,-1f));
			list.Add(new FieldDescriptor("Trigger event by", FieldType.Int,0,4, TriggerBy));
			// Description uses this only for trigger type 4, as the period in milliseconds, so
			// 3000 reads as every 3 seconds.
			list.Add(new FieldDescriptor("Event Par1", FieldType.Int, 0));
			list.Add(new FieldDescriptor("Show help", FieldType.Bool));
			
			list.Add(new FieldDescriptor("Effects", FieldType.List,"begin_effects_block","end_effects_block", typeof(PlotObjectEffect)));
			return list;
		}
		public override string[] Description{
			get{
				ArrayList list = new ArrayList();

				list.Add("["+Name+"]");
				// Class and Definition are looked up by index in the mod's lists, and each
				// lookup's Signature is shown in brackets.
				list.Add("class: ["+mod.Get((int)GetValue("Class"),mod.PlotObjectClasses).Signature+"]");
				list.Add("uses ["+mod.Get((int)GetValue("Definition"),mod.PlotObjectDefinitions).Signature+"] definition");
				// The placement sentence is added only when at least one instance is placed. An
				// Area of -1 reads as all areas. For type 2, the float Par0 is formatted with "0"
				// and parsed, so 3.0 becomes index 3.
				if ((int)GetValue("Number")>0) {
					list.Add(
						string.Format("{0} instances are placed {1} at {2} areas",
						GetValue("Number"),
						((int)GetValue("Placement type"))==0?"at random":
						((int)GetValue("Placement type"))==1?"at "+GetValue("Par1")+" - "+GetValue("Par2")+"px from player start":
						((int)GetValue("Placement type"))==2?"at "+GetValue("Par1")+" - "+GetValue("Par2")+"px from ["+mod.Get(int.Parse(((float)GetValue("Par0")).ToString("0")),mod.PlotObjects).Signature+"] object":
						((int)GetValue("Placement type"))==3?"at "+GetValue("Par2")+"px from ("+GetValue("Par0")+":"+GetValue("Par1")+")":
						"somehow",
						((int)GetValue("Area"))==-1?"all":"["+mod.Get((int)GetValue("Area"),mod.Areas).Signature+"]"
						));
				}
				if((float) GetValue("Time to delete")!=-1) list.Add("deleted after "+(((float) GetValue("Time to delete"))/1000d)+" seconds");

				switch((int)GetValue("Trigger event by")){
					case 0:
						list.Add("effects trigger if right clicked");
						break;
					case 1:
						list.Add("effects trigger if player is near");
						break;
					case 2:
						list.Add("effects trigger if right clicked or player is near");
						break;
					case 3:
						list.Add("effects execute at map creation (conditions not checked)");
						break;
					case 4:
						list.Add("effects execute every "+(((int)GetValue("Event Par1"))/1000d)+" seconds");
						break;
				}

				// Effects follow after a blank line and a header, and each effect contributes
				// every line of its own Description.
				if(((ArrayList)GetValue("Effects")).Count>0){
					list.Add("");
					list.Add("------Effects------");
					foreach(PlotObjectEffect o in (ArrayList)GetValue("Effects")) {list.AddRange(o.Description);}
				}
				return (string[]) list.ToArray(typeof(string));
			}
		}
	}
}
