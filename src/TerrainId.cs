/*
 * A list entry that refers to one terrain in mod.Terrains by index. Climate uses it for its
 * Terrains list.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
	public class TerrainId: VeryBaseObject
	{
		public TerrainId(Mod mod): base(mod)
		{
		}
		public TerrainId(StreamReader file, Mod mod,string EndSign, string ErrorPath, out string[] Errors, out bool Success): base(file, mod, EndSign, ErrorPath, out Errors, out Success)
		{
		}
		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res=base.GetFields(Loading);
			res.Add(new FieldDescriptor("id", FieldType.Int, 0, null, mod.Terrains));
			return res;
		}
		public override string[] Description
		{
			get
			{
				// Returns one line: the ToString of the terrain found at id.
				return new string[]{mod.Get((int)GetValue("id"), mod.Terrains).ToString()};
			}
		}
	}
}
