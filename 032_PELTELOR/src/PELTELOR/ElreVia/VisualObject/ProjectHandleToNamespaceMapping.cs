using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The namespace a project's objects are reached under from the primary project, looked up through one
    /// searcher whose library information cache is shared by all its callers.
    /// </summary>
    internal class ProjectHandleToNamespaceMapping
    {
        private static readonly ProjectHandleToNamespaceMapping s_singleton = new ProjectHandleToNamespaceMapping();

        private readonly NamespacesSearcher _cachedSearcher = new NamespacesSearcher();

        internal static ProjectHandleToNamespaceMapping Singleton
        {
            get { return s_singleton; }
        }

        internal NamespacesSearcher CachedSearcher
        {
            get { return _cachedSearcher; }
        }

        /// <summary>
        /// The namespace of the project within the primary project, as seen from the application (empty for the
        /// primary project itself, null where no library manager references it).
        /// </summary>
        internal string GetProjectNamespace(int nProjectHandle, Guid gdSearchingApplication)
        {
            return _cachedSearcher.GetNamespaceFromProject(APEnvironment.Engine.Projects.PrimaryProject.Handle, gdSearchingApplication, nProjectHandle);
        }
    }
}
