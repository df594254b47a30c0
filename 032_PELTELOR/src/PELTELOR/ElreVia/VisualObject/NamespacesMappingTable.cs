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

        /// <summary>
        /// The registered projects reached under more than one namespace: for each of these namespaces a string
        /// variable holding it, named after the project and the namespace's place (e.g. __VisuNamespace__Lib__1).
        /// </summary>
        public NamespacesLanguageModelInfo GetLMInfoForAmbigousLibs()
        {
            NamespacesLanguageModelInfo info = new NamespacesLanguageModelInfo();
            foreach (KeyValuePair<Tuple<int, Guid>, List<int>> entry in _projects)
            {
                foreach (KeyValuePair<int, IList<string>> namespaces in GetNamespaces(entry.Key.Item1, entry.Key.Item2, entry.Value))
                {
                    if (namespaces.Value.Count < 2)
                        continue;
                    string stProject = new string(APEnvironment.Engine.Projects.GetProjectByHandle(namespaces.Key).Id.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
                    for (int i = 0; i < namespaces.Value.Count; i++)
                        info.AddVariable(string.Format("__VisuNamespace__{0}__{1}", stProject, i), string.Format("STRING({0}) := '{1}'", Math.Max(1, namespaces.Value[i].Length), namespaces.Value[i]));
                }
            }
            return info;
        }

        /// <summary>The namespaces each project is reached under from the root project's application.</summary>
        protected virtual IDictionary<int, IList<string>> GetNamespaces(int rootProjectHandle, Guid searchApplication, List<int> projectHandles)
        {
            return _searcher.GetAllNamespacesFromProjects(rootProjectHandle, searchApplication, projectHandles)
                .ToDictionary(pair => pair.Key, pair => (IList<string>)pair.Value.Select(ns => ns.Name).ToList());
        }
    }
}
