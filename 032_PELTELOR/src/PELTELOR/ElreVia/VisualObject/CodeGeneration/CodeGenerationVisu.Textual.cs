namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its caller, the textual model's generator (STCodeGenerator), which writes the
	// visualisation's block as language model XML once it is generated.
	internal partial class CodeGenerationVisu
	{
		/// <summary>The visualisation's block this generator fills.</summary>
		internal FunctionBlock VisuFb
		{
			get { return _visuFb; }
		}
	}
}
