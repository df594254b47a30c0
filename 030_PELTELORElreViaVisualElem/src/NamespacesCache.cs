using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The namespaces the open projects' objects are reached under from an application, by the projects' ids; the
    /// primary project and projects no library manager references have none.
    /// </summary>
    internal static class NamespacesCache
    {
        internal static Dictionary<string, string> GetNamespacesTable(Guid gdApplication)
        {
            Dictionary<string, string> namespaces = new Dictionary<string, string>();
            foreach (IProject project in APEnvironment.Engine.Projects.Projects)
            {
                string stNamespace = PELTELOR.ElreVia.VisualObject.ProjectHandleToNamespaceMapping.Singleton.GetProjectNamespace(project.Handle, gdApplication);
                if (!string.IsNullOrEmpty(stNamespace))
                    namespaces[project.Id] = stNamespace;
            }
            return namespaces;
        }
    }
}
