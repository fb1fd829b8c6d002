/*
 * Shows one collection of mod objects in a window, filters it through a quick-search box and edits
 * the selected object through a stack of FieldControls. Init must run first: it stores the
 * collection, the object type and the mod, then fills the list. The collection is either a
 * SortedList mapping each ID to an ArrayList of the objects that share it, or a plain ArrayList.
 * Only a SortedList gets the search button, ID re-keying, and hiding instead of closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Notrium_Modder
{
	/// <summary>
	/// Summary description for ListForm.
	/// </summary>
	public class ListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox List;
		private Mod mod;
		#region Designer generated code
		private System.Windows.Forms.TextBox txtQuickSearch;
		private System.Windows.Forms.Panel pnlProperties;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Label lblComment;
		private InfoControl infoDescription;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		public ListForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Holds either a SortedList of ID to ArrayList, or an ArrayList, and most handlers branch
		/// on which one it is.
		/// </summary>
		private object Lst;
		/// <summary>
		/// The type created by btnCreate, which needs a constructor that takes a Mod.
		/// </summary>
		private System.Type type;
		/// <summary>
		/// Built on the first selection and reused by position afterwards, so every object in one
		/// list is expected to return the same field sequence.
		/// </summary>
		ArrayList Ctrls=new ArrayList();
		public void Init(object Lst, System.Type type, Mod mod, string Caption)
		{
			this.Lst=Lst;
			this.type=type;
			this.mod=mod;
			Text=Caption;
			txtQuickSearch.Text="";

			btnSearch.Visible=Lst is SortedList;

			RefillList(false);
		}

		/// <summary>
		/// SuspendFillEditor stops the selection handler from reloading the editor. LoadingNow
		/// stops ctrl_Changed from writing values back while the controls are filled.
		/// </summary>
		protected bool SuspendFillEditor=false;
		protected bool LoadingNow=false;
		private void RefillList(bool JumpToFirst)
		{
			int index=List.SelectedIndex;
			List.Items.Clear();

			// Matching is a case-insensitive substring test, and an empty search keeps every
			// object.
			string quick=txtQuickSearch.Text.ToLower();

			if (Lst is SortedList)
			{
				foreach (object id in (Lst as SortedList).Keys)
					foreach (VeryBaseObject obj in (ArrayList )((Lst as SortedList)[id]))
						if (obj.ToString().ToLower().IndexOf(quick)>=0)
							List.Items.Add(obj);
			}
			else
				foreach (VeryBaseObject obj in (Lst as ArrayList))
					if (obj.ToString().ToLower().IndexOf(quick)>=0)
						List.Items.Add(obj);

			// Setting an index past the end of the filtered list throws. This happens when index 4
			// is kept but only 2 items match, or when jumping to 0 on an empty list; in those
			// cases the editor is cleared instead.
			try
			{
				if (JumpToFirst) index=0;
				List.SelectedIndex=index;
			}
			catch 
			{
				pnlProperties.Controls.Clear();
				Ctrls.Clear();
				infoDescription.Lines=new string[0];
			}
		}

		public void ShowObject(int id)
		{
			Hide();
			Show();
			SetTopLevel(true);

			// If a filter was set, clearing it refills the whole list through
			// txtQuickSearch_TextChanged, so the target object is listed before it is selected.
			txtQuickSearch.Text="";

			if (Lst is SortedList && (Lst as SortedList).ContainsKey(id))
			{
				object itm=((ArrayList)(Lst as SortedList)[id])[0];
				List.SelectedItem=itm;
			}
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
			this.List = new System.Windows.Forms.ListBox();
			this.txtQuickSearch = new System.Windows.Forms.TextBox();
			this.pnlProperties = new System.Windows.Forms.Panel();
			this.btnCreate = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.lblComment = new System.Windows.Forms.Label();
			this.infoDescription = new Notrium_Modder.InfoControl();
			this.SuspendLayout();
			// 
			// List
			// 
			this.List.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.List.Location = new System.Drawing.Point(8, 32);
			this.List.Name = "List";
			this.List.Size = new System.Drawing.Size(408, 212);
			this.List.TabIndex = 0;
			this.List.SelectedIndexChanged += new System.EventHandler(this.List_SelectedIndexChanged);
			// 
			// txtQuickSearch
			// 
			this.txtQuickSearch.Location = new System.Drawing.Point(8, 8);
			this.txtQuickSearch.Name = "txtQuickSearch";
			this.txtQuickSearch.Size = new System.Drawing.Size(128, 20);
			this.txtQuickSearch.TabIndex = 3;
			this.txtQuickSearch.Text = "";
			this.txtQuickSearch.TextChanged += new System.EventHandler(this.txtQuickSearch_TextChanged);
			// 
			// pnlProperties
			// 
			this.pnlProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlProperties.AutoScroll = true;
			this.pnlProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlProperties.Location = new System.Drawing.Point(416, 32);
			this.pnlProperties.Name = "pnlProperties";
			this.pnlProperties.Size = new System.Drawing.Size(360, 720);
			this.pnlProperties.TabIndex = 4;
			// 
			// btnCreate
			// 
			this.btnCreate.Location = new System.Drawing.Point(144, 8);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(24, 23);
			this.btnCreate.TabIndex = 5;
			this.btnCreate.Text = "+";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(176, 8);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(24, 23);
			this.btnDelete.TabIndex = 6;
			this.btnDelete.Text = "-";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(208, 8);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(24, 23);
			this.btnSearch.TabIndex = 7;
			this.btnSearch.Text = "?";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// lblComment
			// 
			this.lblComment.Location = new System.Drawing.Point(272, 0);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(504, 32);
			this.lblComment.TabIndex = 8;
			// 
			// infoDescription
			// 
			this.infoDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.infoDescription.Location = new System.Drawing.Point(8, 248);
			this.infoDescription.Name = "infoDescription";
			this.infoDescription.Size = new System.Drawing.Size(408, 504);
			this.infoDescription.TabIndex = 9;
			// 
			// ListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 758);
			this.Controls.Add(this.infoDescription);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnCreate);
			this.Controls.Add(this.pnlProperties);
			this.Controls.Add(this.txtQuickSearch);
			this.Controls.Add(this.List);
			this.Name = "ListForm";
			this.Text = "Bars";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ListForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void List_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!SuspendFillEditor)
			{
				if (List.SelectedIndex==-1)
				{
					pnlProperties.Controls.Clear();
					Ctrls.Clear();
					infoDescription.Lines=new string[0];
				}
				else 
				{
					LoadingNow=true;
					infoDescription.Lines=(List.SelectedItem as VeryBaseObject).Description;
					// Controls are created only once, and each one is placed under the previous
					// one by using its Bottom as the next Top.
					if (Ctrls.Count==0)
					{
						int i=0;
						foreach (FieldDescriptor d in (List.SelectedItem as VeryBaseObject).GetFields(false))
						{
							FieldControl ctrl=new FieldControl();
							ctrl.Init(d,(List.SelectedItem as VeryBaseObject).GetValue(d.Name),mod,(List.SelectedItem as VeryBaseObject).GetComment(d.Name));
							pnlProperties.Controls.Add(ctrl);
							ctrl.Changed+=new ChangedEventHandler(ctrl_Changed);
							ctrl.Top=i;
							ctrl.CommChanged+=new CommentEventHandler(ctrl_CommChanged);
							i=ctrl.Bottom;
							Ctrls.Add(ctrl);
						}
					}
					else
					{
						int i=0;
						foreach (FieldDescriptor d in (List.SelectedItem as VeryBaseObject).GetFields(false))
						{
							FieldControl ctrl=(FieldControl)Ctrls[i++];
							ctrl.Init(d,(List.SelectedItem as VeryBaseObject).GetValue(d.Name),mod,(List.SelectedItem as VeryBaseObject).GetComment(d.Name));
						}
					}
					LoadingNow=false;
				}
			}
		}

		private void ListForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A SortedList window is only hidden, so ShowObject can bring it back; an ArrayList
			// window closes normally.
			if (Lst is SortedList)
			{
				Hide();
				e.Cancel=true;
			}
		}

		private void txtQuickSearch_TextChanged(object sender, System.EventArgs e)
		{
			RefillList(true);
		}

		private void ctrl_Changed(object sender, System.EventArgs e)
		{
			if (!LoadingNow)
			{
				FieldControl ctrl=(FieldControl)sender;
				VeryBaseObject item=(VeryBaseObject)List.SelectedItem;

				int oldid=0;
				if (ctrl.Desc.Name=="ID") oldid=(int)item.GetValue("ID");

				item.SetValue(ctrl.Desc.Name,ctrl.Value);
				
				// When the ID changes, the object leaves the old ID's list, which is dropped once
				// it is empty. It then joins the new ID's list, which is added to the SortedList
				// if it was just created (Count 1 after the add). Moving the only object at 3 to
				// an unused 7 removes key 3 and adds key 7.
				if (ctrl.Desc.Name=="ID")
				{
					int newid=(int)item.GetValue("ID");
					if (oldid!=newid)
					{
						ArrayList oldEntries=(ArrayList)(Lst as SortedList)[oldid];
						oldEntries.Remove(item);
						if (oldEntries.Count==0) (Lst as SortedList).Remove(oldid);

						ArrayList newEntries=(Lst as SortedList).Contains(newid) ? (ArrayList)(Lst as SortedList)[newid] : new ArrayList();
						newEntries.Add(item);
						if (newEntries.Count==1) (Lst as SortedList).Add(newid,newEntries);
					}
				}
				else
					infoDescription.Lines=item.Description;

				// Fields marked Variated are reloaded after every edit. The position f matches the
				// order in which the controls were added to the panel.
				int f=0;
				foreach (FieldDescriptor d in item.GetFields(false))
				{
					if (d.Variated)
					{
						FieldControl ctrl2=(FieldControl)pnlProperties.Controls[f];
						ctrl2.Init(d,item.GetValue(d.Name),mod,item.GetComment(d.Name));
					}
					f++;
				}

				// Reassigning the same object makes the list box redraw its text, and the flag
				// keeps the selection handler from reloading the editor meanwhile.
				SuspendFillEditor=true;
				List.Items[List.SelectedIndex]=item;
				SuspendFillEditor=false;
			}
		}

		private void btnCreate_Click(object sender, System.EventArgs e)
		{
			VeryBaseObject it=(VeryBaseObject)Activator.CreateInstance(type,new object[] {mod});
			if (Lst is SortedList)
			{
				// Picks the smallest unused nonnegative ID, so with keys 0, 1 and 3 the new object
				// gets 2.
				int id=0;
				while ((Lst as SortedList).Contains(id)) id++;
				it.SetValue("ID",id);
				it.SetValue("Name","some new "+type.Name);
				(Lst as SortedList).Add(id,new ArrayList(new object[] {it}));
			}
			else
				(Lst as ArrayList).Add(it);
			List.Items.Add(it);
			List.SelectedIndex=List.Items.Count-1;
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex!=-1)
			{
				VeryBaseObject it=(VeryBaseObject)List.SelectedItem;
				if (Lst is SortedList)
				{
					// The object is removed from its ID's list, and the key is dropped once no
					// object uses it.
					int id=(int)it.GetValue("ID");
					ArrayList entries=(ArrayList)(Lst as SortedList)[id];
					entries.Remove(it);
					if (entries.Count==0) (Lst as SortedList).Remove(id);
				}
				else
					(Lst as ArrayList).Remove(it);
				List.Items.Remove(it);
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex!=-1)
			{
				VeryBaseObject it=(VeryBaseObject)List.SelectedItem;
				// Shows whatever mod.WhatLinks returns for the selected object.
				infoDescription.Lines=mod.WhatLinks(it);
			}
		}

		private void ctrl_CommChanged(object sender, string e)
		{
			lblComment.Text=e;
		}
	}
}
