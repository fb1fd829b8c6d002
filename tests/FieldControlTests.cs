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
				Find<NumericUpDown>(Field(items, "Weight"), "numValue").Value = 2.5m;
				Find<TextBox>(Field(items, "Name"), "txtValue").Text = "Dagger";

				VeryBaseObject knife = m.Mod.Get(0, m.Mod.Items);
				Assert.Equal(2.5f, knife.GetValue("Weight"));
				Assert.Contains("Weight: 2.5", Info(items));
				Assert.Equal("Dagger (0)", List(items).Items[0].ToString());
			}
		}

		[Fact]
		public void NewIdMovesTheObjectToItsNewKey()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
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
				Assert.IsType<NumericUpDown>(Find<Control>(Field(bars, "TypePar"), "numValue"));

				Find<ComboBox>(Field(bars, "Type"), "cmbValue").Text = "number of items (2)";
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
				particle.Text = "-1";
				Assert.Equal(-1, m.Mod.Get(0, m.Mod.Items).GetValue("Particle"));
				Assert.Contains("Particle: none", Info(items));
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
				Type(min, "70");
				Assert.Equal(50f, m.Mod.Get(0, m.Mod.PlotObjects).GetValue("Par1"));
				Assert.Equal(50m, min.Value);

				Type(Find<NumericUpDown>(Field(plots, "Par2"), "numValue"), "20");
				Assert.Equal(50f, m.Mod.Get(0, m.Mod.PlotObjects).GetValue("Par2"));
			}
		}

		[Fact]
		public void LoadedValueOutsideBoundsStillShows()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Patch("Sample", "Dialogs.dat", "  -1;\n  0.000000;", "  -1;\n  1.500000;");
				m.Load("Sample");
				NumericUpDown r = Find<NumericUpDown>(Field(Select("Dialog", 0), "R"), "numValue");
				Assert.Equal(1.5m, r.Value);
				Type(r, "1.2");
				Assert.Equal(1f, m.Mod.Get(0, m.Mod.Dialogs).GetValue("R"));
			}
		}
	}
}
