/*
 * Drives the main window through ModFolder: listing mod folders, loading a mod and loading
 * another, reporting faults planted in the data files, opening each table's list window by
 * double-click, and saving. Saving is checked by comparing the backup with the file read before
 * the edits, then loading the mod again and reading the edited values back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Notrium_Modder;
using Xunit;
using static ModViewer.Tests.ModFolder;

namespace ModViewer.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartListsEveryModFolderWithTheFirstSelected()
		{
			using (ModFolder m = new ModFolder())
			{
				ComboBox combo = Find<ComboBox>(m.Start(), "comboMod");
				// Sorted, because the order of folders from the file system is not fixed.
				Assert.Equal(new[] { "Blank", "Sample" }, combo.Items.Cast<string>().OrderBy(s => s));
				Assert.Equal(0, combo.SelectedIndex);
			}
		}

		[Fact]
		public void LoadFillsTheTablesAndASecondLoadWorks()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				// An empty error box means the load reported nothing.
				Assert.Equal("", Find<TextBox>(m.Main, "txtErrors").Text);
				Assert.Equal("Sample", m.Main.Text);
				Assert.True(Find<ListView>(m.Main, "lstMain").Enabled);
				Assert.True(Find<Button>(m.Main, "btnSave").Enabled);
				Assert.Equal(2, m.Mod.Items.Count);

				// The second load replaces the tables; the Item window already open shows the new,
				// empty table.
				m.Load("Blank");
				Assert.Equal("Blank", m.Main.Text);
				Assert.Empty(m.Mod.Items);
				Assert.Empty(List(Forms.GetForm("Item")).Items);
			}
		}

		[Fact]
		public void LoadReportsFaultsInTheFiles()
		{
			using (ModFolder m = new ModFolder())
			{
				// Each patch plants one fault: R above 1, a second sound with ID 0, a combination
				// naming item 99, and a renamed polygon tag.
				m.Patch("Sample", "Dialogs.dat", "  -1;\n  0.000000;", "  -1;\n  1.500000;");
				m.Patch("Sample", "Sounds.dat", "end_of_file;", "Boom;\n  0;\n  boom.wav;\nend_of_file;");
				m.Patch("Sample", "items.dat", "begin_combinations;\n  0;\n    1;", "begin_combinations;\n  0;\n    99;");
				m.Patch("Sample", "polygons.dat", "start_points;", "points;");
				m.Load("Sample");

				string[] errors = Find<TextBox>(m.Main, "txtErrors").Lines;
				Assert.Contains("Field 'R' of Dialog(0) has value 1.5 greater than 1", errors);
				Assert.Contains("Doubled Sound ID: 0", errors);
				Assert.Contains("no 'start_points' tag in Polygon(0)!", errors);
				Assert.Contains("Unknown item (ID=99) used in combination with item [Knife (0)]", errors);
				// Faults are reported, but the table list is still enabled.
				Assert.True(Find<ListView>(m.Main, "lstMain").Enabled);
			}
		}

		[Fact]
		public void DoubleClickOpensEveryTableWithAllItsObjects()
		{
			// Tables the sample fills with two objects; all others hold one.
			var counts = new Dictionary<string, int> { { "Bars", 2 }, { "Items", 2 }, { "Weapon Classes", 2 }, { "Sides", 2 } };
			using (ModFolder m = new ModFolder())
			{
				ListView tables = Find<ListView>(m.Load("Sample"), "lstMain");
				Assert.Equal(23, tables.Items.Count);
				foreach (ListViewItem table in tables.Items)
				{
					// Only this table is selected, so the double-click opens just its window.
					foreach (ListViewItem other in tables.Items) other.Selected = false;
					table.Selected = true;
					Raise(tables, "OnDoubleClick", EventArgs.Empty);

					// The opened window is found by its title, which equals the table's text.
					ListForm f = Application.OpenForms.OfType<ListForm>().Single(x => x.Text == table.Text);
					Assert.True(f.Visible);
					Assert.Equal(counts.ContainsKey(table.Text) ? counts[table.Text] : 1, List(f).Items.Count);
				}
			}
		}

		[Fact]
		public void SaveBacksUpAndWritesWhatLoadsAgain()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				// Read before saving, to compare with the backup copy.
				string before = File.ReadAllText(m.ModFile("Sample", "items.dat"));
				Find<NumericUpDown>(Field(Select("Item", 0), "Weight"), "numValue").Value = 3;
				Find<NumericUpDown>(Field(Select("ObjectDefinition", 0), "Size"), "numValue").Value = 2;
				Find<TextBox>(Field(Select("Dialog", 0), "Text"), "txtValue").Text = "Hi there";
				ListForm points = OpenList(Select("Polygon", 0), "Points");
				List(points).SelectedIndex = 0;
				Find<Button>(points, "btnDelete").PerformClick();
				points.Close();

				Find<Button>(m.Main, "btnSave").PerformClick();
				string backup = Directory.GetDirectories(Path.Combine(m.Root, "data", "Sample"), "Backup*").Single();
				// The backup folder name ends in 14 digits.
				Assert.Matches(@"Backup\d{14}$", backup);
				Assert.Equal(before, File.ReadAllText(Path.Combine(backup, "items.dat")));
				// The backup holds copies of all 21 data files.
				Assert.Equal(21, Directory.GetFiles(backup).Length);

				m.Load("Sample");
				Assert.Equal("", Find<TextBox>(m.Main, "txtErrors").Text);
				Assert.Equal(3f, m.Mod.Get(0, m.Mod.Items).GetValue("Weight"));
				Assert.Equal(2f, m.Mod.Get(0, m.Mod.PlotObjectDefinitions).GetValue("Size"));
				Assert.Equal("Hi there", m.Mod.Get(0, m.Mod.Dialogs).GetValue("Text"));
				// One of the polygon's three points was deleted.
				Assert.Equal(2, ((System.Collections.ArrayList)m.Mod.Get(0, m.Mod.Polygons).GetValue("Points")).Count);
				// Field comments are written back and load again.
				Assert.Equal("//bar type, 2 counts an item", m.Mod.Get(0, m.Mod.Bars).GetComment("Type"));
				// GetFiles counts files only, so the Backup folder does not raise the count.
				Assert.Equal(21, Directory.GetFiles(Path.Combine(m.Root, "data", "Sample")).Length);
			}
		}
	}
}
