/*
 * Provides the data model shared by every mod record: a subclass lists its fields as
 * FieldDescriptor entries, and this class stores one value per field name. It gives new objects
 * their defaults, parses them from a semicolon-based text format, writes them back, builds
 * readable descriptions and finds fields that refer to another record by ID. Loading reads values
 * in GetFields order, so that order is the file format. The static LastComment and the per-type
 * comments table are shared by all instances. Each line's trailing comment is tallied while
 * loading, and newly created objects reuse the most frequent comment for each field when saved.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Notrium_Modder
{
public abstract class VeryBaseObject
{
  protected Mod mod;
  /// <summary>
  /// Current values keyed by field name, filled only by the constructors.
  /// </summary>
  private SortedList Data=new SortedList();
  /// <summary>
  /// Per-field comment text stored without its leading slashes, written back after the value by
  /// Save.
  /// </summary>
  private SortedList Comm=new SortedList();
  /// <summary>
  /// Maps a runtime type name to a per-field tally of how often each comment was seen; GetComm
  /// later replaces a tally with its winning string.
  /// </summary>
  protected static SortedList comments=new SortedList();
  /// <summary>
  /// Comment of the most recent line read that contained a semicolon; a line without one leaves the
  /// previous value in place.
  /// </summary>
  public static string LastComment="";
  protected static bool Point=false;

  /// <summary>
  /// The parameterless form passes true, while WhatLinks asks with false.
  /// </summary>
  public ArrayList GetFields(){return GetFields(true);}
  public virtual ArrayList GetFields(bool Loading){return new ArrayList();}
  public object GetValue(string Name){if(Data.Contains(Name))return Data[Name];else return null;}
  public virtual void SetValue(string Name,object Value)
  {
     // Names not already present are ignored, so only fields declared by GetFields can be set.
     if(Data.Contains(Name)){Data.Remove(Name);Data.Add(Name,Value);}
  }
  public virtual string GetComment(string Name)
  {
     if(!Comm.Contains(Name))return "";
     string c=(string)Comm[Name];
     // Restores the // prefix so the result can follow the value's semicolon directly; an empty
     // comment stays empty.
     return c==""?"":"//"+c;
  }

  /// <summary>
  /// Builds a new record. GetFields runs only after mod is set, because subclasses build
  /// descriptors from mod's tables.
  /// </summary>
  public VeryBaseObject(Mod mod)
  {
     this.mod=mod;
     foreach(FieldDescriptor fd in GetFields())
     {
        object val=null;
        switch(fd.Type)
        {
           case FieldType.Float:
             // Defaults to From when it is positive, else to To when it is negative, else to zero;
             // From 0.5 gives 0.5, and To -1 gives -1.
             if(fd.From!=null&&(float)fd.From>0f)val=fd.From;
             else if(fd.To!=null&&(float)fd.To<0f)val=fd.To;
             else val=0f;
             break;
           case FieldType.Int:
             // Fields linked to a table start at the table's first key instead, which is -1 for
             // the Wrapping table and 0 when the table is empty.
             if(fd.Addition==null)
             {
                if(fd.From!=null&&(int)fd.From>0)val=fd.From;
                else if(fd.To!=null&&(int)fd.To<0)val=fd.To;
                else val=0;
             }
             else if((fd.Addition as SortedList).Count==0)val=0;
             else val=(fd.Addition as SortedList).GetKey(0);
             break;
           case FieldType.Bool:
             val=0;
             break;
           case FieldType.List:
           case FieldType.CountedList:
             val=new ArrayList();
             break;
           case FieldType.Str:
           case FieldType.MultiStr:
             val="";
             break;
           case FieldType.Map:
             // A new map is a single cell with terrain 0.
             val=new Map(1,1);
             break;
        }
        Data.Add(fd.Name,val);
        // Takes the most frequent comment seen on loaded objects of the same type.
        Comm.Add(fd.Name,GetComm(fd.Name));
     }
  }

  /// <summary>
  /// Reads one record. If the first line equals EndSign, no fields are read and Success is false,
  /// which is how LoadList detects the end of a list. Otherwise that already-read line becomes the
  /// value or tag of the first field.
  /// </summary>
  public VeryBaseObject(StreamReader file,Mod mod,string EndSign,string ErrPath,out string[] Errors,out bool Success)
  {
     try
     {
        this.mod=mod;
        ArrayList errors=new ArrayList();
        string first=GetString(file);
        bool useFirst=true;
        if(first!=EndSign)
        {
           foreach(FieldDescriptor fd in GetFields())
           {
              // Gives an error location such as "Areas>Area(5)" once an ID has been read; messages
              // about fields read before the ID carry no number.
              string path=ErrPath+GetType().Name+(Data.Contains("ID")?"("+Data["ID"]+")":"");
              object val=null;
              switch(fd.Type)
              {
                 case FieldType.Float:
                   val=useFirst?GetFloat(first):GetFloat(file);
                   // Out-of-range values are reported but still stored.
                   if(fd.From!=null&&(float)fd.From>(float)val)
                     errors.Add(String.Format("Field '{0}' of "+path+" has value "+val+" lower than {1}",fd.Name,(float)fd.From));
                   if(fd.To!=null&&(float)fd.To<(float)val)
                     errors.Add(String.Format("Field '{0}' of "+path+" has value "+val+" greater than {1}",fd.Name,(float)fd.To));
                   break;
                 case FieldType.Int:
                   val=useFirst?GetInt(first):GetInt(file);
                   if(fd.From!=null&&(int)fd.From>(int)val)
                     errors.Add(String.Format("Field '{0}' of "+path+" has value "+val+" lower than {1}",fd.Name,(int)fd.From));
                   if(fd.To!=null&&(int)fd.To<(int)val)
                     errors.Add(String.Format("Field '{0}' of "+path+" has value "+val+" greater than {1}",fd.Name,(int)fd.To));
                   break;
                 case FieldType.Bool:
                   val=useFirst?GetInt(first):GetInt(file);
                   if(0>(int)val)
                     errors.Add(String.Format("Field '{0}' of "+path+" has value "+val+" lower than {1}",fd.Name,0));
                   if(1<(int)val)
                     errors.Add(String.Format("Field '{0}' of "+path+" has value "+val+" greater than {1}",fd.Name,1));
                   break;
                 case FieldType.List:
                 {
                   string tag=useFirst?first:GetString(file);
                   // A missing begin tag is reported and leaves the field null.
                   if(tag!=(string)fd.From)
                     errors.Add("no '"+fd.From+"' tag in "+path+"!");
                   else
                   {
                      // Restored afterwards, so the field keeps the comment of its begin tag
                      // rather than that of the list's last line.
                      string saved=LastComment;
                      string[] listErrors;
                      val=LoadList(file,mod,fd,path+">",out listErrors);
                      errors.AddRange(listErrors);
                      LastComment=saved;
                   }
                   break;
                 }
                 case FieldType.CountedList:
                 {
                   // A count line is followed by exactly that many items, read with "end_of_file"
                   // as their end sign. Items that report failure are still added, and their
                   // errors are collected.
                   string countStr=useFirst?first:GetString(file);
                   ArrayList items=new ArrayList();
                   val=items;
                   int count=GetInt(countStr);
                   string saved=LastComment;
                   for(int n=0;n<count;n++)
                   {
                      object[] args=new object[]{file,mod,"end_of_file",path+">",null,false};
                      VeryBaseObject item=(VeryBaseObject)Activator.CreateInstance((Type)fd.Addition,args);
                      Success=(bool)args[5];
                      errors.AddRange((string[])args[4]);
                      items.Add(item);
                   }
                   LastComment=saved;
                   break;
                 }
                 case FieldType.Str:
                 case FieldType.MultiStr:
                   // Kept as read; GetString has already turned backslashes into line breaks.
                   val=useFirst?first:GetString(file);
                   break;
                 case FieldType.Map:
                 {
                   // The layout is width, height, a begin line that is skipped, up to height rows,
                   // and then end_map_grid.
                   int w=useFirst?GetInt(first):GetInt(file);
                   int h=GetInt(file);
                   Map map=new Map(w,h);
                   GetString(file);
                   string line="";
                   for(int y=0;y<h;y++)
                   {
                      line=GetString(file);
                      if(line=="end_map_grid")break;
                      string[] cells=line.Split(',');
                      for(int x=0;x<Math.Min(cells.Length,w);x++)
                      {
                         // Each cell is terrain.flag, so "7.1" sets terrain 7 with NoRandom true.
                         // Cells past the width are ignored, missing cells stay 0, and a cell
                         // without a dot throws.
                         string[] parts=cells[x].Split('.');
                         map.Terrains[x,y]=int.Parse(parts[0]);
                         map.NoRandom[x,y]=parts[1]=="1";
                      }
                   }
                   // When every row was read, the end line is still pending and is consumed here;
                   // an early end line stops the loop and is not read twice.
                   if(line!="end_map_grid")GetString(file);
                   val=map;
                   // Map fields carry no comment.
                   LastComment="";
                   break;
                 }
              }
              useFirst=false;
              Data.Add(fd.Name,val);
              Comm.Add(fd.Name,LastComment);
              // Also tallied per type, so new objects of this type can reuse the comment.
              AddComment(fd.Name,LastComment);
           }
           Success=true;
           Errors=(string[])errors.ToArray(typeof(string));
        }
        else
        {
           Success=false;
           Errors=new string[0];
        }
     }
     catch(Exception ex)
     {
        Success=false;
        Errors=new string[]{ex.ToString()};
     }
  }

  public static void CleanComments(){comments=new SortedList();}
  /// <summary>
  /// Creates this type's table on first use. The table is keyed by the runtime type name, so each
  /// subclass keeps separate tallies.
  /// </summary>
  protected SortedList Comments{get{
     string key=GetType().Name;
     if(!comments.Contains(key))comments.Add(key,new SortedList());
     return (SortedList)comments[key];
  }}
  protected void AddComment(string Field,string Comment)
  {
     // Counts each distinct comment per field, and an empty comment is counted like any other.
     if(!Comments.Contains(Field))Comments.Add(Field,new SortedList());
     SortedList counts=(SortedList)Comments[Field];
     if(counts.Contains(Comment))counts[Comment]=(int)counts[Comment]+1;else counts.Add(Comment,1);
  }
  /// <summary>
  /// Picks the comment with the highest count, taking the first in sorted key order on ties. For
  /// example, "width" seen 3 times and "" once gives "width". The winner replaces the tally, so
  /// later calls return it directly; unknown fields and errors give an empty string.
  /// </summary>
  protected string GetComm(string Field)
  {
     try
     {
        object entry=Comments[Field];
        if(entry is SortedList)
        {
           int best=0;
           string bestComment="";
           SortedList counts=(SortedList)entry;
           foreach(string c in counts.Keys)
             if((int)counts[c]>best){best=(int)counts[c];bestComment=c;}
           Comments[Field]=bestComment;
           return bestComment;
        }
        return entry==null?"":(string)entry;
     }
     catch{return "";}
  }

  /// <summary>
  /// Creates items of the type in descr.Addition until one reads the end tag in descr.To or fails,
  /// and keeps only the successful items. An item that throws also ends the list, and the lines it
  /// consumed are not read again.
  /// </summary>
  public static ArrayList LoadList(StreamReader file,Mod mod,FieldDescriptor descr,string ErrPath,out string[] Errors)
  {
     ArrayList list=new ArrayList();
     ArrayList errors=new ArrayList();
     bool success=true;
     do
     {
        object[] args=new object[]{file,mod,descr.To,ErrPath,new string[0],success};
        VeryBaseObject item=(VeryBaseObject)Activator.CreateInstance((Type)descr.Addition,args);
        success=(bool)args[5];
        errors.AddRange((string[])args[4]);
        if(success)list.Add(item);
     }while(success);
     Errors=(string[])errors.ToArray(typeof(string));
     return list;
  }

  /// <summary>
  /// Splits one line at semicolons. The trimmed text before the first semicolon is the value, with
  /// backslashes turned into line breaks. The next part, stripped of outer slashes, becomes
  /// LastComment, so "12;//size" gives "12" and "size".
  /// </summary>
  public static string GetString(StreamReader file)
  {
     string[] parts=file.ReadLine().Split(';');
     if(parts.Length>=2)LastComment=parts[1].Trim('/');
     return parts[0].Trim().Replace("\\",Environment.NewLine);
  }
  public static int GetInt(StreamReader file){return GetInt(GetString(file));}
  /// <summary>
  /// Parses as a float and rounds with Convert.ToInt32, which rounds halves to even: "3.7" gives 4
  /// and "2.5" gives 2. Values outside the int range give 0.
  /// </summary>
  public static int GetInt(string Str)
  {
     try{return Convert.ToInt32(GetFloat(Str));}
     catch{return 0;}
  }
  public static float GetFloat(StreamReader file){return GetFloat(GetString(file));}
  public static float GetFloat(string Str)
  {
     // Cuts the text at the first character that is not a digit, sign or period, so "1.5x" gives
     // 1.5 and "1,5" gives 1. Text with no usable number parses to 0.
     for(int n=0;n<Str.Length;n++)
     {
        char c=Str[n];
        if(!char.IsDigit(c)&&c!='+'&&c!='-'&&c!='.'){Str=Str.Substring(0,n);break;}
     }
     try{return float.Parse(Str,CultureInfo.InvariantCulture.NumberFormat);}
     catch{return 0f;}
  }

  /// <summary>
  /// Writes fields in GetFields order, each as value;comment. The first field is written at pref
  /// and every later one two spaces deeper, and nested items start at that deeper indent and indent
  /// their own fields further.
  /// </summary>
  public virtual void Save(StreamWriter file,string pref)
  {
     ArrayList fields=GetFields();
     string indent=pref;
     for(int n=0;n<fields.Count;n++)
     {
        FieldDescriptor fd=(FieldDescriptor)fields[n];
        switch(fd.Type)
        {
           case FieldType.Int:
           case FieldType.Bool:
             file.WriteLine(indent+GetValue(fd.Name)+";"+GetComment(fd.Name));
             break;
           case FieldType.CountedList:
           {
             ArrayList items=(ArrayList)GetValue(fd.Name);
             file.WriteLine(indent+items.Count.ToString()+";"+GetComment(fd.Name));
             foreach(VeryBaseObject item in items)item.Save(file,indent);
             break;
           }
           case FieldType.Float:
             // Uses six decimals in the invariant culture, so 0.5 becomes "0.500000", which
             // GetFloat reads back.
             file.WriteLine(indent+((float)GetValue(fd.Name)).ToString("0.000000",CultureInfo.InvariantCulture)+";"+GetComment(fd.Name));
             break;
           case FieldType.List:
           {
             ArrayList items=(ArrayList)GetValue(fd.Name);
             file.WriteLine(indent+fd.From+";"+GetComment(fd.Name));
             foreach(VeryBaseObject item in items)item.Save(file,indent);
             // This end tag is the line LoadList's items compare their first line against.
             file.WriteLine(indent+fd.To+";");
             break;
           }
           case FieldType.Str:
           case FieldType.MultiStr:
             // Line breaks become backslashes so the value stays on one line, the reverse of
             // GetString.
             file.WriteLine(indent+((string)GetValue(fd.Name)).Replace(Environment.NewLine,"\\")+";"+GetComment(fd.Name));
             break;
           case FieldType.Map:
           {
             Map map=(Map)GetValue(fd.Name);
             // Written in the order the loading constructor reads it. Grid rows carry no
             // semicolon, and each cell is terrain.flag.
             file.WriteLine(indent+map.W+";");
             file.WriteLine(indent+map.H+";");
             file.WriteLine(indent+"begin_map_grid;");
             for(int y=0;y<map.H;y++)
             {
                file.Write(indent+"  ");
                for(int x=0;x<map.W;x++)
                {
                   file.Write(map.Terrains[x,y].ToString()+"."+(map.NoRandom[x,y]?"1":"0"));
                   if(x<map.W-1)file.Write(",");
                }
                file.WriteLine();
             }
             file.WriteLine(indent+"end_map_grid;");
             break;
           }
        }
        if(n==0)indent+="  ";
     }
  }

  /// <summary>
  /// Uses only the first description line. Each bracketed part whose text before the first | passes
  /// Forms.Check has the first occurrence of that text replaced with its third |-separated part.
  /// </summary>
  public override string ToString()
  {
     string text=Description[0];
     Regex rx=new Regex("\\[(?<word>[^\\]]+)\\]",RegexOptions.IgnoreCase|RegexOptions.Compiled);
     foreach(Match m in rx.Matches(text))
     {
        Group g=m.Groups["word"];
        string[] parts=g.Value.Split('|');
        if(Forms.Check(parts[0]))
        {
           int pos=text.IndexOf(g.Value);
           text=text.Remove(pos,g.Length).Insert(pos,parts[2]);
        }
     }
     return text;
  }
  /// <summary>
  /// When Forms.Check accepts the type name, returns TypeName|ID|text, which ToString can later
  /// reduce to just the text; otherwise returns the text alone.
  /// </summary>
  public string Signature{get{
     if(Forms.Check(GetType().Name))
     {
        object id=GetValue("ID");
        return GetType().Name+"|"+(id==null?"":id.ToString())+"|"+ToString();
     }
     else return ToString();
  }}
  /// <summary>
  /// Joins the description lines of all fields in GetFields order.
  /// </summary>
  public virtual string[] Description{get{
     ArrayList lines=new ArrayList();
     foreach(FieldDescriptor fd in GetFields())lines.AddRange(GetFieldDescription(fd));
     return (string[])lines.ToArray(typeof(string));
  }}
  public virtual string[] GetFieldDescription(FieldDescriptor Desc)
  {
     ArrayList lines=new ArrayList();
     object val=GetValue(Desc.Name);
     switch(Desc.Type)
     {
        case FieldType.List:
        case FieldType.CountedList:
        {
          ArrayList items=(ArrayList)val;
          if(items.Count>0)
          {
             lines.Add("----------"+Desc.Caption+"----------");
             for(int n=0;n<items.Count;n++)
             {
                VeryBaseObject item=(VeryBaseObject)items[n];
                lines.Add("["+item.GetType().Name+"]");
                foreach(string s in item.Description)lines.Add("  "+s);
             }
          }
          break;
        }
        case FieldType.Str:
          lines.Add(Desc.Caption+": "+val);
          break;
        case FieldType.Int:
        case FieldType.Float:
          if(Desc.Addition==null)lines.Add(Desc.Caption+": "+val);
          else if((int)Convert.ToDouble(val)>=0)lines.Add(Desc.Caption+": ["+mod.Get((int)Convert.ToDouble(val),(SortedList)Desc.Addition).Signature+"]");
          else lines.Add(Desc.Caption+": none");
          break;
        case FieldType.Bool:
          lines.Add(Desc.Caption+": "+((int)val==0?"no":"yes"));
          break;
        case FieldType.MultiStr:
          // Empty text and the literal "none" are left out; otherwise the lines follow a header
          // and end with a blank line. Map fields add no lines at all.
          if((string)val!=""&&(string)val!="none")
          {
             lines.Add("----------"+Desc.Caption+"----------");
             lines.AddRange(((string)val).Split(new string[]{Environment.NewLine},StringSplitOptions.None));
             lines.Add("");
          }
          break;
     }
     return (string[])lines.ToArray(typeof(string));
  }
  protected virtual SortedList GetCanLink(){return new SortedList();}
  /// <summary>
  /// Returns a path for each field, nested list items included, whose value equals Obj's ID. A path
  /// is built from Prefix, then each list name with its item index and "&gt;", then the field
  /// caption. An object without an ID yields nothing.
  /// </summary>
  public virtual string[] WhatLinks(VeryBaseObject Obj,string Prefix)
  {
     ArrayList links=new ArrayList();
     if(Obj.GetValue("ID")!=null)
     {
        int id=(int)Obj.GetValue("ID");
        foreach(FieldDescriptor fd in GetFields(false))
        {
           if(fd.Type==FieldType.Int||fd.Type==FieldType.Float)
             if(fd.Addition!=null&&fd.Addition is SortedList)
             {
                SortedList targets=fd.Addition as SortedList;
                // A table field is compared only when its table's first entry holds an object
                // whose type name matches Obj's.
                if(targets.Count>0&&(targets[targets.GetKey(0)] as ArrayList)[0].GetType().Name==Obj.GetType().Name)
                  if((fd.Type==FieldType.Int?(int)GetValue(fd.Name):(float)GetValue(fd.Name))==id)links.Add(Prefix+fd.Caption);
             }
           if(fd.Type==FieldType.List||fd.Type==FieldType.CountedList)
           {
              ArrayList items=(ArrayList)GetValue(fd.Name);
              for(int n=0;n<items.Count;n++)
                links.AddRange((items[n] as VeryBaseObject).WhatLinks(Obj,Prefix+fd.Name+"["+n+"]>"));
           }
           // Map fields are searched only for Terrain objects, and a matching map is reported once
           // however many cells match.
           if(fd.Type==FieldType.Map&&Obj is Terrain)
           {
              Map map=(Map)GetValue(fd.Name);
              for(int x=0;x<map.W;x++)
              {
                 bool found=false;
                 for(int y=0;y<map.H;y++)
                   if(map.Terrains[x,y]==(int)Obj.GetValue("ID")){links.Add(Prefix+fd.Name);found=true;break;}
                 if(found)break;
              }
           }
        }
     }
     return (string[])links.ToArray(typeof(string));
  }

  /// <summary>
  /// A W by H grid of terrain numbers and no-random flags, indexed as [x, y].
  /// </summary>
  protected class Map
  {
     public int W;
     public int H;
     public int[,] Terrains;
     public bool[,] NoRandom;
     public Map(int w,int h)
     {
        W=w;
        H=h;
        Terrains=new int[W,H];
        NoRandom=new bool[W,H];
     }
  }
}
}
