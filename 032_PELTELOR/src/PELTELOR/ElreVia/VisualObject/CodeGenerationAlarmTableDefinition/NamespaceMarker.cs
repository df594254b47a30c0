// VisuStartVisuHelper.cs imports this namespace; its only class (AlarmTableElementInitialization) is
// still out of the build, so this marker lets the import compile.
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition
{
	internal static class NamespaceMarker
	{
	}
}
