using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The statements of the structured language model that the textual code writes as text
	/// (TextualLanguageModelUtils). Written from its callers (VarAssignGeneratorVisitor).
	/// </summary>
	internal static class StructuralLanguageModelUtils
	{
		/// <summary>
		/// The compile error a referenced visualisation gives when it was made with another visualisation profile than
		/// the active one; an empty statement when its profile is not known or is the active one.
		/// </summary>
		internal static IStatement GetProfileCompatibilityError(string stPouName, long lProfileCompatibilityId, LanguageModelHelper lmHelp)
		{
			string stError = TextualLanguageModelUtils.GetProfileCompatibilityError(stPouName, lProfileCompatibilityId);
			if (string.IsNullOrEmpty(stError))
				return lmHelp.Builder.CreateEmptyStatement(null);
			return lmHelp.Builder.CreatePragmaStatement(null, stError);
		}
	}
}
