/*
 * Adds a Name and then an ID after any fields of the base, so records load and save in that order,
 * and exposes both as typed properties. ToString gives "Name (ID)", for example "Forest (4)". The
 * description shows the name in brackets and leaves the ID out.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
public class BaseObject:VeryBaseObject
{
  public BaseObject(Mod mod):base(mod){}
  public BaseObject(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):
  base(file,mod,EndSign,ErrorPath,out Errors,out Success){}
  public override System.Collections.ArrayList GetFields(bool Loading){
     System.Collections.ArrayList flds=base.GetFields(Loading);
     flds.Add(new FieldDescriptor("Name",FieldType.Str));
     flds.Add(new FieldDescriptor("ID",FieldType.Int));
     return flds;
  }
  public string Name{get{return (string)GetValue("Name");}}
  public int ID{get{return (int)GetValue("ID");}}
  public override string ToString(){return GetValue("Name")+" ("+GetValue("ID")+")";}
  public override string[] GetFieldDescription(FieldDescriptor Desc)
  {
     switch(Desc.Name)
     {
        case "Name":
          return new string[]{"["+Name+"]"};
        case "ID":
          return new string[0];
     }
     return base.GetFieldDescription(Desc);
  }
}
}
