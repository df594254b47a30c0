using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.VisualStylesEditor
{
    /// <summary>
    /// Access to the styles repository, the system instance of the visual styles plug-in.
    /// </summary>
    internal static class Common
    {
        internal const string REPOSITORY_INTERFACE = "PELTELOR.ElreVia.VisualStyles.IVisualizationStylesRepository";

        internal static IVisualizationStylesRepository2 StylesRepository => (IVisualizationStylesRepository2)ComponentManager.Singleton.GetSystemInstance(REPOSITORY_INTERFACE);

        internal static IVisualizationStyle FindStyleUnchecked(string stDisplayName, out IRepositorySource source)
        {
            return StylesRepository.FindStyleUnchecked(stDisplayName, out source);
        }
    }
}
