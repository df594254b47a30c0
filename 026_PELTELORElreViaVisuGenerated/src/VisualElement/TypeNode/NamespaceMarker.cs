// VisualElement.cs imports this namespace of the type-node collectors; their file
// (FrameParametersCollector.cs) is still out and the element uses none of its types, so this marker
// lets the import compile until the collectors are in.
namespace PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode
{
	internal static class NamespaceMarker
	{
	}
}
