using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The library projects whose image pools and text lists the visualisations use, per root project and
    /// application; a library the application reaches under more than one namespace is ambiguous, and its
    /// namespaces go into the language model info (written from its callers: the manager's image pools and
    /// its common GVL).
    /// </summary>
    internal class NamespacesMappingTable : INamespacesMappingTable
    {
        private readonly NamespacesSearcher _searcher;
        private readonly Dictionary<Tuple<int, Guid>, List<int>> _projects = new Dictionary<Tuple<int, Guid>, List<int>>();

        public NamespacesMappingTable(NamespacesSearcher searcher)
        {
            if (searcher == null)
                throw new ArgumentNullException("searcher");
            _searcher = searcher;
        }

        protected NamespacesSearcher Searcher
        {
            get { return _searcher; }
        }

        public void AddProject(int rootProjectHandle, Guid searchApplication, int projectHandleToSearchFor)
        {
            Tuple<int, Guid> key = Tuple.Create(rootProjectHandle, searchApplication);
            List<int> handles;
            if (!_projects.TryGetValue(key, out handles))
                _projects.Add(key, handles = new List<int>());
            if (!handles.Contains(projectHandleToSearchFor))
                handles.Add(projectHandleToSearchFor);
        }

        /// <summary>The registered projects reached under more than one namespace, each with these namespaces.</summary>
        public NamespacesLanguageModelInfo GetLMInfoForAmbigousLibs()
        {
            Dictionary<int, IList<string>> ambiguous = new Dictionary<int, IList<string>>();
            foreach (KeyValuePair<Tuple<int, Guid>, List<int>> entry in _projects)
                foreach (KeyValuePair<int, IList<string>> namespaces in GetNamespaces(entry.Key.Item1, entry.Key.Item2, entry.Value))
                    if (namespaces.Value.Count > 1)
                        ambiguous[namespaces.Key] = namespaces.Value;
            return new NamespacesLanguageModelInfo(ambiguous);
        }

        /// <summary>The namespaces each project is reached under from the root project's application.</summary>
        protected virtual IDictionary<int, IList<string>> GetNamespaces(int rootProjectHandle, Guid searchApplication, List<int> projectHandles)
        {
            return _searcher.GetAllNamespacesFromProjects(rootProjectHandle, searchApplication, projectHandles)
                .ToDictionary(pair => pair.Key, pair => (IList<string>)pair.Value.Select(ns => ns.Name).ToList());
        }
    }
}
