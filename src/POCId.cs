/*
 * Holds one integer, "id", that points into the mod's plot object class table. Its description is
 * the ToString text of the entry that id resolves to, and Area keeps lists of these.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
public class POCId:VeryBaseObject
{
  public POCId(Mod mod):base(mod){}
  public POCId(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):
  base(file,mod,EndSign,ErrorPath,out Errors,out Success){}
  public override System.Collections.ArrayList GetFields(bool Loading){
     System.Collections.ArrayList arr=base.GetFields(Loading);
     arr.Add(new FieldDescriptor("id",FieldType.Int,0,null,mod.PlotObjectClasses));
     return arr;
  }
  public override string[] Description{get{return new string[]{mod.Get((int)GetValue("id"),mod.PlotObjectClasses).ToString()};}}
}
}
