using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Notrium_Modder
{
	/// <summary>
	/// Edits one field of the selected object: its caption and an editor for the field's type.
	/// Init may be called again with another descriptor; the editor is rebuilt when the kind of
	/// field changes, and Init never raises Changed.
	/// </summary>
	public class FieldControl : System.Windows.Forms.UserControl
	{
		public event ChangedEventHandler Changed;
		public event CommentEventHandler CommChanged;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Control editor=null;
		private string kind=null;
		private FieldDescriptor desc;
		private object val;
		private Mod mod;
		private string comment;
		// Set while Init fills the editor, so its change events are not taken as edits.
		private bool loading=false;
		// Set while Changed runs; ListForm may then re-init this control, which must leave the
		// editor being typed in as it is.
		private bool raising=false;

		public FieldControl()
		{
			lblCaption=new System.Windows.Forms.Label();
			lblCaption.Location=new System.Drawing.Point(0,3);
			lblCaption.Size=new System.Drawing.Size(120,18);
			lblCaption.Name="lblCaption";
			Controls.Add(lblCaption);
			Size=new System.Drawing.Size(336,24);
		}

		public FieldDescriptor Desc {get{return desc;}}
		/// <summary>
		/// The value in the field's own type: string, int (Int and Bool), float, or the field's
		/// ArrayList or map object itself.
		/// </summary>
		public object Value {get{return val;}}

		public void Init(FieldDescriptor d, object value, Mod mod, string comment)
		{
			loading=true;
			desc=d;
			val=value;
			this.mod=mod;
			this.comment=comment;
			lblCaption.Text=d.Caption;

			string k=KindOf(d);
			bool rebuild=k!=kind;
			if (rebuild)
			{
				if (editor!=null)
				{
					Controls.Remove(editor);
					editor.Dispose();
				}
				editor=CreateEditor(k);
				kind=k;
				if (editor!=null)
				{
					editor.Location=new System.Drawing.Point(124,0);
					editor.Width=208;
					editor.Enter+=new EventHandler(editor_Enter);
					Controls.Add(editor);
					Height=editor.Bottom+2;
				}
			}
			if (rebuild || !raising) FillEditor();
			loading=false;
		}

		private static string KindOf(FieldDescriptor d)
		{
			switch (d.Type)
			{
				case FieldType.Int:
				case FieldType.Float:
					return d.Addition is SortedList ? "Pick" : "Number";
				case FieldType.List:
				case FieldType.CountedList:
					return "List";
				default:
					return d.Type.ToString();
			}
		}

		private Control CreateEditor(string k)
		{
			switch (k)
			{
				case "Str":
				case "MultiStr":
					TextBox txt=new TextBox();
					txt.Name="txtValue";
					if (k=="MultiStr")
					{
						txt.Multiline=true;
						txt.AcceptsReturn=true;
						txt.ScrollBars=ScrollBars.Vertical;
						txt.Height=60;
					}
					txt.TextChanged+=new EventHandler(txtValue_TextChanged);
					return txt;
				case "Bool":
					CheckBox chk=new CheckBox();
					chk.Name="chkValue";
					chk.CheckedChanged+=new EventHandler(chkValue_CheckedChanged);
					return chk;
				case "Number":
					NumericUpDown num=new NumericUpDown();
					num.Name="numValue";
					num.ValueChanged+=new EventHandler(numValue_ValueChanged);
					return num;
				case "Pick":
					ComboBox cmb=new ComboBox();
					cmb.Name="cmbValue";
					cmb.DropDownStyle=ComboBoxStyle.DropDown;
					cmb.TextChanged+=new EventHandler(cmbValue_TextChanged);
					return cmb;
				case "List":
					Button btn=new Button();
					btn.Name="btnList";
					btn.Click+=new EventHandler(btnList_Click);
					return btn;
			}
			// A map has no editor: VeryBaseObject.Map is not reachable from here.
			return null;
		}

		private void FillEditor()
		{
			switch (kind)
			{
				case "Str":
				case "MultiStr":
					if (editor.Text!=(string)val) editor.Text=(string)val;
					break;
				case "Bool":
					((CheckBox)editor).Checked=(int)val!=0;
					break;
				case "Number":
					NumericUpDown num=(NumericUpDown)editor;
					decimal v=Convert.ToDecimal(val);
					num.DecimalPlaces=desc.Type==FieldType.Float ? 6 : 0;
					// The range also takes in the current value, so a loaded value outside the
					// field's bounds still shows.
					num.Minimum=decimal.MinValue;
					num.Maximum=decimal.MaxValue;
					num.Value=v;
					num.Minimum=desc.From==null ? decimal.MinValue : Math.Min(v,Convert.ToDecimal(desc.From));
					num.Maximum=desc.To==null ? decimal.MaxValue : Math.Max(v,Convert.ToDecimal(desc.To));
					break;
				case "Pick":
					// The items follow the table's key order; a value the table lacks shows as the
					// number itself.
					ComboBox cmb=(ComboBox)editor;
					SortedList table=(SortedList)desc.Addition;
					string[] texts=new string[table.Count];
					for (int i=0;i<table.Count;i++)
						texts[i]=((ArrayList)table.GetByIndex(i))[0].ToString();
					cmb.Items.Clear();
					cmb.Items.AddRange(texts);
					decimal d=Convert.ToDecimal(val);
					int index=d==decimal.Truncate(d) ? table.IndexOfKey((int)d) : -1;
					cmb.SelectedIndex=index;
					if (index<0) cmb.Text=Convert.ToString(val,CultureInfo.InvariantCulture);
					break;
				case "List":
					editor.Text="Edit ("+((ArrayList)val).Count+")";
					break;
			}
		}

		/// <summary>
		/// Stores a number edited by the user, kept within From and To, in the field's type, and
		/// raises Changed when the value is new.
		/// </summary>
		private void CommitNumber(decimal v)
		{
			if (desc.From!=null) v=Math.Max(v,Convert.ToDecimal(desc.From));
			if (desc.To!=null) v=Math.Min(v,Convert.ToDecimal(desc.To));
			Commit(desc.Type==FieldType.Float ? (object)(float)v : (object)Convert.ToInt32(v));
		}

		private void Commit(object v)
		{
			if (v.Equals(val)) return;
			val=v;
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed!=null)
			{
				raising=true;
				try
				{
					Changed(this,EventArgs.Empty);
				}
				finally
				{
					raising=false;
				}
			}
		}

		private void editor_Enter(object sender, EventArgs e)
		{
			if (CommChanged!=null) CommChanged(this,comment);
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			if (!loading) Commit(editor.Text);
		}

		private void chkValue_CheckedChanged(object sender, EventArgs e)
		{
			if (!loading) Commit(((CheckBox)editor).Checked ? 1 : 0);
		}

		private void numValue_ValueChanged(object sender, EventArgs e)
		{
			if (loading) return;
			NumericUpDown num=(NumericUpDown)editor;
			CommitNumber(num.Value);
			decimal stored=Convert.ToDecimal(val);
			if (num.Value!=stored)
			{
				loading=true;
				num.Value=stored;
				loading=false;
			}
		}

		/// <summary>
		/// Text naming an entry picks its key; any other text that is a number is taken as the
		/// value itself, such as -1 for none.
		/// </summary>
		private void cmbValue_TextChanged(object sender, EventArgs e)
		{
			if (loading) return;
			int index=((ComboBox)editor).Items.IndexOf(editor.Text);
			decimal v;
			if (index>=0)
				CommitNumber(Convert.ToDecimal(((SortedList)desc.Addition).GetKey(index)));
			else if (decimal.TryParse(editor.Text,NumberStyles.Float,CultureInfo.InvariantCulture,out v))
				CommitNumber(v);
		}

		/// <summary>
		/// Opens a list window over the field's own list; when it closes, Changed lets the owner
		/// store the list again and refresh its description.
		/// </summary>
		private void btnList_Click(object sender, EventArgs e)
		{
			ListForm frm=new ListForm();
			frm.Init(val,(Type)desc.Addition,mod,desc.Caption);
			frm.Closed+=new EventHandler(frmList_Closed);
			frm.Show();
		}

		private void frmList_Closed(object sender, EventArgs e)
		{
			FillEditor();
			OnChanged();
		}
	}
}
