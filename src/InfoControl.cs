using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Notrium_Modder
{
	/// <summary>
	/// Shows description lines, scrolling when they are long. Each "[Type|ID|text]" marker whose
	/// Type has a registered list window shows as a link reading its text, the way
	/// VeryBaseObject.ToString replaces it; clicking the link shows that object in its window.
	/// </summary>
	public class InfoControl : System.Windows.Forms.UserControl
	{
		private string[] lines=new string[0];
		private static Regex rx=new Regex("\\[(?<word>[^\\]]+)\\]",RegexOptions.Compiled);
		/// <summary>
		/// Mono's LinkLabel measures each text line and each link as one range, and GDI+ measures
		/// at most 32 ranges at once, so the text is shared out over several labels.
		/// </summary>
		private const int MaxRanges=30;

		public InfoControl()
		{
			AutoScroll=true;
			BorderStyle=System.Windows.Forms.BorderStyle.Fixed3D;
			BackColor=SystemColors.Window;
		}

		public string[] Lines
		{
			get
			{
				return lines;
			}
			set
			{
				lines=value;
				SuspendLayout();
				AutoScrollPosition=new Point(0,0);
				while (Controls.Count>0) Controls[0].Dispose();
				StringBuilder text=new StringBuilder();
				// Each link is {start, length, {Type, ID}}, added once the label's text is set.
				ArrayList links=new ArrayList();
				int ranges=0;
				int top=2;
				foreach (string l in value)
				{
					string line=l==null ? "" : l;
					StringBuilder lineText=new StringBuilder();
					ArrayList lineLinks=new ArrayList();
					int last=0;
					foreach (Match m in rx.Matches(line))
					{
						string[] parts=m.Groups["word"].Value.Split('|');
						int id;
						if (parts.Length<3 || !Forms.Check(parts[0]) || !int.TryParse(parts[1],out id)) continue;
						lineText.Append(line,last,m.Index-last);
						lineText.Append("[");
						lineLinks.Add(new object[] {lineText.Length,parts[2].Length,new object[] {parts[0],id}});
						lineText.Append(parts[2]);
						lineText.Append("]");
						last=m.Index+m.Length;
					}
					lineText.Append(line.Substring(last));
					int lineRanges=line.Split('\n').Length+2*lineLinks.Count;
					if (ranges>0 && ranges+lineRanges>MaxRanges)
					{
						top=AddLabel(text,links,top);
						text=new StringBuilder();
						links=new ArrayList();
						ranges=0;
					}
					if (ranges>0) text.Append(Environment.NewLine);
					foreach (object[] link in lineLinks)
						links.Add(new object[] {text.Length+(int)link[0],link[1],link[2]});
					text.Append(lineText.ToString());
					ranges+=lineRanges;
				}
				if (ranges>0) AddLabel(text,links,top);
				ResumeLayout();
			}
		}

		private int AddLabel(StringBuilder text, ArrayList links, int top)
		{
			LinkLabel lbl=new LinkLabel();
			lbl.AutoSize=true;
			lbl.UseMnemonic=false;
			lbl.Location=new Point(2,top);
			lbl.Text=text.ToString();
			lbl.Links.Clear();
			foreach (object[] link in links)
				lbl.Links.Add((int)link[0],(int)link[1],link[2]);
			lbl.LinkClicked+=new LinkLabelLinkClickedEventHandler(lbl_LinkClicked);
			Controls.Add(lbl);
			return lbl.Bottom;
		}

		private void lbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			object[] target=(object[])e.Link.LinkData;
			Forms.GetForm((string)target[0]).ShowObject((int)target[1]);
		}
	}
}
