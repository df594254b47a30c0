// VisuStartVisuHelper.cs imports this namespace; none of the types it uses stand in it, so it holds
// only this marker to let the import compile.
namespace PELTELOR.ElreVia.VisualObject.StateEnums
{
	internal static class NamespaceMarker
	{
	}
}
