/*
 * Holds one script as a list of Condition objects and a list of Effect objects, and renders them
 * as an if/then listing.
 */
using System.Collections;

namespace Notrium_Modder
{
	public class SimpleScript : VeryBaseObject
	{
		public SimpleScript(Mod mod) : base(mod){}
		public SimpleScript(System.IO.StreamReader file, Mod mod, string EndSign, string ErrorPath, out string[] Errors, out bool Success)
			: base(file, mod, EndSign, ErrorPath, out Errors, out Success){}

		public override System.Collections.ArrayList GetFields(bool Loading)
		{
			ArrayList arr = base.GetFields (Loading);
			// The marker strings and element type passed here frame and type each list; conditions
			// and effects are kept separately.
			arr.Add(new FieldDescriptor("Conditions", FieldType.List, "begin_conditions", "end_conditions", typeof(Condition)));
			arr.Add(new FieldDescriptor("Effects", FieldType.List, "begin_effects", "end_effects", typeof(Effect)));
			return arr;
		}

		/// <summary>
		/// Lists "if", each condition's first description line indented by two spaces, "then" only
		/// when both lists are non-empty, and then the effects. With no conditions the effects
		/// appear without "if"; with neither list the result is the single line "empty".
		/// </summary>
		public override string[] Description
		{
			get
			{
				ArrayList res = new ArrayList();
				if (((ArrayList)GetValue("Conditions")).Count > 0)
				{
					res.Add("if");
					foreach (Condition cond in (ArrayList)GetValue("Conditions"))
						res.Add("  " + cond.Description[0]);
					if (((ArrayList)GetValue("Effects")).Count > 0)
						res.Add("then");
				}
				foreach (Effect eff in (ArrayList)GetValue("Effects"))
					res.Add("  " + eff.Description[0]);
				if (res.Count == 0)
					return new string[]{"empty"};
				else
					return (string[])res.ToArray(typeof(string));
			}
		}
	}
}
