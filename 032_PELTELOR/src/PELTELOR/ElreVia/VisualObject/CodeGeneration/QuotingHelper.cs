using System.Text;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Reads IEC string literals: STRING literals in single quotes, WSTRING literals in double quotes, with their $
	/// escapes ($$, $', $", $L, $N, $P, $R, $T and $hh). Written from its callers (VarAssignGeneratorVisitor).
	/// </summary>
	internal class QuotingHelper
	{
		private readonly bool _bWString;

		/// <param name="bWString">Whether the literals are WSTRING literals (double quotes).</param>
		internal QuotingHelper(bool bWString)
		{
			_bWString = bWString;
		}

		/// <summary>The text of the literal: without its quotes, the escapes resolved. A text without quotes stays as it is.</summary>
		internal string UnquoteLiteral(string stLiteral)
		{
			if (stLiteral == null)
				return null;
			char quote = _bWString ? '"' : '\'';
			string text = stLiteral.Trim();
			if (text.Length < 2 || text[0] != quote || text[text.Length - 1] != quote)
				return stLiteral;
			text = text.Substring(1, text.Length - 2);

			var sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c != '$' || i + 1 >= text.Length)
				{
					sb.Append(c);
					continue;
				}
				char next = text[++i];
				switch (char.ToUpperInvariant(next))
				{
					case 'L':
					case 'N': sb.Append('\n'); break;
					case 'P': sb.Append('\f'); break;
					case 'R': sb.Append('\r'); break;
					case 'T': sb.Append('\t'); break;
					default:
						if (i + 1 < text.Length && IsHex(next) && IsHex(text[i + 1]))
						{
							sb.Append((char)System.Convert.ToInt32(text.Substring(i, 2), 16));
							i++;
						}
						else
						{
							sb.Append(next);
						}
						break;
				}
			}
			return sb.ToString();
		}

		private static bool IsHex(char c)
		{
			return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
		}
	}
}
