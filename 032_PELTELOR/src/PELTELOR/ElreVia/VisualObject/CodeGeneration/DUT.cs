using System.Collections.Generic;
using System.Text;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>A structure type code generation writes (a dialog's parameters): TYPE name : STRUCT ... END_STRUCT END_TYPE.</summary>
	internal class DUT : GeneralPOU
	{
		internal DUT(string stName)
			: base(stName)
		{
		}

		protected override string Header
		{
			// For Name "Params", the header reads "TYPE Params :", and STRUCT follows on the next
			// line.
			get { return "TYPE " + Name + " :"; }
		}

		public override string DeclarationText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> a in AttributeEntries)
					sb.Append(TextualLanguageModelUtils.AttributePragma(a.Key, a.Value)).Append("\r\n");
				sb.Append(Header).Append("\r\nSTRUCT\r\n");
				foreach (VarInfo vi in Variables)
					TextualLanguageModelUtils.AppendVariableDeclaration(sb, vi);
				sb.Append("END_STRUCT\r\nEND_TYPE\r\n");
				return sb.ToString();
			}
		}
	}
}
