/*
 * Describes a light record. GetFields appends the texture, shape, pulse, color, intensity and
 * particle settings to the base fields. Description turns the stored values into readable lines,
 * resolving the particle ID through mod.Get.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
	/// <summary>
	/// Summary description for Light.
	/// </summary>
	public class Light:BaseObject
	{
		public Light(Mod mod): base(mod){}
		public Light(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList result=base.GetFields (Loading);
			result.Add(new FieldDescriptor("Texture",FieldType.Str));
			result.Add(new FieldDescriptor("Is omni",FieldType.Bool));
			result.Add(new FieldDescriptor("Pulse speed",FieldType.Int));
			result.Add(new FieldDescriptor("R",FieldType.Float));
			result.Add(new FieldDescriptor("G",FieldType.Float));
			result.Add(new FieldDescriptor("B",FieldType.Float));
			result.Add(new FieldDescriptor("Alpha",FieldType.Float));
			result.Add(new FieldDescriptor("Intensity",FieldType.Float));
			result.Add(new FieldDescriptor("Particle",FieldType.Int,-1,null,mod.Particles));
			result.Add(new FieldDescriptor("Flash time",FieldType.Int,0));
			result.Add(new FieldDescriptor("Particle lives",FieldType.Int,0));
			return result;
		}

		public override string[] Description
		{
			get
			{
				ArrayList result=new ArrayList();
				result.Add("["+GetValue("Name")+"]");
				result.Add("Texture: "+GetValue("Texture"));
				// Is omni 1 reads as omni, and any other value as directional.
				result.Add("is "+((int)GetValue("Is omni")==1 ? "omni":"directional")+" light");
				result.Add("pulses in "+GetValue("Pulse speed")+"ms");
				result.Add(string.Format("is RGBA({0}; {1}; {2}; {3}) colored",GetValue("R"),GetValue("G"),GetValue("B"),GetValue("Alpha")));
				result.Add("intensity: "+GetValue("Intensity"));
				// A negative Particle skips this line. Flash time and Particle lives are divided
				// by 1000.0 and shown as seconds, so 1500 and 250 appear as 1.5 and 0.25.
				if ((int)GetValue("Particle")>=0)
					result.Add(string.Format("emits [{0}] particle every {1}s for {2}s",mod.Get((int)GetValue("Particle"),mod.Particles).Signature,(int)GetValue("Flash time")/1000.0,(int)GetValue("Particle lives")/1000.0));
				return (string[])result.ToArray(typeof(string));
			}
		}
	}
}
