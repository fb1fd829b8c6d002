/*
 * Holds one mod's data in memory. Load reads each .dat file under .\data\<name>\ into a SortedList
 * per kind of object, keyed by ID, and gathers parse problems as strings instead of throwing. Save
 * backs up the directory and writes every list back in the same file layout. Most files go through
 * LoadObjects and SaveObjects, while weapons, plot objects and races first read or write a header
 * of classes or difficulty names. After loading, RecalcCombinations derives for each item the
 * reverse combinations and sources implied by other items' combinations, and Get and WhatLinks let
 * other objects look up entries by ID and find references.
 */
using System;
using System.Collections;

namespace Notrium_Modder
{
	public class Mod
	{
		/// <summary>
		/// Leaves every list null, so Load must run before Get, Save or WhatLinks, which read the
		/// lists without checks.
		/// </summary>
		public Mod()
		{
		}
		/// <summary>
		/// Each object list maps an ID to an ArrayList of every object read with that ID. A second
		/// object with the same ID is appended rather than replacing the first, and Get and
		/// RecalcCombinations use only the entry at index 0.
		/// </summary>
		public SortedList Bars = null;
		public SortedList Items = null;
		public SortedList Scripts = null;
		public SortedList Weapons = null;
		public SortedList WeaponClasses = null;
		public SortedList Lights = null;
		public SortedList Creatures = null;
		public SortedList Sides = null;
		public SortedList Tactics = null;
		public SortedList Sounds = null;
		public SortedList PlotObjects = null;
		public SortedList PlotObjectClasses = null;
		public SortedList Areas = null;
		public SortedList Animations = null;
		public SortedList Particles = null;
		public SortedList Races = null;
		public SortedList Dialogs = null;
		public SortedList Songs = null;
		public SortedList Climates = null;
		public SortedList Terrains = null;
		public SortedList PlotObjectDefinitions = null;
		public SortedList Polygons = null;
		public SortedList Maps = null;
		/// <summary>
		/// Directory name under .\data\ that Load reads from and Save writes to.
		/// </summary>
		public string Name = null;
		/// <summary>
		/// The three strings read before the race records in Player_races.dat. SaveRaces writes
		/// exactly three back, so the array must keep at least three entries.
		/// </summary>
		public string[] Difficulties = null;
		/// <summary>
		/// True only while Load runs its loaders. While it is set, RecalcCombinations returns at
		/// once with no messages.
		/// </summary>
		private bool Loading = false;
		/// <summary>
		/// Loads mod from a directory with all files
		/// </summary>
		/// <param name="Name">Name of a directory</param>
		public string[] Load(string Name)
		{
			this.Name = Name;
			// Every list is replaced, so calling Load again drops what an earlier Load read.
			// WeaponClasses is not created here but in LoadWeapons, and LoadPlotObjects replaces
			// PlotObjectClasses again.
			Bars                   = new SortedList();
			Items                  = new SortedList();
			Scripts                = new SortedList();
			Weapons                = new SortedList();
			Lights                 = new SortedList();
			Creatures              = new SortedList();
			Sides                  = new SortedList();
			Tactics                = new SortedList();
			Sounds                 = new SortedList();
			PlotObjects            = new SortedList();
			PlotObjectClasses      = new SortedList();
			Areas                  = new SortedList();
			Animations             = new SortedList();
			Particles              = new SortedList();
			Races                  = new SortedList();
			Dialogs                = new SortedList();
			Songs                  = new SortedList();
			Terrains               = new SortedList();
			PlotObjectDefinitions  = new SortedList();
			Climates               = new SortedList();
			Polygons               = new SortedList();
			Maps                   = new SortedList();
			Loading                = true;
			VeryBaseObject.CleanComments();
			// Parse problems from each file are gathered here rather than thrown, but a file that
			// cannot be opened still throws out of Load from File.OpenText.
			ArrayList ErrMsg = new ArrayList();
			ErrMsg.AddRange(LoadBars(Name));
			ErrMsg.AddRange(LoadItems(Name));
			ErrMsg.AddRange(LoadScripts(Name));
			ErrMsg.AddRange(LoadWeapons(Name));
			ErrMsg.AddRange(LoadLights(Name));
			ErrMsg.AddRange(LoadCreatures(Name));
			ErrMsg.AddRange(LoadSides(Name));
			ErrMsg.AddRange(LoadTactics(Name));
			ErrMsg.AddRange(LoadSounds(Name));
			ErrMsg.AddRange(LoadPlotObjects(Name));
			ErrMsg.AddRange(LoadAreas(Name));
			ErrMsg.AddRange(LoadAnimations(Name));
			ErrMsg.AddRange(LoadParticles(Name));
			ErrMsg.AddRange(LoadRaces(Name));
			ErrMsg.AddRange(LoadDialogs(Name));
			ErrMsg.AddRange(LoadSongs(Name));
			ErrMsg.AddRange(LoadClimates(Name));
			ErrMsg.AddRange(LoadTerrains(Name));
			ErrMsg.AddRange(LoadObjDefs(Name));
			ErrMsg.AddRange(LoadPolygons(Name));
			ErrMsg.AddRange(LoadMaps(Name));
			Loading = false;
			// Runs after Loading is cleared, since RecalcCombinations ignores calls while it is
			// set. By now every item is in Items, so partners and given items can be looked up.
			ErrMsg.AddRange(RecalcCombinations());
			return (string[])ErrMsg.ToArray(typeof(string));
		}
		/// <summary>
		/// Reads all records of one type up to end_of_file, then files each under its ID. A
		/// duplicate ID adds a message and is appended to the existing entry, so both objects are
		/// kept and both are saved again. The reader is closed here, so callers must read any
		/// header before calling.
		/// </summary>
		private string[] LoadObjects( System.IO.StreamReader file, Type type, SortedList List )
		{
			ArrayList ErrMsg = new ArrayList();
			string[] Errors;
			ArrayList al = VeryBaseObject.LoadList( file, this, new FieldDescriptor( "Something", FieldType.List, null, "end_of_file", type ), "", out Errors );
			ErrMsg.AddRange( Errors );
			foreach( VeryBaseObject vbo in al )
				if( List.Contains( vbo.GetValue( "ID" ) ) )
				{
					// The message uses the class name, e.g. "Doubled Item ID: 12".
					ErrMsg.Add( "Doubled " + type.Name + " ID: " + vbo.GetValue( "ID" ) );
					( ( ArrayList )List[vbo.GetValue( "ID" )] ).Add( vbo );
				}
				else
					List.Add( vbo.GetValue( "ID" ), new ArrayList( new object[] { vbo } ) );
			file.Close();
			return (string[])ErrMsg.ToArray( typeof( string ) );
		}
		private string[] LoadBars( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\bars.dat" );
			return LoadObjects( file, typeof( Bar ), Bars );
		}
		/// <summary>
		/// Rebuilds two derived lists on every item from the combinations stored in Items. First
		/// all DerivedCombinations and GotFrom lists are emptied. Then each combination is mirrored
		/// onto its partner item and recorded in the GotFrom list of each item it gives. Example:
		/// item 5 combines with item 7 and gives item 9; item 9's GotFrom gains {5, 7}, and item 7
		/// gains a combination with 5 whose Discard and Discard other are swapped, as seen from
		/// item 7's side.
		/// </summary>
		public string[] RecalcCombinations()
		{
			ArrayList ErrMsg = new ArrayList();
			if( !Loading )
			{
				// Any exception while clearing is swallowed without a message, for example when
				// Items is still null.
				try{
				foreach( ArrayList al in this.Items.Values )
					foreach( Item TheItem in al )
					{
						TheItem.DerivedCombinations = new ArrayList();
						TheItem.GotFrom = new ArrayList();
					}
				}
				catch
				{
				}
				try{
					foreach( ArrayList al in this.Items.Values )
						foreach( Item TheItem in al )
							foreach( Item.ItemCombination ic in (ArrayList)(TheItem.GetValue("Combinations")) )
							{
								// Only the first object under the given item's ID gets the GotFrom
								// entry. A given item missing from Items is passed over with no
								// message.
								foreach( Item.ItemCombination.ItemGiven ig in (ArrayList)ic.GetValue("Items given") )
									if( this.Items.Contains( (int)ig.GetValue("Item") ) )
										( (Item)( ( ArrayList )this.Items[ig.GetValue("Item")] )[0] ).GotFrom.Add( new int[] { (int)TheItem.GetValue("ID"), (int)ic.GetValue("Combines with") } );
								// Mirror of ic from the partner's side: same Breakable, Items
								// given and Time, discard flags swapped, and Combines with
								// pointing back at TheItem.
								Item.ItemCombination newic = new Item.ItemCombination( this );
								newic.SetValue( "Breakable", ic.GetValue( "Breakable" ) );
								newic.SetValue( "Discard", ic.GetValue( "Discard other" ) );
								newic.SetValue( "Discard other", ic.GetValue( "Discard" ) );
								newic.SetValue( "Items given", ic.GetValue( "Items given" ) );
								newic.SetValue( "Time", ic.GetValue( "Time" ) );
								newic.SetValue( "Combines with", TheItem.GetValue( "ID" ) );
								// An unknown partner ID produces a message and no mirror, though
								// its given items were already recorded above.
								if( this.Items.Contains( ic.GetValue( "Combines with" ) ) )
									((Item)(((ArrayList)this.Items[ic.GetValue( "Combines with" )])[0])).DerivedCombinations.Add( newic );
								else
									ErrMsg.Add( "Unknown item (ID=" + ic.GetValue( "Combines with" ) + ") used in combination with item [" + TheItem + "]" );
							}
				}
				catch( Exception ex )
				{
					// Any exception stops the whole pass. Items handled before it keep their new
					// entries, and the rest keep the empty lists from the first step.
					ErrMsg.Add( ex.Message );
				}
			}
			return ( string[] )ErrMsg.ToArray( typeof( string ) );
		}
		private string[] LoadItems( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\items.dat" );
			return LoadObjects( file, typeof( Item ), Items );
		}
		private string[] LoadScripts( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\scripts.dat" );
			return LoadObjects( file, typeof( Script ), Scripts );
		}
		private string[] LoadWeapons( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\weapons.dat" );
			// Rebuilt on each load, because Load itself leaves this list untouched.
			WeaponClasses = new SortedList();
			// The first string of weapons.dat is a comma-separated list of ID=Name pairs; "0=A,
			// 1=B" gives class 0 named A and class 1 named B. A non-numeric ID makes int.Parse
			// throw, a pair with no '=' makes wc[1] throw, and a repeated class ID makes
			// SortedList.Add throw. None of these become messages.
			string classes = VeryBaseObject.GetString( file );
			foreach( string Class in classes.Split(',') )
			{
				string[] wc = Class.Trim().Split('=');
				WeaponClass weaponclass = new WeaponClass( this );
				weaponclass.SetValue("ID", int.Parse(wc[0]));
				weaponclass.SetValue("Name", wc[1]);
				WeaponClasses.Add( (int)weaponclass.GetValue("ID"), new ArrayList( new object[] { weaponclass } ) );
			}
			// The same reader continues with the weapon records after the class line.
			return LoadObjects( file, typeof( Weapon ), Weapons );
		}
		private string[] LoadLights( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\light.dat" );
			return LoadObjects( file, typeof( Light ), Lights );
		}
		private string[] LoadCreatures( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\creatures.dat" );
			return LoadObjects( file, typeof( Creature ), Creatures );
		}
		private string[] LoadSides( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\sides.dat" );
			return LoadObjects( file, typeof( Side ), Sides );
		}
		private string[] LoadTactics( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\AI_Tactic.dat" );
			return LoadObjects( file, typeof( Tactic ), Tactics );
		}
		private string[] LoadSounds( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Sounds.dat" );
			return LoadObjects( file, typeof( Sound ), Sounds );
		}
		private string[] LoadPlotObjects( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Plot_objects.dat" );
			PlotObjectClasses = new SortedList();
			// Discards the first string, the header that SavePlotObjects writes as
			// begin_plot_object_classes.
			VeryBaseObject.GetString( file );
			string line;
			// Class IDs come from the order of entries, starting at 0, and not from the file. The
			// loop runs until "end_plot_object_classes"; in a file without it, GetString throws at
			// the end of the file.
			int i = 0;
			do
			{
				line = VeryBaseObject.GetString( file );
				if( line != "end_plot_object_classes" )
				{
					PlotObjectClass poc = new PlotObjectClass( this );
					poc.SetValue("ID", i++);
					poc.SetValue("Name", line);
					PlotObjectClasses.Add( (int)poc.GetValue("ID"), new ArrayList( new object[] { poc } ) );
				}
			}while( line != "end_plot_object_classes" );
			return LoadObjects( file, typeof( PlotObject ), PlotObjects );
		}
		private string[] LoadAreas( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Areas.dat" );
			return LoadObjects( file, typeof( Area ), Areas );
		}
		private string[] LoadAnimations( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\animation.dat" );
			return LoadObjects( file, typeof( Animation ), Animations );
		}
		private string[] LoadParticles( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Particles.dat" );
			return LoadObjects( file, typeof( Particle ), Particles );
		}
		private string[] LoadRaces( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Player_races.dat" );
			// Exactly three strings are read before the race records, whatever they contain.
			Difficulties = new string[3];
			for( int i = 0; i < 3; i++ )
				Difficulties[i] = VeryBaseObject.GetString( file );
			return LoadObjects( file, typeof( Race ), Races );
		}
		private string[] LoadDialogs( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Dialogs.dat" );
			return LoadObjects( file, typeof( Dialog ), Dialogs );
		}
		private string[] LoadSongs( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Music.dat" );
			return LoadObjects( file, typeof( Song ), Songs );
		}
		private string[] LoadClimates( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Climate_Types.dat" );
			return LoadObjects( file, typeof( Climate ), Climates );
		}
		private string[] LoadTerrains( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Terrain_Types.dat" );
			return LoadObjects( file, typeof( Terrain ), Terrains );
		}
		private string[] LoadObjDefs( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\Object_definitions.dat" );
			return LoadObjects( file, typeof( ObjectDefinition ), PlotObjectDefinitions );
		}
		private string[] LoadPolygons( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\polygons.dat" );
			return LoadObjects( file, typeof( Polygon ), Polygons );
		}
		private string[] LoadMaps( string Name )
		{
			System.IO.StreamReader file = System.IO.File.OpenText( @".\data\" + Name + @"\terrain_maps.dat" );
			return LoadObjects( file, typeof( Map ), Maps );
		}
		/// <summary>
		/// Returns the first object stored under ID. For a missing ID it returns a new BaseObject
		/// named "Unknown" carrying that ID; it is not added to the list, so each miss gives a
		/// fresh object.
		/// </summary>
		public VeryBaseObject Get( int ID, SortedList List )
		{
			if( List.Contains(ID) )
				return (VeryBaseObject)( (ArrayList)List[ID] )[0];
			else
			{
				BaseObject unknown = new BaseObject(this);
				unknown.SetValue("Name", "Unknown");
				unknown.SetValue("ID", ID);
				return unknown;
			}
		}
		/// <summary>
		/// Saves mod to a directory with all files
		/// </summary>
		public void Save()
		{
			string Path = @".\data\" + Name + @"\";
			// The backup folder sits inside the mod directory, named Backup followed by the
			// current time to the second in yyyyMMddHHmmss form. Two saves in the same second
			// would collide, so a '-' is appended until the name is unused.
			string BackPath = Path + "Backup" + DateTime.Now.ToString("yyyyMMddHHmmss");
			for(; System.IO.Directory.Exists(BackPath);)
				BackPath += "-";
			System.IO.Directory.CreateDirectory(BackPath);
			// Only files directly in the mod directory are copied, so earlier backup folders,
			// being subdirectories, are left out. The file name is the text after the last
			// backslash.
			foreach( string file in System.IO.Directory.GetFiles(Path) )
			{
				string[] filename = file.Split('\\');
				System.IO.File.Copy(file, BackPath + "\\" + filename[filename.Length - 1]);
			}
			// Each file is then overwritten by File.CreateText, after the backup copies are
			// already in place.
			SaveBars( Name );
			SaveItems( Name );
			SaveScripts( Name );
			SaveWeapons( Name );
			SaveLights( Name );
			SaveCreatures( Name );
			SaveSides( Name );
			SaveTactics( Name );
			SaveSounds( Name );
			SavePlotObjects( Name );
			SaveAreas( Name );
			SaveAnimations( Name );
			SaveParticles( Name );
			SaveRaces( Name );
			SaveDialogs( Name );
			SaveSongs( Name );
			SaveClimates( Name );
			SaveTerrains( Name );
			SaveObjDefs( Name );
			SavePolygons( Name );
			SaveMaps( Name );
		}
		/// <summary>
		/// Writes every object of every ID, duplicates included, in ascending ID order because
		/// SortedList keeps its keys sorted. It then writes the end_of_file marker that LoadObjects
		/// stops at. The writer is closed here, so headers must be written before the call.
		/// </summary>
		private void SaveObjects( System.IO.StreamWriter file, SortedList List )
		{
			foreach( ArrayList al in List.Values )
				foreach( VeryBaseObject vbo in al )
					vbo.Save( file, "" );
			file.WriteLine("end_of_file;");
			file.Close();
		}
		private void SaveBars( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\bars.dat" );
			SaveObjects( file, Bars );
		}
		private void SaveItems( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\items.dat" );
			SaveObjects( file, Items );
		}
		private void SaveScripts( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\scripts.dat" );
			SaveObjects( file, Scripts );
		}
		private void SaveWeapons( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\weapons.dat" );
			ArrayList Classes = new ArrayList();
			foreach( ArrayList al in WeaponClasses.Values )
				foreach( WeaponClass wc in al )
					Classes.Add( wc.ID + "=" + wc.Name );
			// Writes the classes as one line of ID=Name pairs joined by ", ", the form LoadWeapons
			// splits on ',' and '=' with trimming.
			file.WriteLine( string.Join( ", ", (string[])Classes.ToArray( typeof( string ) ) ) );
			SaveObjects( file, Weapons );
		}
		private void SaveLights( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\light.dat" );
			SaveObjects( file, Lights );
		}
		private void SaveCreatures( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\creatures.dat" );
			SaveObjects( file, Creatures );
		}
		private void SaveSides( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\sides.dat" );
			SaveObjects( file, Sides );
		}
		private void SaveTactics( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\AI_Tactic.dat" );
			SaveObjects( file, Tactics );
		}
		private void SaveSounds( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Sounds.dat" );
			SaveObjects( file, Sounds );
		}
		private void SavePlotObjects( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Plot_objects.dat" );
			// Header line that LoadPlotObjects skips unread.
			file.WriteLine( "begin_plot_object_classes;" );
			foreach( ArrayList al in PlotObjectClasses.Values )
				foreach( PlotObjectClass poc in al )
					file.WriteLine( "  " + poc.Name + ";" + poc.ID );
			file.WriteLine( "end_plot_object_classes;" );
			SaveObjects( file, PlotObjects );
		}
		private void SaveAreas( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Areas.dat" );
			SaveObjects( file, Areas );
		}
		private void SaveAnimations( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\animation.dat" );
			SaveObjects( file, Animations );
		}
		private void SaveParticles( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Particles.dat" );
			SaveObjects( file, Particles );
		}
		private void SaveRaces( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Player_races.dat" );
			// Writes exactly three difficulty lines, each ending with ';'. A Difficulties array
			// shorter than three throws here.
			for( int i = 0; i < 3; i++ )
				file.WriteLine( Difficulties[i] + ";" );
			SaveObjects( file, Races );
		}
		private void SaveDialogs( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Dialogs.dat" );
			SaveObjects( file, Dialogs );
		}
		private void SaveSongs( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Music.dat" );
			SaveObjects( file, Songs );
		}
		private void SaveClimates( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Climate_Types.dat" );
			SaveObjects( file, Climates );
		}
		private void SaveTerrains( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Terrain_Types.dat" );
			SaveObjects( file, Terrains );
		}
		private void SaveObjDefs( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\Object_definitions.dat" );
			SaveObjects( file, PlotObjectDefinitions );
		}
		private void SavePolygons( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\polygons.dat" );
			SaveObjects( file, Polygons );
		}
		private void SaveMaps( string Name )
		{
			System.IO.StreamWriter file = System.IO.File.CreateText( @".\data\" + Name + @"\terrain_maps.dat" );
			SaveObjects( file, Maps );
		}
		/// <summary>
		/// Gathers, over the lists below, a description of each reference to Obj that the objects
		/// report. Polygons, WeaponClasses and PlotObjectClasses are not searched, so references
		/// held in them are not listed.
		/// </summary>
		public string[] WhatLinks( VeryBaseObject Obj )
		{
			ArrayList links = new ArrayList();
			links.AddRange( WhatLinks( Obj, Bars ) );
			links.AddRange( WhatLinks( Obj, Items ) );
			links.AddRange( WhatLinks( Obj, Scripts ) );
			links.AddRange( WhatLinks( Obj, Weapons ) );
			links.AddRange( WhatLinks( Obj, Lights ) );
			links.AddRange( WhatLinks( Obj, Creatures ) );
			links.AddRange( WhatLinks( Obj, Sides ) );
			links.AddRange( WhatLinks( Obj, Tactics ) );
			links.AddRange( WhatLinks( Obj, Sounds ) );
			links.AddRange( WhatLinks( Obj, PlotObjects ) );
			links.AddRange( WhatLinks( Obj, Areas ) );
			links.AddRange( WhatLinks( Obj, Animations ) );
			links.AddRange( WhatLinks( Obj, Particles ) );
			links.AddRange( WhatLinks( Obj, Races ) );
			links.AddRange( WhatLinks( Obj, Dialogs ) );
			links.AddRange( WhatLinks( Obj, Songs ) );
			links.AddRange( WhatLinks( Obj, Climates ) );
			links.AddRange( WhatLinks( Obj, Terrains ) );
			links.AddRange( WhatLinks( Obj, PlotObjectDefinitions ) );
			links.AddRange( WhatLinks( Obj, Maps ) );
			return (string[])links.ToArray( typeof( string ) );
		}
		/// <summary>
		/// Asks every object in List, duplicates included, for its references to Obj. It passes a
		/// prefix built from the object's type name and signature, such as "Item [...]&gt;". An
		/// empty list gives an empty array.
		/// </summary>
		protected string[] WhatLinks( VeryBaseObject Obj, SortedList List )
		{
			ArrayList links = new ArrayList();
			if( List.Count > 0 )
			{
				foreach( ArrayList al in List.Values )
					foreach( VeryBaseObject CheckObj in al )
						links.AddRange( CheckObj.WhatLinks( Obj, CheckObj.GetType().Name + " [" + CheckObj.Signature + "]>" ) );
			}
			return (string[])links.ToArray( typeof( string ) );
		}
	}
}
