using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
    /// Provides access to useful category strings
	/// </summary>
	internal static class CategoryUtils
	{
        /// <summary>
        /// retrieve category string of root node containing all configured input actions
        /// </summary>
        internal static string HotkeysRootCategory
        {
            // If no repository with predefined categories is available, a fixed fallback category
            // is used.
            get
            {
                IVisualElementRepository5 repos = Repository;
                if (repos == null)
                {
                    return "Input";
                }
                return repos.PredefinedCategories.HotkeyRootCategory;
            }
        }

        /// <summary>
        /// Retrieve category string of input action describing items which are configurable using the input configuration panel
        /// </summary>
        internal static string ConfiguredInputActionsCategory
        {
            get
            {
                IVisualElementRepository5 repos = Repository;
                if (repos == null)
                {                    
                    // The fallback path uses "|" as the category separator, the same separator
                    // PropertyTreeUtilities splits on.
                    return "Input|Simple|Standard";
                }
                return repos.PredefinedCategories.ConfiguredInputActionsCategory;
            }
        }

        /// <summary>
        /// Null when the environment's repository does not implement IVisualElementRepository5.
        /// </summary>
        static IVisualElementRepository5 Repository
        {
            get
            {
                return APEnvironment.VisualElementRepository as IVisualElementRepository5;
            }
        }
	}
}
