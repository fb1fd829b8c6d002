/*
 * Holds one shared registry of list windows keyed by type name; callers clear it, add one window
 * per key, then check for or fetch a window by key.
 */
using System.Collections;
using System.Windows.Forms;


namespace Notrium_Modder
{
	/// <summary>
	/// Summary description for Forms.
	/// </summary>
	public class Forms
	{
		protected static SortedList Formz = new SortedList();

		public static ListForm GetForm(string Typ)
		{
			return (ListForm)Formz[Typ];
		}

		public static void Clean()
		{
			Formz.Clear();
		}

		public static void AddForm(string Typ, ListForm Frm)
		{
			// Adding a key that is already present throws, so Clean must run before the windows
			// are registered again.
			Formz.Add(Typ, Frm);
		}

		public static bool Check(string Typ)
		{
			return Formz.ContainsKey(Typ);
		}
	}
}
