/*
 * Answers questions about the libraries referenced by one application, using the library hierarchy
 * of the library manager object passed to the constructor. Node and item lists are wrapped as
 * search nodes, and tree queries run a breadth-first search over the hierarchy. That search yields
 * matching nodes without descending into them and skips children marked as recursion nodes.
 * Projects are matched to nodes by comparing a project's Id with the node's managed library
 * DisplayName, ignoring case. ProjectIdCache maps such Ids back to project handles.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.LibManObject;
    using PELTELOR.ElreVia.Utilities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    internal class ApplicationLibrariesInfo
    {
        readonly ILibManObject6 _lmo;
        /// <summary>
        /// Loaded on first use; null means not loaded yet. It is never reset, so every query sees
        /// the hierarchy as it was at first access.
        /// </summary>
        private IEnumerable<ILibManNode> _lazyLibHierarchy = null;
        private IEnumerable<ILibManItem> _lazyTopLevelItems = null;

        #region construction
        internal ApplicationLibrariesInfo(ILibManObject6 lmo)
        {
            Debug.Assert(lmo != null, "lmo != null");
            _lmo = lmo;
        }
        #endregion

        #region properties
        internal ILibManObject RootLibManObject
        {
            get { return _lmo; }
        }

        internal IEnumerable<ISearchLibManNode> LibManNodes2SearchNodes(IEnumerable<ILibManNode> src)
        {
            Debug.Assert(src != null, "src != null");

            return Fun.Map<ILibManNode, ISearchLibManNode>(node => new LibManNodeWrapper(node), src);
        }

        /// <summary>
        /// Converted ILibManItems are the referenced libraries of the current project.
        /// </summary>
        internal IEnumerable<ISearchLibManNode> LibManItems2SearchNodes(IEnumerable<ILibManItem> src)
        {
            Debug.Assert(src != null, "src != null");

            return Fun.Map<ILibManItem, ISearchLibManNode>(item => new LibManItemWrapper(item, this), src);
        }

        /// <summary>
        /// Find all nodes representing the project specified by the given project handle.
        /// Be aware that a (library-)project may (within one application) occur more than once, and that this method will return all so found lib-nodes!
        /// </summary>
        internal IEnumerable<ISearchLibManNode> ReferencedLibsByProjectHandle(int projectHandle)
        {
            Debug.Assert(_lmo.MetaObject != null, "_lmo.MetaObject != null");
            // The application's own project has no node of its own in the hierarchy, so its direct
            // references are taken from the top-level library list instead.
            if (projectHandle == _lmo.MetaObject.ProjectHandle)
            {
                return LibManItems2SearchNodes(ReferencedRootLibs);
            }

            // For any other project, only the first matching node is used, and its children are
            // its referenced libraries.
            var node = FindLibManNodeByProjectHandle(projectHandle);
            if (node == null)
            {
                return null;
            }
            return LibManNodes2SearchNodes(node.ChildNodes);
        }

        /// <summary>
        /// If true, the internal LibManObject has a managed application
        /// </summary>
        internal bool Valid
        {
            get { return _lmo.MetaObject != null; }
        }
        #endregion

        #region internal functions

        /// <summary>
        /// Get the handle of the project associated with a given managed library.
        /// </summary>
        internal int ProjectHandleFromManagedLib(IManagedLibrary managedLib, ProjectIdCache cache)
        {
            Debug.Assert(cache != null, "cache != null");
            // A null library maps to -1, the same value the cache returns for an unknown Id.
            if (managedLib == null)
            {
                return -1;
            }
            return cache[managedLib.DisplayName];
        }

        /// <summary>
        /// Find a single LibManNode by id.
        /// </summary>
        /// <param name="searchedId">Id of the node to be searched.</param>
        /// <returns>the node found, or null if no such node exist.</returns>
        internal ILibManNode FindLibManNodeById(long searchedId)
        {
            // Because the search is lazy, FirstOrDefault stops it at the first node whose Id
            // matches.
            return FindLibManNodesByPredicate(ReferencedRootLibsHierarchy, node => searchedId == node.Id).FirstOrDefault();
        }
        #endregion

        #region private functions
        private IEnumerable<ILibManNode> ReferencedRootLibsHierarchy
        {
            get
            {
                // If the library manager returns null, the condition stays true and the hierarchy
                // is requested again on the next access.
                if (_lazyLibHierarchy == null)
                {
                    _lazyLibHierarchy = _lmo.GetLibraryHierarchy();
                }
                return _lazyLibHierarchy;
            }
        }

        private IEnumerable<ILibManItem> ReferencedRootLibs
        {
            get
            {
                if (_lazyTopLevelItems == null)
                {
                    _lazyTopLevelItems = _lmo.GetAllLibraries(false);
                }
                return _lazyTopLevelItems;
            }
        }

        /// <summary>
        /// Find all nodes by means of a arbitrary predicate.
        /// Note: The result is lazy, i.e. foreach consumes all results
        /// </summary>
        /// <param name="nodes">Nodes (incl. descendants) where to search into</param>
        /// <param name="predicate">predicate that is to evaluated for all nods in order to compute the result</param>
        private IEnumerable<ILibManNode> FindLibManNodesByPredicate(IEnumerable<ILibManNode> nodes, Predicate<ILibManNode> predicate)
        {
            Debug.Assert(nodes != null, "nodes != null");
            Debug.Assert(predicate != null, "predicate != null");

            // A queue gives breadth-first order, so matches nearer the top of the hierarchy are
            // found first.
            var queue = new System.Collections.Generic.Queue<ILibManNode>();
            // Top-level nodes are enqueued without the RecursionNode check that is applied to
            // their children.
            foreach (ILibManNode n in nodes)
            {
                queue.Enqueue(n);
            }

            while (queue.Count > 0)
            {
                ILibManNode node = queue.Dequeue();
                // A matching node ends its branch. For example, with A above B above C and a
                // predicate true for B, the search visits A, yields B and never visits C.
                if (predicate(node))
                {
                    yield return node;
                    continue;
                }

                foreach (ILibManNode n in node.ChildNodes)
                {
                    // Children that are recursion nodes are skipped, so the walk does not descend
                    // into them.
                    if (n.RecursionNode == null)
                    {
                        queue.Enqueue(n);
                    }
                }
            }
        }

        internal ILibManNode FindLibManNodeByProjectHandle(int searchedProjectHandle)
        {
            // Negative handles, such as the -1 used for unknown projects, return null without any
            // search.
            if (searchedProjectHandle < 0)
                return null;

            return FindAllLibManNodesByProjectHandle(searchedProjectHandle).FirstOrDefault();
        }

        /// <summary>
        /// Find all nodes by project handle.
        /// Note: The result is lazy.
        /// </summary>
        /// <param name="searchedProjectHandle">ProjectHandle to be searched.</param>
        /// <returns>the found nodes.</returns>
        internal IEnumerable<ILibManNode> FindAllLibManNodesByProjectHandle(int searchedProjectHandle)
        {
            // An unknown handle yields an empty sequence rather than null.
            var prj = APEnvironment.Engine.Projects.GetProjectByHandle(searchedProjectHandle);
            if (prj == null)
                return new ILibManNode[] { };
            var comparisonProjectId = prj.Id;

            return FindLibManNodesByPredicate(
                ReferencedRootLibsHierarchy,
                node => node.ManagedLibrary != null && String.Equals(node.ManagedLibrary.DisplayName, comparisonProjectId, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Walks the whole hierarchy once and returns one entry for each node whose library belongs
        /// to any of the given projects. A node can appear with several handles if their projects
        /// share an Id.
        /// </summary>
        internal IEnumerable<NodeAndProjectHandle> FindAllLibManNodesByProjectHandle(List<int> projectHandlesToSearchFor)
        {
            // Remembers the handle already found for each managed library, so later nodes with the
            // same library skip the string comparisons.
            var dictManagedLibToProjectHandle = new Dictionary<IManagedLibrary, int>();
            var projectIdCache = new ProjectIdCache();

            var result = new List<NodeAndProjectHandle>();
            var dictProjectHandle2ProjectId = new Dictionary<int, string>();
            // A duplicate handle in the input is stored once, because the dictionary entry below is
            // set by key.
            var hashSetToSearchFor = new HashSet<int>(projectHandlesToSearchFor);

            foreach (int projectHandle in projectHandlesToSearchFor)
            {
                var prj = APEnvironment.Engine.Projects.GetProjectByHandle(projectHandle);
                if (prj != null)
                {
                    dictProjectHandle2ProjectId[projectHandle] = prj.Id;
                }
            }

            // The predicate always returns false, so nothing is yielded and the whole tree, apart
            // from recursion nodes, is visited. Results are collected as a side effect, and
            // building the list forces that enumeration.
            var dummy = new List<ILibManNode>(FindLibManNodesByPredicate(
                ReferencedRootLibsHierarchy,
                node =>
                {
                    if (node.ManagedLibrary == null)
                    {
                        return false;
                    }

                    int projectHandle;
                    bool fFoundCachedProjectHandle = false;
                    // A cached library is reported only if its handle is one of those searched
                    // for; a cached -1 or other handle adds nothing.
                    if (dictManagedLibToProjectHandle.TryGetValue(node.ManagedLibrary, out projectHandle))
                    {
                        fFoundCachedProjectHandle = true;
                        if (hashSetToSearchFor.Contains(projectHandle))
                        {
                            result.Add(new NodeAndProjectHandle(node, projectHandle));
                        }
                    }

                    if (!fFoundCachedProjectHandle)
                    {
                        foreach (int iSearchedProjectHandle in hashSetToSearchFor)
                        {
                            // A handle without a project was never added to the dictionary, so
                            // it is skipped here.
                            string iComparisonProjectId;
                            if (!dictProjectHandle2ProjectId.TryGetValue(iSearchedProjectHandle, out iComparisonProjectId))
                            {
                                continue;
                            }
                            if (String.Equals(node.ManagedLibrary.DisplayName, iComparisonProjectId, System.StringComparison.OrdinalIgnoreCase))
                            {
                                // The first matching handle is cached for this library, so later
                                // nodes with the same library reuse it.
                                dictManagedLibToProjectHandle.Add(node.ManagedLibrary, iSearchedProjectHandle);
                                result.Add(new NodeAndProjectHandle(node, iSearchedProjectHandle));
                            }
                        }
                    }

                    // A library that matched no searched project is still cached, with the handle
                    // ProjectIdCache gives (possibly -1), so it is not compared again.
                    if (!dictManagedLibToProjectHandle.ContainsKey(node.ManagedLibrary))
                    {
                        dictManagedLibToProjectHandle.Add(node.ManagedLibrary, projectIdCache[node.ManagedLibrary.DisplayName]);
                    }

                    return false;
                }
                ));

            return result;
        }
        #endregion
    }
    /// <summary>
    /// One search result: a hierarchy node paired with the searched project handle that its library
    /// matched.
    /// </summary>
    internal class NodeAndProjectHandle
    {
        public ILibManNode Node;
        public int ProjectHandle;
        public NodeAndProjectHandle(ILibManNode node, int iProjectHandle)
        {
            this.Node = node;
            this.ProjectHandle = iProjectHandle;
        }
    }

    internal class ProjectIdCache
    {
        /// <summary>
        /// Project Id to handle, with Ids compared ignoring case, as DisplayName is compared
        /// elsewhere.
        /// </summary>
        Dictionary<string, int> _projectId2Handle = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        internal ProjectIdCache()
        {
        }

        internal int this[string id]
        {
            get
            {
                int handle;
                // On a miss, every open project is reloaded into the map, and then the lookup is
                // tried again.
                if (!_projectId2Handle.TryGetValue(id, out handle))
                {
                    foreach (var proj in APEnvironment.Engine.Projects.Projects)
                    {
                        _projectId2Handle[proj.Id] = proj.Handle;
                    }
                    if(!_projectId2Handle.TryGetValue(id, out handle))
                    {
                        // Misses are not stored, so each lookup of an unknown Id rescans all
                        // projects and returns -1.
                        handle = -1;
                    }
                }
                return handle;
            }
        }
    }


}
