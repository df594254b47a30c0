namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Builds the language model statements and expressions of a visualisation's generated code.
	/// </summary>
	internal class LanguageModelHelper
	{
	}
}
