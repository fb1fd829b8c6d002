/*
 * Describes a climate as editable fields: light oscillation, temperatures, wind, rain, terrains,
 * sounds and props. It also defines the nested types used as list entries. Each List field names
 * its opening marker, its closing marker and its element type, which is how Prop, RainEffect,
 * TerrainId and SmallSound entries are attached. GetFieldDescription and RainEffect.Description
 * turn the stored values back into readable lines.
 */
using System;
using System.IO;
using System.Collections;

namespace Notrium_Modder
{
	public class Climate: BaseObject
	{
		public Climate(Mod mod): base(mod)
		{
		}
		public Climate(StreamReader file, Mod mod,string EndSign, string ErrorPath, out string[] Errors, out bool Success): base(file, mod, EndSign, ErrorPath, out Errors, out Success)
		{
		}
		/// <summary>
		/// A prop placed in the climate. It refers to an entry in mod.PlotObjectDefinitions and has
		/// a count per 100x100 map.
		/// </summary>
		public class Prop: VeryBaseObject
		{
			public Prop(Mod mod): base(mod)
			{
			}
			public Prop(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success): base(file, mod, EndSign, ErrorPath, out Errors, out Success)
			{
			}
			public override ArrayList GetFields(bool Loading)
			{
				ArrayList res=base.GetFields(Loading);
				res.Add(new FieldDescriptor("Object definition", FieldType.Int, 0, null, mod.PlotObjectDefinitions));
				res.Add(new FieldDescriptor("Number on 100x100 map", FieldType.Int, 0));
				return res;
			}

		}
		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res=base.GetFields(Loading);
			res.Add(new FieldDescriptor("Can be random", FieldType.Bool));
			res.Add(new FieldDescriptor("Light oscillate time", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Light R phase shift", FieldType.Float, -1f, 1f));
			res.Add(new FieldDescriptor("Light G phase shift", FieldType.Float, -1f, 1f));
			res.Add(new FieldDescriptor("Light B phase shift", FieldType.Float, -1f, 1f));
			res.Add(new FieldDescriptor("Light R amplitude", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light G amplitude", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light B amplitude", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light max R", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light max G", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light max B", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light min R", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light min G", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Light min B", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Night temperature", FieldType.Float));
			res.Add(new FieldDescriptor("Day temperature", FieldType.Float));
			res.Add(new FieldDescriptor("Max wind speed", FieldType.Float, 0f));
			// The lower bound of -1 sits below the first index of mod.Particles.
			res.Add(new FieldDescriptor("Rain particle", FieldType.Int, -1, null, mod.Particles));
			res.Add(new FieldDescriptor("Rain particle life min", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Rain particle life max", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Rain probability", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Rain time min", FieldType.Int, 0));
			res.Add(new FieldDescriptor("Rain time max", FieldType.Int, 0));
			// Each entry between begin_effects_block and end_effects_block becomes a RainEffect.
			// The lists that follow work the same way with their own markers and types.
			res.Add(new FieldDescriptor("Rain effects", FieldType.List, "begin_effects_block", "end_effects_block", typeof(RainEffect)));
			res.Add(new FieldDescriptor("Terrains", FieldType.List, "start_of_terrains", "end_of_terrains", typeof(TerrainId)));
			res.Add(new FieldDescriptor("Night sounds", FieldType.List, "start_of_night_sounds", "end_of_night_sounds", typeof(SmallSound)));
			res.Add(new FieldDescriptor("Day sounds", FieldType.List, "start_of_day_sounds", "end_of_day_sounds", typeof(SmallSound)));
			res.Add(new FieldDescriptor("Props", FieldType.List, "start_of_props", "end_of_props", typeof(Prop)));
			return res;
		}
		public override string[] GetFieldDescription(FieldDescriptor Desc)
		{
			ArrayList d=new ArrayList();
			switch(Desc.Name)
			{
				case "Terrains": 
					// An empty terrain list produces no lines at all, not even the header.
					if(((ArrayList)GetValue("Terrains")).Count>0)
					{
						d.Add("----------Terrains----------");
						foreach(TerrainId T in (ArrayList)GetValue("Terrains"))
							d.Add("  ["+mod.Get((int)T.GetValue("id"), mod.Terrains).Signature+"]");
					}
					break;
				default: d.AddRange(base.GetFieldDescription(Desc));break;
			}
			return (string[])d.ToArray(typeof(string));
		}
		/// <summary>
		/// A timed rain effect: a message, an interval, and lists of conditions and effects.
		/// </summary>
		public class RainEffect: VeryBaseObject
		{
			public RainEffect(Mod mod): base(mod)
			{
			}
			public RainEffect(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success): base(file, mod, EndSign, ErrorPath, out Errors, out Success)
			{
			}
			public override ArrayList GetFields(bool Loading)
			{
				ArrayList res=base.GetFields(Loading);
				res.Add(new FieldDescriptor("Message", FieldType.Str));
				res.Add(new FieldDescriptor("Interval", FieldType.Int, 0));
				res.Add(new FieldDescriptor("Conditions", FieldType.List, "begin_conditions", "end_conditions", typeof(Condition)));
				res.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects", "end_effects", typeof(Effect)));
				return res;
			}
			public override string[] Description
			{
				get
				{
					ArrayList res=new ArrayList();
					res.Add(GetValue("Message"));
					// Interval is stored in milliseconds and divided by 1000.0 for display, so
					// 2500 is shown as "run every 2.5 seconds".
					res.Add(String.Format("run every {0} seconds", (int)GetValue("Interval")/1000.0));
					// "if" is written only when conditions exist, and "then" only when effects
					// follow them. Effects are listed either way.
					if(((ArrayList)GetValue("Conditions")).Count>0)
					{
						res.Add("  if");
						foreach(Condition c in (ArrayList)GetValue("Conditions"))
							res.Add("    "+c.Description[0]);
						if(((ArrayList)GetValue("Effects")).Count>0)
						   res.Add("  then");
					}
					foreach(Effect c in (ArrayList)GetValue("Effects"))
						res.Add("    "+c.Description[0]);
					return (string[])res.ToArray(typeof(string));
				}
			}
		}
	}
}
