// VisualInterfaceVariable.cs imports this namespace of the code generation's helpers; none of the types
// it uses stand in it, so it holds only this marker to let the import compile.
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.GenerationHelper
{
	internal static class NamespaceMarker
	{
	}
}
