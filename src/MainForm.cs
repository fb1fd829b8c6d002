/*
 * Runs the mod viewer's main window: it lists the mod folders under data, loads the chosen mod,
 * builds one list window per record kind and opens the matching window when a caption is
 * double-clicked. Loading must come first, because the list view and the Save button start
 * disabled and are enabled only after a load. Each load rebuilds every window and re-registers it
 * in the shared Forms registry under a singular type name. The captions in the designer list, the
 * captions in the double-click switch and the titles passed to Init are separate copies of the
 * same strings, so renaming one needs the others changed too.
 */
using System;
using System.IO;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;


namespace Notrium_Modder
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lstMain;
		private System.Windows.Forms.ComboBox comboMod;
		private System.Windows.Forms.Button btnLoadMod;
		private System.Windows.Forms.TextBox txtErrors;
		private System.Windows.Forms.Button btnSave;

		
		/// <summary>
		/// The single mod object that every list window is built from and that Save writes back;
		/// loading another mod reuses this same instance.
		/// </summary>
		private Notrium_Modder.Mod TheMod = new Mod();

		/// <summary>
		/// These fields stay null until the first load; the disabled list view keeps the
		/// double-click handler from reaching them before then.
		/// </summary>
		private ListForm BarsForm;
		private ListForm ItemsForm;
		private ListForm ScriptsForm;
		private ListForm WeaponsForm;
		private ListForm WeaponCForm;
		private ListForm LightsForm;
		private ListForm CreaturesForm;
		private ListForm SidesForm;
		private ListForm TacticsForm;
		private ListForm SoundsForm;
		private ListForm PlotObjectsForm;
		private ListForm PlotObjectCForm;
		private ListForm AreasForm;
		private ListForm AnimationsForm;
		private ListForm ParticlesForm;
		private ListForm RacesForm;
		private ListForm DialogsForm;
		private ListForm SongsForm;
		private ListForm ClimatesForm;
		private ListForm TerrainsForm;
		private ListForm ObjDefsForm;
		private ListForm PolygonsForm;
		private ListForm MapsForm;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Bars");
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Items");
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Scripts");
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Weapons");
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Weapon Classes");
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Lights");
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Creatures");
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Sides");
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Tactics");
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Sounds");
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Plot Objects");
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("Plot Object Classes");
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("Areas");
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("Animations");
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("Particles");
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("Races");
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem("Dialogs");
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem("Songs");
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem("Climates");
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem("Terrains");
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem("Object Definitions");
			System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem("Polygons");
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem("Maps");
			this.lstMain = new System.Windows.Forms.ListView();
			this.comboMod = new System.Windows.Forms.ComboBox();
			this.btnLoadMod = new System.Windows.Forms.Button();
			this.txtErrors = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstMain
			// 
			this.lstMain.Enabled = false;
			this.lstMain.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			listViewItem1.StateImageIndex = 0;
			listViewItem2.StateImageIndex = 0;
			listViewItem3.StateImageIndex = 0;
			listViewItem4.StateImageIndex = 0;
			this.lstMain.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					listViewItem1,
																					listViewItem2,
																					listViewItem3,
																					listViewItem4,
																					listViewItem5,
																					listViewItem6,
																					listViewItem7,
																					listViewItem8,
																					listViewItem9,
																					listViewItem10,
																					listViewItem11,
																					listViewItem12,
																					listViewItem13,
																					listViewItem14,
																					listViewItem15,
																					listViewItem16,
																					listViewItem17,
																					listViewItem18,
																					listViewItem19,
																					listViewItem20,
																					listViewItem21,
																					listViewItem22,
																					listViewItem23});
			this.lstMain.Location = new System.Drawing.Point(8, 32);
			this.lstMain.MultiSelect = false;
			this.lstMain.Name = "lstMain";
			this.lstMain.Size = new System.Drawing.Size(272, 224);
			this.lstMain.TabIndex = 0;
			this.lstMain.View = System.Windows.Forms.View.List;
			this.lstMain.DoubleClick += new System.EventHandler(this.lstMain_DoubleClick);
			// 
			// comboMod
			// 
			this.comboMod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboMod.Location = new System.Drawing.Point(8, 8);
			this.comboMod.Name = "comboMod";
			this.comboMod.Size = new System.Drawing.Size(160, 21);
			this.comboMod.TabIndex = 1;
			// 
			// btnLoadMod
			// 
			this.btnLoadMod.Location = new System.Drawing.Point(176, 8);
			this.btnLoadMod.Name = "btnLoadMod";
			this.btnLoadMod.Size = new System.Drawing.Size(48, 23);
			this.btnLoadMod.TabIndex = 2;
			this.btnLoadMod.Text = "Load";
			this.btnLoadMod.Click += new System.EventHandler(this.btnLoadMod_Click);
			// 
			// txtErrors
			// 
			this.txtErrors.AutoSize = false;
			this.txtErrors.Location = new System.Drawing.Point(8, 264);
			this.txtErrors.Multiline = true;
			this.txtErrors.Name = "txtErrors";
			this.txtErrors.ReadOnly = true;
			this.txtErrors.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtErrors.Size = new System.Drawing.Size(272, 296);
			this.txtErrors.TabIndex = 3;
			this.txtErrors.Text = "";
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(232, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(48, 23);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 566);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.txtErrors);
			this.Controls.Add(this.btnLoadMod);
			this.Controls.Add(this.comboMod);
			this.Controls.Add(this.lstMain);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(300, 600);
			this.MinimumSize = new System.Drawing.Size(300, 600);
			this.Name = "MainForm";
			this.Text = "Notrium Mod Viewer v0.83";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Fills the combo with the folder names under data and preselects the first, so Load has a
		/// selection whenever any folder exists.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// The path is relative to the working directory; if no data folder exists there,
			// GetDirectories throws and the form does not finish loading.
			string[] Dirs = Directory.GetDirectories(@".\data");
			foreach (string Dir in Dirs)
				comboMod.Items.Add(Dir.Split(new char[]{'\\','/'})[2]);
			if (Dirs.Length > 0)
				comboMod.SelectedIndex = 0;
		}

		/// <summary>
		/// Loads the selected mod and rebuilds every list window from its collections in one pass.
		/// </summary>
		private void btnLoadMod_Click(object sender, System.EventArgs e)
		{
			// The strings Load returns become the lines of the read-only error box, replacing
			// whatever the previous load reported.
			txtErrors.Lines = TheMod.Load((string)comboMod.SelectedItem);
			this.Text = (string)comboMod.SelectedItem;

			lstMain.Enabled = true;
			btnSave.Enabled = true;

			// The registry is cleared first, because AddForm would throw on the keys left over
			// from an earlier load.
			Forms.Clean();
			
			// Each window gets its collection, the record class used for its entries, the whole
			// mod and a caption; it is registered under the singular class name, such as "Bar",
			// rather than the plural caption.
			BarsForm = new ListForm();
			BarsForm.Init(TheMod.Bars, typeof(Bar), TheMod, "Bars");
			Forms.AddForm("Bar", BarsForm);

			ItemsForm = new ListForm();
			ItemsForm.Init(TheMod.Items, typeof(Item), TheMod, "Items");
			Forms.AddForm("Item", ItemsForm);

			ScriptsForm = new ListForm();
			ScriptsForm.Init(TheMod.Scripts, typeof(Script), TheMod, "Scripts");
			Forms.AddForm("Script", ScriptsForm);

			WeaponsForm = new ListForm();
			WeaponsForm.Init(TheMod.Weapons, typeof(Weapon), TheMod, "Weapons");
			Forms.AddForm("Weapon", WeaponsForm);

			WeaponCForm = new ListForm();
			WeaponCForm.Init(TheMod.WeaponClasses, typeof(WeaponClass), TheMod, "Weapon Classes");
			Forms.AddForm("WeaponClass", WeaponCForm);

			LightsForm = new ListForm();
			LightsForm.Init(TheMod.Lights, typeof(Light), TheMod, "Lights");
			Forms.AddForm("Light", LightsForm);

			CreaturesForm = new ListForm();
			CreaturesForm.Init(TheMod.Creatures, typeof(Creature), TheMod, "Creatures");
			Forms.AddForm("Creature", CreaturesForm);

			SidesForm = new ListForm();
			SidesForm.Init(TheMod.Sides, typeof(Side), TheMod, "Sides");
			Forms.AddForm("Side", SidesForm);

			TacticsForm = new ListForm();
			TacticsForm.Init(TheMod.Tactics, typeof(Tactic), TheMod, "Tactics");
			Forms.AddForm("Tactic", TacticsForm);

			SoundsForm = new ListForm();
			SoundsForm.Init(TheMod.Sounds, typeof(Sound), TheMod, "Sounds");
			Forms.AddForm("Sound", SoundsForm);

			PlotObjectsForm = new ListForm();
			PlotObjectsForm.Init(TheMod.PlotObjects, typeof(PlotObject), TheMod, "Plot Objects");
			Forms.AddForm("PlotObject", PlotObjectsForm);

			PlotObjectCForm = new ListForm();
			PlotObjectCForm.Init(TheMod.PlotObjectClasses, typeof(PlotObjectClass), TheMod, "Plot Object Classes");
			Forms.AddForm("PlotObjectClass", PlotObjectCForm);

			AreasForm = new ListForm();
			AreasForm.Init(TheMod.Areas, typeof(Area), TheMod, "Areas");
			Forms.AddForm("Area", AreasForm);

			AnimationsForm = new ListForm();
			AnimationsForm.Init(TheMod.Animations, typeof(Animation), TheMod, "Animations");
			Forms.AddForm("Animation", AnimationsForm);

			ParticlesForm = new ListForm();
			ParticlesForm.Init(TheMod.Particles, typeof(Particle), TheMod, "Particles");
			Forms.AddForm("Particle", ParticlesForm);

			RacesForm = new ListForm();
			RacesForm.Init(TheMod.Races, typeof(Race), TheMod, "Races");
			Forms.AddForm("Race", RacesForm);

			DialogsForm = new ListForm();
			DialogsForm.Init(TheMod.Dialogs, typeof(Dialog), TheMod, "Dialogs");
			Forms.AddForm("Dialog", DialogsForm);

			SongsForm = new ListForm();
			SongsForm.Init(TheMod.Songs, typeof(Song), TheMod, "Songs");
			Forms.AddForm("Song", SongsForm);

			ClimatesForm = new ListForm();
			ClimatesForm.Init(TheMod.Climates, typeof(Climate), TheMod, "Climates");
			Forms.AddForm("Climate", ClimatesForm);

			TerrainsForm = new ListForm();
			TerrainsForm.Init(TheMod.Terrains, typeof(Terrain), TheMod, "Terrains");
			Forms.AddForm("Terrain", TerrainsForm);

			ObjDefsForm = new ListForm();
			// The Object Definitions window is fed from PlotObjectDefinitions, the same collection
			// that map objects of type 6 refer to.
			ObjDefsForm.Init(TheMod.PlotObjectDefinitions, typeof(ObjectDefinition), TheMod, "Object Definitions");
			Forms.AddForm("ObjectDefinition", ObjDefsForm);

			PolygonsForm = new ListForm();
			PolygonsForm.Init(TheMod.Polygons, typeof(Polygon), TheMod, "Polygons");
			Forms.AddForm("Polygon", PolygonsForm);

			MapsForm = new ListForm();
			MapsForm.Init(TheMod.Maps, typeof(Map), TheMod, "Maps");
			Forms.AddForm("Map", MapsForm);

		}

		/// <summary>
		/// Opens the window whose caption matches the selected item; MultiSelect is off, so index 0
		/// is the only selection.
		/// </summary>
		private void lstMain_DoubleClick(object sender, System.EventArgs e)
		{
			if (lstMain.SelectedItems.Count > 0)
			{
				string s = lstMain.SelectedItems[0].Text;
				// Matching is by exact caption text, so a list item with no matching case does
				// nothing.
				switch (s)
				{
					case "Bars": BarsForm.Show(); break;
					case "Items": ItemsForm.Show(); break;
					case "Scripts": ScriptsForm.Show(); break;
					case "Weapons": WeaponsForm.Show(); break;
					case "Weapon Classes": WeaponCForm.Show(); break;
					case "Lights": LightsForm.Show(); break;
					case "Creatures": CreaturesForm.Show(); break;
					case "Sides": SidesForm.Show(); break;
					case "Tactics": TacticsForm.Show(); break;
					case "Sounds": SoundsForm.Show(); break;
					case "Plot Objects": PlotObjectsForm.Show(); break;
					case "Plot Object Classes": PlotObjectCForm.Show(); break;
					case "Areas": AreasForm.Show(); break;
					case "Animations": AnimationsForm.Show(); break;
					case "Particles": ParticlesForm.Show(); break;
					case "Races": RacesForm.Show(); break;
					case "Dialogs": DialogsForm.Show(); break;
					case "Songs": SongsForm.Show(); break;
					case "Climates": ClimatesForm.Show(); break;
					case "Terrains": TerrainsForm.Show(); break;
					case "Object Definitions": ObjDefsForm.Show(); break;
					case "Polygons": PolygonsForm.Show(); break;
					case "Maps": MapsForm.Show(); break;
				}
			}
		}

		/// <summary>
		/// Writes the loaded mod back; the button is enabled only once a load has run.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			TheMod.Save();
		}


	}
}
