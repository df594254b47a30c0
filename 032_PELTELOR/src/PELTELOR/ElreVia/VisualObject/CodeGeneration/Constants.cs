namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its caller, the visualisation block's compile attributes (CodeGenerationVisu): the
	// key the generated blocks give the attribute of explicit init/exit handling from compiler 3.5.6 on.
	internal static class Constants
	{
		/// <summary>The value of the explicit init/exit handling attribute on the generated visualisation blocks (compiler version dependent: set from 3.5.6 on).</summary>
		internal const string VisuGeneratedExplicitInitExitKeyCmpVerDependent = "visu_generated";
	}
}
