/*
 * Describes a dialog line's editable fields (text, duration, following dialog and text colour) and
 * renders the three colour channels as one summary line.
 */
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Notrium_Modder
{
	public class Dialog : BaseObject
	{
		public Dialog(Mod mod)
			: base(mod)
		{
		}

		public Dialog(StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			: base(file, mod, EndSign, ErrorPath, out Errors, out Success)
		{
		}

		public override ArrayList GetFields(bool Loading)
		{
			ArrayList res = base.GetFields(Loading);

			res.Add(new FieldDescriptor("Text", FieldType.Str));
			res.Add(new FieldDescriptor("Duration", FieldType.Int, 0));
			// Next is tied to mod.Dialogs, so its value is an index into the dialog table.
			res.Add(new FieldDescriptor("Next", FieldType.Int, -1, null, mod.Dialogs));
			res.Add(new FieldDescriptor("R", FieldType.Float, 0.0f, 1f));
			res.Add(new FieldDescriptor("G", FieldType.Float, 0.0f, 1f));
			res.Add(new FieldDescriptor("B", FieldType.Float, 0.0f, 1f));

			return res;
		}

		public override string[] GetFieldDescription(FieldDescriptor Desc)
		{
			ArrayList res = new ArrayList();

			switch (Desc.Name)
			{
				// G and B add nothing themselves; the R case prints all three, so R 1, G 0.5 and B
				// 0 give "Text color: RGB(1; 0.5; 0)".
				case "G":
				case "B":
					break;

				case "R":
					res.Add("Text color: RGB(" + GetValue("R") + "; " + GetValue("G") + "; " + GetValue("B") + ")");
					break;

				default:
					res.AddRange(base.GetFieldDescription(Desc));
					break;
			}

			return (string[])res.ToArray(typeof(string));
		}
	}
}
