using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The key mapping table: the global variable list (written by the visualization manager) holding one variable per
	/// key the target offers, named by the key's canonical name. Written from its callers (HotkeysCodeGeneration,
	/// VisualManagerObject).
	/// </summary>
	internal static class HotkeysMappingTable
	{
		/// <summary>The name of the key mapping global variable list.</summary>
		internal const string GvlName = "KEYMAP52CCF8F172854";

		/// <summary>The key's variable in the key mapping list: KEYMAP52CCF8F172854.key.</summary>
		internal static IExpression GetQualifiedKeyVariableExpr(string stCanonicalKeyName, LanguageModelHelper lmHelp)
		{
			return lmHelp.Builder.CreateCompoAccessExpression(null, lmHelp.CreateVarExpr(GvlName), lmHelp.CreateVarExpr(stCanonicalKeyName));
		}

		/// <summary>
		/// The declarations of the key mapping list: each key the target offers as a constant named
		/// by its canonical name holding its key code; none where the target offers no keys.
		/// </summary>
		internal static string GetMappingTableDeclaration(IAvailableHotkeysProvider provider)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("VAR_GLOBAL CONSTANT\r\n");
			if (provider != null)
			{
				foreach (string stKey in provider.AvailableKeys)
				{
					System.Windows.Forms.Keys key;
					if (TryGetKey(stKey, out key))
						sb.AppendFormat("\t{0} : DWORD := {1};\r\n", stKey, (int)key);
				}
			}
			sb.Append("END_VAR\r\n");
			return sb.ToString();
		}

		/// <summary>The suffix of a canonical key name that would be an IEC keyword (RETURN_KEY).</summary>
		private const string KeywordSuffix = "_KEY";

		/// <summary>A key's canonical name: its name (a name of System.Windows.Forms.Keys) in capitals, RETURN as RETURN_KEY.</summary>
		internal static string GetCanonicalKeyName(string stKeyName)
		{
			string stName = stKeyName.ToUpperInvariant();
			return stName == "RETURN" ? stName + KeywordSuffix : stName;
		}

		/// <summary>The key of a canonical name, its code being the key's code.</summary>
		internal static bool TryGetKey(string stCanonicalKeyName, out System.Windows.Forms.Keys key)
		{
			string stName = stCanonicalKeyName.EndsWith(KeywordSuffix, System.StringComparison.Ordinal)
				? stCanonicalKeyName.Substring(0, stCanonicalKeyName.Length - KeywordSuffix.Length)
				: stCanonicalKeyName;
			return System.Enum.TryParse(stName, true, out key);
		}
	}
}
