namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Initializes the element ids of a visualisation's element info blob.
	/// </summary>
	internal abstract class VisuBlobElemIdInitialization_Base
	{
	}
}
