/*
 * Drives FieldControl editors inside list windows as a user would, through the ModFolder helpers,
 * and checks what reaches the loaded Mod, the description lines and the list entries. Setting an
 * editor's Text or Value outside Init fires its change handler, which commits through CommitNumber
 * or Commit and raises Changed. Tests that must respect bounds use ModFolder.Type, which validates
 * typed text the way leaving the box does. Each test works in its own temporary mod folder, which
 * the using block removes again.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Notrium_Modder;
using Xunit;
using static ModViewer.Tests.ModFolder;

namespace ModViewer.Tests
{
	public class FieldControlTests
	{
		[Fact]
		public void EditStoresTheValueAndRefreshesDescriptionAndList()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 0);
				// Weight is a Float field, so CommitNumber stores 2.5m as 2.5f, the value asserted
				// below.
				Find<NumericUpDown>(Field(items, "Weight"), "numValue").Value = 2.5m;
				Find<TextBox>(Field(items, "Name"), "txtValue").Text = "Dagger";

				VeryBaseObject knife = m.Mod.Get(0, m.Mod.Items);
				Assert.Equal(2.5f, knife.GetValue("Weight"));
				Assert.Contains("Weight: 2.5", Info(items));
				// List entries read "Name (ID)", so the rename shows in the list as well as in the
				// object.
				Assert.Equal("Dagger (0)", List(items).Items[0].ToString());
			}
		}

		[Fact]
		public void NewIdMovesTheObjectToItsNewKey()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				// The table's key follows the edited ID: key 1 disappears and key 7 holds the same
				// object.
				Find<NumericUpDown>(Field(Select("Item", 1), "ID"), "numValue").Value = 7;
				Assert.False(m.Mod.Items.Contains(1));
				Assert.Equal("Stone", m.Mod.Get(7, m.Mod.Items).GetValue("Name"));
			}
		}

		[Fact]
		public void FieldThatFollowsAnotherIsRelabelled()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm bars = Select("Bar", 1);
				// Before the edit, TypePar has a plain number box.
				Assert.IsType<NumericUpDown>(Find<Control>(Field(bars, "TypePar"), "numValue"));

				// This text matches an entry, so cmbValue_TextChanged commits that entry's table
				// key, 2.
				Find<ComboBox>(Field(bars, "Type"), "cmbValue").Text = "number of items (2)";
				// Looked up again after the edit, because TypePar's caption and editor kind follow
				// Type; a new kind makes Init dispose the old editor, so numValue is gone.
				FieldControl typePar = Field(bars, "TypePar");
				Assert.Equal(2, m.Mod.Get(1, m.Mod.Bars).GetValue("Type"));
				Assert.Equal("Item", Find<Label>(typePar, "lblCaption").Text);
				Assert.Equal("Knife (0)", Find<ComboBox>(typePar, "cmbValue").Text);
				Assert.Empty(typePar.Controls.Find("numValue", true));
			}
		}

		[Fact]
		public void FocusingAnEditorShowsTheFieldsComment()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm bars = Select("Bar", 0);
				// OnEnter reaches editor_Enter, which passes the field's comment through
				// CommChanged.
				Raise(Find<ComboBox>(Field(bars, "Type"), "cmbValue"), "OnEnter", EventArgs.Empty);
				Assert.Equal("//bar type, 2 counts an item", Find<Label>(bars, "lblComment").Text);
			}
		}

		[Fact]
		public void NestedListEditsReachTheOwnerAndTheCombinationPartner()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 0);
				ListForm combinations = OpenList(items, "Combinations");
				Find<Button>(combinations, "btnCreate").PerformClick();
				Find<ComboBox>(Field(combinations, "Combines with"), "cmbValue").Text = "Stone (1)";
				// Closing the list window runs frmList_Closed, which refills the button text and
				// raises Changed, so the owner's description is rebuilt.
				combinations.Close();

				Assert.Equal(2, Info(items).Count(l => l.StartsWith("  Irreversible combines with [Item|1|Stone (1)]")));
				Item stone = (Item)m.Mod.Get(1, m.Mod.Items);
				Assert.Equal(2, stone.DerivedCombinations.Count);
				Assert.Contains("----------External combinations----------", stone.Description);
			}
		}

		[Fact]
		public void PickStoresTheKeyInTheFieldsOwnType()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm conditions = OpenList(Select("Script", 0), "Conditions");
				List(conditions).SelectedIndex = 0;
				// "Stamina (1)" selects key 1; Par0 is a Float field, so 1f is stored.
				Find<ComboBox>(Field(conditions, "Par0"), "cmbValue").Text = "Stamina (1)";

				Condition c = (Condition)List(conditions).SelectedItem;
				Assert.Equal(1f, c.GetValue("Par0"));
				Assert.Contains("creature's [Bar|1|Stamina (1)] bar >= 5", Info(conditions));
			}
		}

		[Fact]
		public void PickTakesANumberTheTableLacksWithinItsBounds()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 0);
				ComboBox particle = Find<ComboBox>(Field(items, "Particle"), "cmbValue");
				// "-1" names no entry, so it is parsed as a number and kept within From and To.
				particle.Text = "-1";
				Assert.Equal(-1, m.Mod.Get(0, m.Mod.Items).GetValue("Particle"));
				Assert.Contains("Particle: none", Info(items));
				// CommitNumber raises -5 to the lower bound, -1; Commit then finds the value
				// unchanged and raises nothing.
				particle.Text = "-5";
				Assert.Equal(-1, m.Mod.Get(0, m.Mod.Items).GetValue("Particle"));
			}
		}

		[Fact]
		public void EditsStayWithinBoundsThatFollowOtherFields()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm plots = Select("PlotObject", 0);
				NumericUpDown min = Find<NumericUpDown>(Field(plots, "Par1"), "numValue");
				// Par1's upper bound follows another field and is 50 here; 70 is cut to 50, and
				// the handler writes the stored value back into the box.
				Type(min, "70");
				Assert.Equal(50f, m.Mod.Get(0, m.Mod.PlotObjects).GetValue("Par1"));
				Assert.Equal(50m, min.Value);

				// Par2's lower bound now follows Par1, so 20 is raised to 50.
				Type(Find<NumericUpDown>(Field(plots, "Par2"), "numValue"), "20");
				Assert.Equal(50f, m.Mod.Get(0, m.Mod.PlotObjects).GetValue("Par2"));
			}
		}

		[Fact]
		public void LoadedValueOutsideBoundsStillShows()
		{
			using (ModFolder m = new ModFolder())
			{
				// Writes 1.5 into the Dialog's R value, above its upper bound of 1.
				m.Patch("Sample", "Dialogs.dat", "  -1;\n  0.000000;", "  -1;\n  1.500000;");
				m.Load("Sample");
				NumericUpDown r = Find<NumericUpDown>(Field(Select("Dialog", 0), "R"), "numValue");
				// FillEditor widens Maximum to 1.5 before setting Value, so the loaded value
				// shows.
				Assert.Equal(1.5m, r.Value);
				Type(r, "1.2");
				// 1.2 fits the widened box, but CommitNumber takes Math.Min(1.2, 1) and stores 1f.
				Assert.Equal(1f, m.Mod.Get(0, m.Mod.Dialogs).GetValue("R"));
			}
		}

		[Fact]
		public void ConditionDescriptionsFollowTheEditedYesNo()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm conditions = OpenList(Select("Script", 0), "Conditions");
				List(conditions).SelectedIndex = 0;
				// Each row holds a condition Type code and the descriptions expected for yes and
				// for no.
				foreach (string[] c in new[] {
					new[] { "23", "creature is player", "creature is not player" },
					new[] { "28", "it is raining", "it is not raining" },
					new[] { "33", "creature is being carried", "creature is not being carried" },
					new[] { "34", "creature carries other creature", "creature doesn't carry other creature" } })
				{
					// A bare number that names no entry is taken as the Type code itself.
					Find<ComboBox>(Field(conditions, "Type"), "cmbValue").Text = c[0];
					Find<ComboBox>(Field(conditions, "Par0"), "cmbValue").Text = "yes (0)";
					Assert.Equal(c[1], Info(conditions)[0]);
					Find<ComboBox>(Field(conditions, "Par0"), "cmbValue").Text = "no (1)";
					Assert.Equal(c[2], Info(conditions)[0]);
				}
			}
		}

		[Fact]
		public void EffectDescriptionsReadTheFieldsTheEditorShows()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm effects = OpenList(Select("Script", 0), "Effects");
				List(effects).SelectedIndex = 0;
				Action<string, string> pick = (field, text) => Find<ComboBox>(Field(effects, field), "cmbValue").Text = text;

				// Type 17 relabels Par1 as a bar pick and leaves Par2 a number box.
				pick("Type", "17");
				pick("Par1", "Stamina (1)");
				Find<NumericUpDown>(Field(effects, "Par2"), "numValue").Value = 5;
				Assert.Equal("set creature's [Bar|1|Stamina (1)] bar to 5", Info(effects)[0]);

				// Types 35 and 39 keep Par1 at 0 but link it to a Script or a Bar.
				pick("Type", "35");
				pick("Par1", "0");
				pick("Par2", "yes (1)");
				Assert.StartsWith("disable [Script|0|", Info(effects)[0]);
				pick("Type", "39");
				Assert.StartsWith("hide [Bar|0|", Info(effects)[0]);

				pick("Type", "8");
				pick("Par1", "creatures (1)");
				Assert.StartsWith("colorise creatures with", Info(effects)[0]);

				pick("Type", "56");
				// The entry picks key -1.
				pick("Par1", "default (-1)");
				Assert.Equal("set control type to default", Info(effects)[0]);
			}
		}
	}
}
