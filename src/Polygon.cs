/*
 * Defines a polygon as a list of vertices, where each vertex holds X and Y floats and describes
 * itself as "(x; y)". Also defines a small type carrying a single integer id.
 */
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Notrium_Modder
{
	public class Polygon:BaseObject
	{
		public class Vertex:VeryBaseObject{
			public Vertex(Mod mod):base(mod){}
			public Vertex(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
				:base(file, mod, EndSign, ErrorPath, out Errors, out Success){

			}
			public override ArrayList GetFields(bool Loading){
				ArrayList list = base.GetFields(Loading);
			
				list.Add(new FieldDescriptor("X", FieldType.Float));
				list.Add(new FieldDescriptor("Y", FieldType.Float));

				return list;
			}
			public override string[] Description{
				get{
					// Returns a single line, so an X of 1.5 and a Y of 2 give "(1.5; 2)" in the
					// current culture's number format.
					return new string[]{string.Format("({0}; {1})",GetValue("X"),GetValue("Y"))};
				}
			}
		}

		public Polygon(Mod mod):base(mod){}
		public Polygon(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			:base(file, mod, EndSign, ErrorPath, out Errors, out Success){

		}

		#region BaseObject

		public override ArrayList GetFields(bool Loading){
			ArrayList list = base.GetFields(Loading);
			
			// Points holds Vertex entries delimited by the start_points and end_points markers.
			list.Add(new FieldDescriptor("Points", FieldType.List,"start_points", "end_points", typeof(Vertex)));
			
			return list;
		}

		#endregion
		
	}
	public class JustAnId : VeryBaseObject{
		public JustAnId(Mod mod):base(mod){}
		public JustAnId(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			:base(file, mod, EndSign, ErrorPath, out Errors, out Success){
		}

		#region BaseObject

		public override ArrayList GetFields(bool Loading){
			ArrayList list = base.GetFields(Loading);
			
			// The default is 0. Description prints the value with ToString, so an id of 7 shows as
			// "7".
			list.Add(new FieldDescriptor("id", FieldType.Int, 0));

			return list;
		}
		public override string[] Description{
			get{
				return new string[]{GetValue("id").ToString()};
			}
		}
		#endregion
	}

}
