using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// Static access point of the runtime model builder to the environment's services; it builds into
	/// the visualisation assembly, so it takes them from the visual object's environment.
	/// </summary>
	internal static class APEnvironment
	{
		internal static ILanguageModelManager21 LanguageModelMgr => PELTELOR.ElreVia.VisualObject.APEnvironment.LanguageModelMgr;
	}
}
