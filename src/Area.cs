/*
 * Defines a map area record whose field order starts with ID and then Name. Integer fields point
 * into other mod tables, and Wrapping points into a fixed four-entry table built here, so
 * descriptions and link searches resolve them alike. Area rewrites the text for its climate,
 * wrapping and excluded-class fields, and AlienInArea describes one creature group placed in it.
 */
using System;
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
public class Area:BaseObject
{
  public Area(Mod mod):base(mod){}
  public Area(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):
  base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

  /// <summary>
  /// Built once and shared by all areas. Each pass keys the new entry by the current count minus
  /// one, so "none", "horisontal", "vertical" and "both" get keys -1, 0, 1 and 2. Each value is a
  /// one-item list holding a BaseObject, the same shape the other reference tables use.
  /// </summary>
  public SortedList Wrapping{get{
          if(wrapping==null){
          wrapping=new System.Collections.SortedList();
          foreach(string s in new string[]{"none","horisontal","vertical","both"})
          {
             BaseObject o=new BaseObject(mod);
             o.SetValue("ID",wrapping.Count-1);
             o.SetValue("Name",s);
             wrapping.Add(wrapping.Count-1,new System.Collections.ArrayList(new object[]{o}));
          }}
          return wrapping;}}

  public override System.Collections.ArrayList GetFields(bool Loading)
  {
     // Starts from an empty list instead of base.GetFields, so ID is the first value read when
     // loading and the only unindented line when saving.
     System.Collections.ArrayList arr=new System.Collections.ArrayList();
     arr.Add(new FieldDescriptor("ID",FieldType.Int));     
     arr.Add(new FieldDescriptor("Name",FieldType.Str));
     arr.Add(new FieldDescriptor("Class",FieldType.Int,0));
     arr.Add(new FieldDescriptor("Climate",FieldType.Int,-1,null,mod.Climates));
     arr.Add(new FieldDescriptor("Map",FieldType.Int,0,null,mod.Maps));
     // The range -1 to 2 matches the Wrapping keys, and a new area defaults to the first key, -1.
     arr.Add(new FieldDescriptor("Wrapping",FieldType.Int,-1,2,Wrapping));
     arr.Add(new FieldDescriptor("Random object density",FieldType.Float,0f));
     arr.Add(new FieldDescriptor("Aliens",FieldType.List,"begin_alien_list","end_alien_list",typeof(AlienInArea)));
     arr.Add(new FieldDescriptor("Excluded plot object classes",FieldType.List,"begin_excluded_plot_object_classes","end_excluded_plot_object_classes",typeof(POCId)));
     arr.Add(new FieldDescriptor("First entering text",FieldType.MultiStr));
     return arr;
  }
  protected static SortedList wrapping=null;
  public override string[] GetFieldDescription(FieldDescriptor Desc)
  {
    System.Collections.ArrayList arr=new System.Collections.ArrayList();
     switch(Desc.Name)
     {
        case "Climate":
          // Negative values are shown as a random climate instead of being looked up.
          if((int)GetValue("Climate")>=0)arr.Add("has ["+mod.Get((int)GetValue("Climate"),mod.Climates).Signature+"] climate");else arr.Add("has random climate");break;
        
        case "Wrapping":
          switch((int)GetValue("Wrapping")){case -1:arr.Add("no wrapping");break;case 0:arr.Add("wrap horisontal");break;case 1:arr.Add("wrap vertical");break;case 2:arr.Add("fully wrapped");break;default:arr.Add("unknown wrapping parameter");break;}break;

        case "Excluded plot object classes":
          // The section appears only when at least one class is excluded, and then lists each
          // class's Signature on its own line.
          if(((System.Collections.ArrayList)GetValue("Excluded plot object classes")).Count>0)
            {arr.Add("----------Excluded plot object classes----------");foreach(POCId pi in (System.Collections.ArrayList)GetValue("Excluded plot object classes")) arr.Add("  ["+mod.Get((int)pi.GetValue("id"),mod.PlotObjectClasses).Signature+"]");}
          break;

        default:
          arr.AddRange(base.GetFieldDescription(Desc));
          break;
     }
     return (string[])arr.ToArray(typeof(string));
  }
  public class AlienInArea:VeryBaseObject
  {
  public AlienInArea(Mod mod):base(mod){}
  public AlienInArea(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):
   base(file,mod,EndSign,ErrorPath,out Errors,out Success){}
    public override System.Collections.ArrayList GetFields(bool Loading)
     {System.Collections.ArrayList arr=base.GetFields(Loading);
     arr.Add(new FieldDescriptor("Type",FieldType.Int,0,null,mod.Creatures));
     arr.Add(new FieldDescriptor("Number",FieldType.Int,1));
     arr.Add(new FieldDescriptor("Side",FieldType.Int,0,null,mod.Sides));
     return arr;
     }
     public override string[] Description{
    get{
      // Produces one line such as "3 of [...] creatures with [...] side", with the table entries
      // inserted as text inside brackets for the inherited ToString to process.
      string str=String.Format("{0} of [{1}] creatures with [{2}] side",GetValue("Number"),mod.Get((int)GetValue("Type"),mod.Creatures),mod.Get((int)GetValue("Side"),mod.Sides));
      return new string[]{str};
    }

    }
  }
}
}
