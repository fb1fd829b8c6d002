using System;

namespace Notrium_Modder
{
	/// <summary>
	/// Describes one field of an object: its name, its type, optional From and To bounds, an
	/// optional Addition, and a display caption.
	/// </summary>
	public class FieldDescriptor
	{
		/// <summary>
		/// This is the only constructor that sets a caption and marks the field as Variated.
		/// </summary>
		public FieldDescriptor(string name, FieldType type, object from, object to, object addition,string Caption)
		{
			pName=name;
			pType=type;
			pFrom=from;
			pTo=to;
			pAddition=addition;
			pCaption=Caption;
			Variated=true;
		}
		public FieldDescriptor(string name, FieldType type, object from, object to, object addition)
		{
			pName=name;
			pType=type;
			pFrom=from;
			pTo=to;
			pAddition=addition;
		}
		public FieldDescriptor(string name, FieldType type, object from, object to)
		{
			pName=name;
			pType=type;
			pFrom=from;
			pTo=to;
			pAddition=null;
		}
		public FieldDescriptor(string name, FieldType type, object from)
		{
			pName=name;
			pType=type;
			pFrom=from;
			pTo=null;
			pAddition=null;
		}
		public FieldDescriptor(string name, FieldType type)
		{
			pName=name;
			pType=type;
			pFrom=null;
			pTo=null;
			pAddition=null;
		}
		string pName;
		FieldType pType;
		/// <summary>
		/// Addition holds a lookup collection such as mod.Items or BarType for reference fields, or
		/// the element type for List fields. Shorter constructors leave the unused slots null.
		/// </summary>
		object pFrom, pTo, pAddition;
		string pCaption;
		public string Name {get{return pName;}}
		public FieldType Type {get{return pType;}}
		public object From {get{return pFrom;}}
		public object To {get{return pTo;}}
		public object Addition {get{return pAddition;}}
		public string Caption
		{
			get
			{
				// If no caption was given, the field name is shown instead.
				if(pCaption==null)
					return pName;
				else
					return pCaption;
			}
			set
			{
				pCaption=value;
			}
		}
		/// <summary>
		/// Starts out false and is set to true only by the six-argument constructor.
		/// </summary>
		public bool Variated=false;
	}
}
