/*
 * Describes a map record as the inherited fields plus a Map field and a nested list of placed
 * objects read between begin_objects and end_objects markers. Each placed object has a numeric
 * Type from 2 to 6 that chooses which mod collection its id points into: items, plot objects,
 * creatures, lights or props. GetFields, GetFieldDescription and WhatLinks each branch on that
 * same code, so a new type has to be added to all three. The names shown for the type codes come
 * from a static table that is built lazily.
 */
using System;
using System.Collections;
using System.IO;


namespace Notrium_Modder
{
	/// <summary>
	/// Summary description for Map.
	/// </summary>
	public class Map : BaseObject
	{
		public Map(Mod mod):base(mod)
		{
		}
		
		public Map(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success):base(file, mod, EndSign, ErrorPath, out Errors, out Success)
		{
		}
		
		public override ArrayList GetFields(bool Loading)
		{
			ArrayList Fields = base.GetFields(Loading);
			Fields.Add(new FieldDescriptor("Map", FieldType.Map));
			// Objects is read as a list of MapObject entries enclosed by the begin_objects and
			// end_objects markers.
			Fields.Add(new FieldDescriptor("Objects", FieldType.List, "begin_objects", "end_objects", typeof(MapObject)));
			return Fields;
		}
		
		public class MapObject : VeryBaseObject
		{
			/// <summary>
			/// Static, so it is built once by the first MapObject that asks for it and then shared
			/// by every instance, whichever mod loaded it.
			/// </summary>
			protected static SortedList mapObjectTypes = null;


			public MapObject(Mod mod):base(mod)
			{
			}
		
			public MapObject(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success):base(file, mod, EndSign, ErrorPath, out Errors, out Success)
			{
			}

			public SortedList MapObjectTypes
			{
				get
				{
					// Keys are i+2, so "item" gets 2 and "prop" gets 6; each value is a
					// one-element list holding a record whose ID equals its key and whose Name is
					// the type label, which lets it serve as the reference list for the Type
					// field.
					if (mapObjectTypes == null)
					{
						mapObjectTypes = new SortedList();
						string[] names = new string[] {"item", "plot object", "creature", "light", "prop"};
						BaseObject o;
						for (int i = 0; i < names.Length; i++)
						{
							o = new BaseObject(mod);
							o.SetValue("ID", i+2);
							o.SetValue("Name", names[i]);
							mapObjectTypes.Add(i+2, new ArrayList(new object[]{o}));
						}
					}
					return mapObjectTypes;
				}
			}

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList Fields = base.GetFields(Loading);
				Fields.Add(new FieldDescriptor("Type", FieldType.Int, 2, 6, MapObjectTypes));
				// When loading, id gets no reference list, so its descriptor does not depend on
				// Type. Otherwise the current Type picks the collection, so Type 4 points id at
				// mod.Creatures, and any code outside 2–6 leaves id without a reference list.
				if (Loading)
					Fields.Add(new FieldDescriptor("id", FieldType.Int, 0));
				else
					switch ((int)GetValue("Type"))
					{
						case 2: Fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.Items, "Item")); break;
						case 3: Fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.PlotObjects, "Plot object")); break;
						case 4: Fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.Creatures, "Creature")); break;
						case 5: Fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.Lights, "Light")); break;
						case 6: Fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.PlotObjectDefinitions, "Prop")); break;
						default: Fields.Add(new FieldDescriptor("id", FieldType.Int, 0, null, null, null)); break;
					}
				Fields.Add(new FieldDescriptor("X", FieldType.Float));
				Fields.Add(new FieldDescriptor("Y", FieldType.Float));
				Fields.Add(new FieldDescriptor("Angle", FieldType.Float));
				Fields.Add(new FieldDescriptor("Amount", FieldType.Int, 1));
				// Side refers to mod.Sides and is used for descriptions and links only when Type
				// is 4.
				Fields.Add(new FieldDescriptor("Side", FieldType.Int, -1, null, mod.Sides));
				Fields.Add(new FieldDescriptor("Size", FieldType.Float, 0.0f));
				return Fields;
			}

			public override string[] GetFieldDescription(FieldDescriptor Desc)
			{
				ArrayList Strs = new ArrayList();
				// id is read before the switch, even for fields that never use it.
				int id = (int)GetValue("id");
				switch(Desc.Name)
				{
					// These fields add nothing on their own because the Type line folds them into
					// one sentence.
					case "id":
					case "Amount":
					case "Side":
					case "Size":
						break;
					case "Type":
						switch((int)GetValue("Type"))
						{
							// Each type writes a different sentence. Type 2 with Amount 3 gives "3
							// of [item signature] items", while types 3, 5 and 6 state Size, and
							// type 4 names the creature's side.
							case 2: Strs.Add(GetValue("Amount").ToString()+" of ["+mod.Get(id, mod.Items).Signature+"] items"); break;
							case 3: Strs.Add("["+mod.Get(id, mod.PlotObjects).Signature+"] plot object of "+GetValue("Size").ToString()+" size"); break;
							case 4: Strs.Add("["+mod.Get(id, mod.Creatures).Signature+"] creature of ["+mod.Get((int)GetValue("Side"), mod.Sides).Signature+"] side"); break;
							case 5: Strs.Add("["+mod.Get(id, mod.Lights).Signature+"] light of "+GetValue("Size").ToString()+" size"); break;
							case 6: Strs.Add("["+mod.Get(id, mod.PlotObjectDefinitions).Signature+"] prop of "+GetValue("Size").ToString()+" size"); break;
							default: Strs.Add("SOMETHING UNKNOWN (Type="+GetValue("Type").ToString()+")"); break;
						}
						break;
					default:
						// Any field not handled above is described by the inherited logic.
						Strs.AddRange(base.GetFieldDescription(Desc));
						break;
				}
				return (string[])Strs.ToArray(typeof(string));
			}

			/// <summary>
			/// Returns Prefix once if Obj is referenced by this map object, and an empty array
			/// otherwise.
			/// </summary>
			public override string[] WhatLinks(VeryBaseObject Obj, string Prefix)
			{
				int type = (int)GetValue("Type");
				int id = (int)GetValue("id");
				int objId = (int)Obj.GetValue("ID");
				ArrayList strs = new ArrayList();
				// A link needs both the class of Obj and the Type code to match, plus an equal ID.
				// For Type 4 with id 7 and Side 1, a Creature with ID 7 or a Side with ID 1 links,
				// but an Item with ID 7 does not.
				bool linked = Obj is Item && type==2 && objId==id;
				linked = linked || Obj is PlotObject && type==3 && objId==id;
				linked = linked || Obj is Creature && type==4 && objId==id;
				linked = linked || Obj is Light && type==5 && objId==id;
				linked = linked || Obj is ObjectDefinition && type==6 && objId==id;
				linked = linked || Obj is Side && type==4 && objId==(int)GetValue("Side");
				if (linked) strs.Add(Prefix);
				return (string[])strs.ToArray(typeof(string));
			}
		}
	}
}
