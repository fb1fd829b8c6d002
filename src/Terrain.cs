/*
 * Models a terrain type: AI and placement flags, a base light colour, footstep overrides, a list
 * of animation frames and a list of TerrainEffect blocks, each list read between its own begin and
 * end tags. A TerrainEffect pairs a message and a timing with condition and effect lists, and its
 * Description renders them as an if/then listing. GetFieldDescription merges the three light
 * channels into a single line.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Notrium_Modder
{
	public class Terrain : BaseObject
	{
		public class TerrainEffect : VeryBaseObject
		{
			public TerrainEffect(Mod mod) : base(mod) { }
			public TerrainEffect(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

			public override ArrayList GetFields(bool Loading)
			{
				ArrayList res = base.GetFields(Loading);
				res.Add(new FieldDescriptor("Message", FieldType.Str));
				res.Add(new FieldDescriptor("Interval", FieldType.Float, 0f));
				res.Add(new FieldDescriptor("One time", FieldType.Bool));
				res.Add(new FieldDescriptor("Conditions", FieldType.List, "begin_conditions", "end_conditions", typeof(Condition)));
				res.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects", "end_effects", typeof(Effect)));
				return res;
			}

			public override string[] Description
			{
				get
				{
					ArrayList res = new ArrayList();
					res.Add(GetValue("Message"));
					if ((int)GetValue("One time") == 1)
						res.Add("One time effect, interval " + (((float)GetValue("Interval")) / 1000d) + " seconds");
					else
						res.Add("run every " + (((float)GetValue("Interval")) / 1000d) + " seconds");
					// The "if" line appears only when there are conditions, and "then" only when
					// effects follow as well; with no conditions the effects are listed bare.
					if (((ArrayList)GetValue("Conditions")).Count > 0)
					{
						res.Add("  if");
						foreach(Condition cond in (ArrayList)GetValue("Conditions"))
							res.Add("    " + cond.Description[0]);
						if(((ArrayList)GetValue("Effects")).Count > 0)
							res.Add("  then");
					}
					foreach (Effect effect in (ArrayList)GetValue("Effects"))
						res.Add("    " + effect.Description[0]);
					return (string[])res.ToArray(typeof(string));
				}
			}
		}
		public Terrain(Mod mod) : base(mod) { }
		public Terrain(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success) : base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields(Loading);
			res.Add(new FieldDescriptor("AI avoids", FieldType.Bool));
			res.Add(new FieldDescriptor("Don't place on map edges", FieldType.Bool));
			res.Add(new FieldDescriptor("Don't place random objects here", FieldType.Bool));
			// Each light channel is limited to the range 0 to 1.
			res.Add(new FieldDescriptor("Base light R", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Base light G", FieldType.Float, 0f, 1f));
			res.Add(new FieldDescriptor("Base light B", FieldType.Float, 0f, 1f));
			// Footstep live time and the particle override both allow -1 as their lowest value;
			// the particle index uses mod.Particles as its lookup.
			res.Add(new FieldDescriptor("Footstep live time", FieldType.Float, -1f));
			res.Add(new FieldDescriptor("Override footstep particle", FieldType.Int, -1, null, mod.Particles));
			res.Add(new FieldDescriptor("Override footstep sound", FieldType.Str));
			res.Add(new FieldDescriptor("Frames", FieldType.List, "begin_terrain_frames", "end_terrain_frames", typeof(AnimationFrame)));
			res.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects_block", "end_effects_block", typeof(TerrainEffect)));
			return res;
		}

		public override string[] GetFieldDescription(FieldDescriptor Desc)
		{
			ArrayList res = new ArrayList();
			// Base light R yields one combined line such as "RGB(1; 0.5; 0)". G and B return an
			// empty array so the colour is not listed three times. All other fields use the base
			// text.
			switch(Desc.Name)
			{
				case "Base light R":
					res.Add(string.Format("Base light: RGB({0}; {1}; {2})", GetValue("Base light R"), GetValue("Base light G"), GetValue("Base light B")));
					break;
				case "Base light G":
				case "Base light B":
					break;
				default:
					res.AddRange(base.GetFieldDescription(Desc));
					break;
			}
			return (string[])res.ToArray(typeof(string));
		}
	}
}
