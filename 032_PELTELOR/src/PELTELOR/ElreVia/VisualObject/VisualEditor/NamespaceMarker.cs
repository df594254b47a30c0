// Files of this plug-in import this namespace; none of the types they use stand in it, so it holds
// only this marker to let the import compile.
namespace PELTELOR.ElreVia.VisualObject.VisualEditor
{
	internal static class NamespaceMarker
	{
	}
}
