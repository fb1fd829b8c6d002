using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Notrium_Modder;
using Xunit;

// WinForms and the program's static tables are not thread-safe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModViewer.Tests
{
	/// <summary>
	/// A temporary working folder holding data/ with copies of the test mods (Sample: objects in
	/// every table; Blank: the mod that ships with the program), made the working directory as the
	/// program expects; and the main window started in it.
	/// </summary>
	public class ModFolder : IDisposable
	{
		public readonly string Root;
		private readonly string oldDir;
		public MainForm Main;

		public ModFolder()
		{
			Root = Path.Combine(Path.GetTempPath(), "modviewer-" + Guid.NewGuid().ToString("N"));
			Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), Path.Combine(Root, "data"));
			oldDir = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Root;
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		public string ModFile(string mod, string file) { return Path.Combine(Root, "data", mod, file); }

		public void Patch(string mod, string file, string from, string to)
		{
			string text = File.ReadAllText(ModFile(mod, file));
			Assert.Contains(from, text);
			File.WriteAllText(ModFile(mod, file), text.Replace(from, to));
		}

		public MainForm Start()
		{
			Main = new MainForm();
			Main.Show();
			return Main;
		}

		/// <summary>Starts the main window, picks the mod in the combo and clicks Load.</summary>
		public MainForm Load(string mod)
		{
			if (Main == null) Start();
			Find<ComboBox>(Main, "comboMod").SelectedItem = mod;
			Find<Button>(Main, "btnLoadMod").PerformClick();
			return Main;
		}

		public Mod Mod { get { return (Mod)typeof(MainForm).GetField("TheMod", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main); } }

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>Calls a protected method, such as OnDoubleClick, as a click, a focus change or
		/// the end of typing would.</summary>
		public static void Raise(Control c, string method, params object[] args)
		{
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, types, null).Invoke(c, args);
		}

		/// <summary>Types a number into the box and leaves it, which validates the text.</summary>
		public static void Type(NumericUpDown box, string text)
		{
			box.Text = text;
			Raise(box, "ValidateEditText");
		}

		/// <summary>Shows a table's list window and selects the object with this ID.</summary>
		public static ListForm Select(string type, int id)
		{
			ListForm f = Forms.GetForm(type);
			f.ShowObject(id);
			return f;
		}

		public static ListBox List(ListForm f) { return Find<ListBox>(f, "List"); }

		public static string[] Info(ListForm f) { return Find<InfoControl>(f, "infoDescription").Lines; }

		public static FieldControl Field(ListForm f, string name)
		{
			foreach (FieldControl c in Find<Panel>(f, "pnlProperties").Controls)
				if (c.Desc.Name == name) return c;
			throw new ArgumentException(name);
		}

		/// <summary>Clicks a list field's button and returns the list window it opens.</summary>
		public static ListForm OpenList(ListForm owner, string field)
		{
			Find<Button>(Field(owner, field), "btnList").PerformClick();
			return Application.OpenForms.OfType<ListForm>().Single(f => f.Text == field);
		}

		public void Dispose()
		{
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) f.Dispose();
			if (Main != null) Main.Dispose();
			Environment.CurrentDirectory = oldDir;
			Directory.Delete(Root, true);
		}
	}
}
