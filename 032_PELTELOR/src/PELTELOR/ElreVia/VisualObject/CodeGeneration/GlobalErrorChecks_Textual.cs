namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The global checks of a visualisation whose textual model is asked for: written from its caller,
	/// the visual object's textual model, which generates the inputs only while they pass and hands
	/// them to the textual visualisation generator. The checks are those of the structured model; their
	/// errors go into the visualisation's block the same way.
	/// </summary>
	internal class GlobalErrorChecks_Textual : GlobalErrorChecks
	{
		internal GlobalErrorChecks_Textual(CodeGenContext context)
			: base(context)
		{
		}
	}
}
