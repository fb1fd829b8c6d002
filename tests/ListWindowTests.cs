/*
 * Exercises a list window: quick search, description links drawn by InfoControl, long descriptions
 * split over several labels, the create and delete buttons and the reference search.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Notrium_Modder;
using Xunit;
using static ModViewer.Tests.ModFolder;

namespace ModViewer.Tests
{
	public class ListWindowTests
	{
		[Fact]
		public void QuickSearchFiltersCaseInsensitively()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Forms.GetForm("Item");
				TextBox search = Find<TextBox>(items, "txtQuickSearch");
				// Mixed case still matches "Knife".
				search.Text = "kNI";
				Assert.Equal(new[] { "Knife (0)" }, List(items).Items.Cast<object>().Select(o => o.ToString()));
				search.Text = "";
				Assert.Equal(2, List(items).Items.Count);
			}
		}

		[Fact]
		public void DescriptionShowsSignaturesAsLinksThatOpenTheObject()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm bars = Select("Bar", 0);
				// Info returns the raw lines, markers included.
				Assert.Contains("Shows the number of item [Item|0|Knife (0)] in inventory", Info(bars));

				InfoControl info = Find<InfoControl>(bars, "infoDescription");
				LinkLabel label = info.Controls.OfType<LinkLabel>().Single(l => l.Text.Contains("Shows the number"));
				// InfoControl shows the marker as "[text]", dropping the type and ID.
				Assert.Contains("Shows the number of item [Knife (0)] in inventory", label.Text);
				LinkLabel.Link link = label.Links.Cast<LinkLabel.Link>().Single();
				// The link starts after "[" and spans parts[2] only.
				Assert.Equal("Knife (0)", label.Text.Substring(link.Start, link.Length));

				// Invokes lbl_LinkClicked, which calls ShowObject(0) on the Item window.
				Raise(label, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link));
				ListForm items = Forms.GetForm("Item");
				Assert.True(items.Visible);
				Assert.Equal("Knife (0)", List(items).SelectedItem.ToString());
			}
		}

		[Fact]
		public void LongDescriptionsKeepEveryLinkAndPlainMarkersStayText()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 0);
				InfoControl info = Find<InfoControl>(items, "infoDescription");
				string[] lines = Info(items);
				// Counts markers with a word type and a numeric ID; each is expected to become one
				// link somewhere across the labels.
				int signatures = lines.Sum(l => Regex.Matches(l, @"\[\w+\|\d+\|").Count);
				LinkLabel[] labels = info.Controls.OfType<LinkLabel>().ToArray();
				Assert.Equal(signatures, labels.Sum(l => l.Links.Count));
				// The labels share out the lines whole, in order, up to MaxRanges per label.
				Assert.Equal(lines.Length, labels.Sum(l => l.Text.Split('\n').Length));
				// A bracket without two "|" separators stays plain text.
				Assert.Contains(labels, l => l.Text.Contains("Show on radar: [don't show (0)]"));
			}
		}

		[Fact]
		public void CreateAddsTheFirstFreeIdSelected()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 0);
				Find<Button>(items, "btnCreate").PerformClick();
				// IDs 0 and 1 are taken, so the new object gets 2.
				VeryBaseObject created = m.Mod.Get(2, m.Mod.Items);
				Assert.Equal("some new Item", created.GetValue("Name"));
				Assert.Same(created, List(items).SelectedItem);
			}
		}

		[Fact]
		public void DeleteRemovesTheSelectedObject()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 1);
				Find<Button>(items, "btnDelete").PerformClick();
				Assert.False(m.Mod.Items.Contains(1));
				Assert.Equal(new[] { "Knife (0)" }, List(items).Items.Cast<object>().Select(o => o.ToString()));
			}
		}

		[Fact]
		public void ReferenceSearchListsEveryPlaceThatNamesTheObject()
		{
			using (ModFolder m = new ModFolder())
			{
				m.Load("Sample");
				ListForm items = Select("Item", 0);
				Find<Button>(items, "btnSearch").PerformClick();
				string[] lines = Info(items);
				// Each result reads "Type [marker]>path to the field".
				Assert.Contains("Bar [Bar|0|Health (0)]>Item", lines);
				Assert.Contains("Item [Item|0|Knife (0)]>Effects[0]>Effects[0]>Item", lines);
				Assert.Contains("Map [Map|0|Clearing (0)]>Objects[0]>", lines);
				Assert.Contains("Race [Race|0|Human (0)]>Specialties[0]>Item", lines);
			}
		}
	}
}
