using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The mapping table of the older visualisation profiles: the namespaces of each project are searched one
    /// project at a time (written from its caller: the manager's language model before compile).
    /// </summary>
    internal class NamespacesMappingTableOld : NamespacesMappingTable
    {
        public NamespacesMappingTableOld(NamespacesSearcher searcher)
            : base(searcher)
        {
        }

        protected override IDictionary<int, IList<string>> GetNamespaces(int rootProjectHandle, Guid searchApplication, List<int> projectHandles)
        {
            return projectHandles.ToDictionary(handle => handle,
                handle => (IList<string>)Searcher.GetAllNamespacesFromProject(rootProjectHandle, searchApplication, handle).ToList());
        }
    }
}
