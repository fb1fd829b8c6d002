/*
 * Describes an object definition's editable fields and how its collision settings are shown.
 * GetFields lists the fields in order, and the meaning of Par0 and Par1 depends on the value of
 * Collision type. CollisionType supplies the lookup list of collision kinds, and
 * GetFieldDescription folds Par0 and Par1 into the single description of Collision type.
 */
using System.Collections;

namespace Notrium_Modder
{
	public class ObjectDefinition: BaseObject
	{
		public ObjectDefinition( Mod mod )
			: base( mod )
		{}
		public ObjectDefinition( System.IO.StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success )
			: base( file, mod, EndSign, ErrorPath, out Errors, out Success )
		{}
		/// <summary>
		/// Cached in a static field, so the list is built once and shared by all instances. Its
		/// objects carry the mod of whichever instance first read the property.
		/// </summary>
		protected static SortedList collisionType = null;
		public SortedList CollisionType
		{
			get
			{
				if( collisionType == null )
				{
					collisionType = new SortedList();
					// Starting at -1 gives none = -1, circle = 0 and polygon = 1, the range passed
					// for Collision type and the values the switch in GetFields handles.
					int i = -1;
					foreach( string type in new string[]{ "none", "circle", "polygon" } )
					{
						BaseObject obj = new BaseObject( mod );
						obj.SetValue( "ID", i );
						obj.SetValue( "Name", type );
						collisionType.Add( i++, new ArrayList( new object[] { obj } ) );
					}
				}
				return collisionType;
			}
		}
		public override ArrayList GetFields( bool Loading )
		{
			ArrayList ret = base.GetFields( Loading );
			ret.Add( new FieldDescriptor( "Animation frames", FieldType.List, "begin_animation_frames", "end_animation_frames", typeof( AnimationFrame ) ) );
			ret.Add( new FieldDescriptor( "Size", FieldType.Float, 0f ) );
			ret.Add( new FieldDescriptor( "Vary size", FieldType.Float ) );
			ret.Add( new FieldDescriptor( "Transparent", FieldType.Bool ) );
			ret.Add( new FieldDescriptor( "Layer", FieldType.Int, 0, 2 ) );
			ret.Add( new FieldDescriptor( "Sway", FieldType.Bool ) );
			ret.Add( new FieldDescriptor( "Transparent when near", FieldType.Bool ) );
			ret.Add( new FieldDescriptor( "Gives shade", FieldType.Bool ) );
			ret.Add( new FieldDescriptor( "Collision type", FieldType.Int, -1, 1, CollisionType ) );
			// While loading, Par0 and Par1 are plain floats with no labels. Afterwards their
			// labels, and for polygons the lookup into mod.Polygons, follow the current Collision
			// type, so a list fetched earlier does not follow later changes to it.
			if( Loading )
			{
				ret.Add( new FieldDescriptor( "Par0", FieldType.Float, 0f ) );
				ret.Add( new FieldDescriptor( "Par1", FieldType.Float, 0f ) );
			}
			else
				switch( (int)GetValue( "Collision type" ) )
				{
					case -1:
						ret.Add( new FieldDescriptor( "Par0", FieldType.Float, 0f, null, null, "" ) );
						ret.Add( new FieldDescriptor( "Par1", FieldType.Float, 0f, null, null, "" ) );
						break;
					case 0:
						ret.Add( new FieldDescriptor( "Par0", FieldType.Float, 0f, null, null, "Radius" ) );
						ret.Add( new FieldDescriptor( "Par1", FieldType.Float, 0f, null, null, "" ) );
						break;
					case 1:
						ret.Add( new FieldDescriptor( "Par0", FieldType.Float, 0f, null, mod.Polygons, "Polygon" ) );
						ret.Add( new FieldDescriptor( "Par1", FieldType.Float, 0f, null, null, "Size" ) );
						break;
					default:
						ret.Add( new FieldDescriptor( "Par0", FieldType.Float, 0f, null, null, null ) );
						ret.Add( new FieldDescriptor( "Par1", FieldType.Float, 0f, null, null, null ) );
						break;
				}
			ret.Add( new FieldDescriptor( "Blocks vision", FieldType.Bool ) );
			ret.Add( new FieldDescriptor( "Stops bullets", FieldType.Bool ) );
			return ret;
		}
		public override string[] GetFieldDescription( FieldDescriptor Desc )
		{
			// Both are read for every field, before the switch, even for fields unrelated to
			// collision.
			float p0val = (float)GetValue( "Par0" );
			float p1val = (float)GetValue( "Par1" );
			switch( Desc.Name )
			{
				case "Par0":
				case "Par1":
					return new string[]{};
				case "Collision type":
					string[] ret = new string[1];
					int kind = (int)GetValue( "Collision type" );
					// Example: type 0 with Par0 2.5 gives "Collision type: circle with 2.5
					// radius". Type 1 with Par0 3.7 looks up polygon 3, since the cast truncates,
					// and an unknown ID shows the signature of Get's Unknown object.
					ret[0] = "Collision type: " + ( kind == -1 ? "none" : ( kind == 0 ? "circle with " + p0val + " radius" : ( kind == 1 ? "[" + mod.Get( (int)p0val, mod.Polygons).Signature + "] polygon with " + p1val + " size" : "UNKNOWN collision type" ) ) );
					return ret;
				default:
					return base.GetFieldDescription( Desc );
			}
		}
	}
}
