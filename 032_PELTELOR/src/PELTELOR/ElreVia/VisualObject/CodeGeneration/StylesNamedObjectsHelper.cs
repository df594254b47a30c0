using System.Text;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Names the global constants that stand for the entries of the visualisation's style (its
	/// colors and fonts); the visualisation manager declares them in the GVL "Visu__NamedStyles".
	/// </summary>
	internal static class StylesNamedObjectsHelper
	{
		internal const string NamedStylesGvl = "Visu__NamedStyles";

		private const string NamedObjectPrefix = "g__VisuStyle__Named__";

		/// <summary>
		/// The constant of a style entry; characters an identifier can't hold become '_'. Qualified,
		/// it is prefixed with its GVL.
		/// </summary>
		internal static string GetNamedObjectIdentifier(string stEntryKey, bool bQualified)
		{
			StringBuilder sb = new StringBuilder(NamedObjectPrefix);
			foreach (char c in stEntryKey)
			{
				sb.Append(c < 128 && char.IsLetterOrDigit(c) ? c : '_');
			}
			return bQualified ? NamedStylesGvl + "." + sb : sb.ToString();
		}

		/// <summary>The constant of a style entry as an expression.</summary>
		internal static PELTELOR.ElreVia.Core.LanguageModel.IExpression GetNamedObjectIdentifierExpr(string stEntryKey, bool bQualified, LanguageModelHelper lmHelp)
		{
			return lmHelp.CreateObjectExpression(GetNamedObjectIdentifier(stEntryKey, bQualified));
		}
	}
}
