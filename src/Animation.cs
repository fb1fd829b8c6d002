/*
 * Describes an animation record as a named, numbered object followed by a texture string and a
 * count-prefixed sequence of frames. Each frame holds a text block and five integers. All loading,
 * saving and description logic is inherited; these classes only supply the ordered field lists
 * that drive it.
 */
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
public class Animation:BaseObject
{
  public Animation(Mod mod):base(mod){}
  public Animation(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):
  base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

  public override System.Collections.ArrayList GetFields(bool Loading)
  {
     System.Collections.ArrayList arr=base.GetFields(Loading);
     arr.Add(new FieldDescriptor("Texture",FieldType.Str));
     // Saved as the number of frames on one line followed by each frame's fields, and loading
     // reads back exactly that many Frame objects.
     arr.Add(new FieldDescriptor("Frames",FieldType.CountedList,null,null,typeof(Frame)));
     return arr;
  }
  public class Frame:VeryBaseObject
  {
  public Frame(Mod mod):base(mod){}
  public Frame(StreamReader file,Mod mod,string EndSign,string ErrorPath,out string[] Errors,out bool Success):
  base(file,mod,EndSign,ErrorPath,out Errors,out Success){}

     public override System.Collections.ArrayList GetFields(bool Loading)
     {
        System.Collections.ArrayList arr=base.GetFields(Loading);
        arr.Add(new FieldDescriptor("Text",FieldType.MultiStr,0));        
        // Each integer here is declared with 0 as its lower bound, so a negative value read from a
        // file is reported as an error but still kept.
        arr.Add(new FieldDescriptor("Text Y",FieldType.Int,0));
        arr.Add(new FieldDescriptor("Start X",FieldType.Int,0));
        arr.Add(new FieldDescriptor("Start Y",FieldType.Int,0));
        arr.Add(new FieldDescriptor("End X",FieldType.Int,0));
        arr.Add(new FieldDescriptor("End Y",FieldType.Int,0));
        return arr;
     }
  }
}
}
