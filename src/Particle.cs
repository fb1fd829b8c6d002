/*
 * Describes a particle type for a mod. GetFields appends the particle's own fields after the base
 * ones. Description turns the stored values into readable lines and resolves the "Change into"
 * index through the mod's particle list.
 */
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Notrium_Modder
{
	public class Particle:BaseObject
	{
		public Particle(Mod mod):base(mod){}
		public Particle(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			:base(file, mod, EndSign, ErrorPath, out Errors, out Success){

		}

		#region BaseObject

		public override ArrayList GetFields(bool Loading){
			ArrayList list = base.GetFields(Loading);
			
			list.Add(new FieldDescriptor("Texture", FieldType.Str));
			list.Add(new FieldDescriptor("Size", FieldType.Int,0));
			list.Add(new FieldDescriptor("R", FieldType.Float, 0f));
			list.Add(new FieldDescriptor("G", FieldType.Float, 0f));
			list.Add(new FieldDescriptor("B", FieldType.Float, 0f));
			list.Add(new FieldDescriptor("Alpha", FieldType.Float,0f));
			list.Add(new FieldDescriptor("Shrink", FieldType.Float));
			list.Add(new FieldDescriptor("Can rotate", FieldType.Bool));
			// The default of -1 means no follow-up particle. Description only looks up the target
			// particle when the value is 0 or more.
			list.Add(new FieldDescriptor("Change into", FieldType.Int,-1,null, mod.Particles));
			list.Add(new FieldDescriptor("Blending", FieldType.Bool));
			
			return list;
		}
		public override string[] Description{
			get{
				ArrayList list = new ArrayList();

				list.Add("["+Name+"]");
				list.Add("size: "+GetValue("Size")+"px");
				list.Add(string.Format("color: RGBA({0}; {1}; {2}; {3})",GetValue("R"),GetValue("G"),GetValue("B"),GetValue("Alpha")));
				// The sign of Shrink picks the wording: 0 keeps the size, a positive value shrinks
				// and a negative value grows. A negative value is printed negated, so -0.5 reads
				// as growing with 0.5 speed.
				if(((float) GetValue("Shrink"))==0){list.Add("does not change size");}
				else if(((float) GetValue("Shrink"))>0){list.Add("shrinks to nothing with "+GetValue("Shrink")+" speed");}
				else {list.Add("grows from nothing with "+(-((float) GetValue("Shrink")))+" speed");}
				// This Bool field is read back as an int here, with 0 meaning no rotation.
				if((int) GetValue("Can rotate")==0){list.Add("can't rotate");}
				else {list.Add("rotates");}
				if((int)GetValue("Change into")>=0){list.Add("Changes into ["+mod.Get((int)GetValue("Change into"),mod.Particles).Signature+"] particle");}
						
				return (string[]) list.ToArray(typeof(string));
			}
		}
		#endregion
	}
}
