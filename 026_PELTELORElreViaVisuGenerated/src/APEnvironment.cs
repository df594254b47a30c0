using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// Static access point of the runtime model builder to the environment's services, through the
	/// lazily built DependencyBag.
	/// </summary>
	internal static class APEnvironment
	{
		internal static ILanguageModelManager21 LanguageModelMgr => s_bag.Value.LanguageModelMgrProvider.Value;

		private static readonly System.Lazy<DependencyBag> s_bag = new System.Lazy<DependencyBag>(() => new DependencyBag());
	}
}
