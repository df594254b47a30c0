// Placeholder.cs imports this namespace of the runtime model's IEC side; none of the types it uses
// stand in it (its callers in 032 look for them in PELTELOR.ElreVia.VisuGenerated), so it holds only
// this marker to let the import compile.
namespace PELTELOR.ElreVia.VisuGenerated.IEC
{
	internal static class NamespaceMarker
	{
	}
}
