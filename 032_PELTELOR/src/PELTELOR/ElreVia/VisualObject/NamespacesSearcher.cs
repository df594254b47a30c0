using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LibManObject;
using System.Diagnostics;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Resolves namespace paths through the library managers reachable from a root project, reading
    /// them through a cache instead of loading every project each time.
    /// </summary>
    public class NamespacesSearcher
    {
        private LibraryInfoCache _libInfoCache = new LibraryInfoCache();

        public NamespacesSearcher()
        {
        }

        /// <summary>
        /// Returns the empty string when the root itself is searched for, null when no library
        /// manager holds the project, otherwise the dotted path of the first manager that holds it.
        /// </summary>
        public string GetNamespaceFromProject(int rootProjectHandle, Guid searchApplication, int projectHandleToSearchFor)
        {
            if (rootProjectHandle == projectHandleToSearchFor)
                return string.Empty;

            // The final false limits the search to global library managers and those visible to
            // searchApplication; it is also part of the cache key.
            foreach (var libInfo in LibInfoCache[rootProjectHandle, searchApplication, false])
            {
                ILibManNode nodeToSearchFor = libInfo.FindLibManNodeByProjectHandle(projectHandleToSearchFor);
                if (nodeToSearchFor != null)
                {
                    return GetNamespace(libInfo, nodeToSearchFor);
                }
            }

            return null;
        }

        internal LibraryInfoCache LibInfoCache { get { return _libInfoCache; } }

        /// <summary>
        /// Every requested handle gets an entry, possibly empty, so callers can index the result
        /// without checking for the key.
        /// </summary>
        internal Dictionary<int, List<Namespace>> GetAllNamespacesFromProjects(int rootProjectHandle, Guid searchApplication, List<int> projectHandlesToSearchFor)
        {
            Dictionary<int, List<Namespace>> result = new Dictionary<int, List<Namespace>>();
            foreach (var handle in projectHandlesToSearchFor)
            {
                result.Add(handle, new List<Namespace>());
            }

            // The set is shared across all handles, so a namespace already given to one handle is
            // never added to another; only the first handle to produce it keeps it.
            var nsSet = new HashSet<string>();
            foreach (var libInfo in LibInfoCache[rootProjectHandle, searchApplication, false])
            {
                foreach (var pair in libInfo.FindAllLibManNodesByProjectHandle(projectHandlesToSearchFor))
                {
                    foreach (var handle in projectHandlesToSearchFor)
                    {
                        List<Namespace> ns;
                        // A pair is applied only to the handle it belongs to, and only if that
                        // handle was requested.
                        if (result.TryGetValue(handle, out ns) && handle == pair.ProjectHandle)
                        {
                            foreach (string ns_element in GetNamespaces(libInfo, pair.Node))
                            {
                                if (!nsSet.Contains(ns_element))
                                {
                                    ns.Add(new Namespace(ns_element));
                                    nsSet.Add(ns_element);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike GetNamespaceFromProject this gathers every place the project is referenced,
        /// deduplicated, in the order the managers and their nodes yield them.
        /// </summary>
        internal IEnumerable<string> GetAllNamespacesFromProject(int rootProjectHandle, Guid searchApplication, int projectHandleToSearchFor)
        {
            if (rootProjectHandle == projectHandleToSearchFor)
                return new string[0];

            HashSet<string> namespacesSet = new HashSet<string>();
            List<string> resultList = new List<string>();

            foreach (var libInfo in LibInfoCache[rootProjectHandle, searchApplication, false])
            {
                foreach (var nodeToSearchFor in libInfo.FindAllLibManNodesByProjectHandle(projectHandleToSearchFor))
                {
                    // From this compiler version on, container-published symbol paths are also
                    // returned; older compilers get only the plain path for each node.
                    if (CompilerVersions.GE_V35_10)
                    {
                        foreach (string ns_element in GetNamespaces(libInfo, nodeToSearchFor))
                        {
                            if (!namespacesSet.Contains(ns_element))
                            {
                                resultList.Add(ns_element);
                                namespacesSet.Add(ns_element);
                            }
                        }
                    }
                    else
                    {
                        string ns = GetNamespace(libInfo, nodeToSearchFor);
                        if (!namespacesSet.Contains(ns))
                        {
                            resultList.Add(ns);
                            namespacesSet.Add(ns);
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// The first string is always the full path from root to libNode; the others are shorter
        /// paths through containers that publish their symbols. Example: root A, child B that
        /// publishes symbols, leaf C gives "A.B.C" and "A.C".
        /// </summary>
        private static IEnumerable<string> GetNamespaces(ApplicationLibrariesInfo libsInfo, ILibManNode libNode)
        {
            Debug.Assert(libsInfo != null, "libsInfo != null");
            Debug.Assert(libNode != null, "libNode != null");

            List<string> resultList = new List<string>();
            List<List<string>> symbolNamespacesList = new List<List<string>>();

            // Set while the item just visited was a publishing container, so that container's own
            // namespace is removed from the newest shortened path; that path skips it.
            bool lastItemIsSymbolNamespace = false;
            for (; libNode != null; libNode = libNode.ParentNode)
            {
                // Nodes carry only an id; the namespace comes from the matching item of the root
                // library manager, which is asserted to exist.
                ILibManItem lmi = libsInfo.RootLibManObject.Find(libNode.Id);
                Debug.Assert(lmi != null, "lmi != null");
                resultList.Add(lmi.Namespace);

                // The walk goes leaf to root, so each list grows outward and is reversed before
                // joining.
                if (lastItemIsSymbolNamespace)
                {
                    List<string> lastList = symbolNamespacesList[symbolNamespacesList.Count - 1];
                    lastList.RemoveAt(lastList.Count - 1);
                }
                foreach (var list in symbolNamespacesList)
                {
                    list.Add(lmi.Namespace);
                }

                lastItemIsSymbolNamespace = false;
                IExtendedLibManItemAttributes extendedAttr;
                if ((extendedAttr = (lmi as IExtendedLibManItemAttributes)) != null &&
                    extendedAttr.PublishSymbolsInContainer)
                {
                    // A snapshot taken after the container's namespace was added; the next
                    // iteration then removes that container so it is left out of this path.
                    symbolNamespacesList.Add(new List<string>(resultList));
                    lastItemIsSymbolNamespace = true;
                }
            }

            List<string> result = new List<string>();
            resultList.Reverse();
            result.Add(string.Join(".", resultList));
            foreach (var list in symbolNamespacesList)
            {
                list.Reverse();
                result.Add(string.Join(".", list));
            }
            return result;
        }

        /// <summary>
        /// Builds the single full path, e.g. nodes A &gt; B &gt; C give "A.B.C"; a node at the root
        /// gives just its own namespace.
        /// </summary>
        private static string GetNamespace(ApplicationLibrariesInfo libsInfo, ILibManNode libNode)
        {
            Debug.Assert(libsInfo != null, "libsInfo != null");
            Debug.Assert(libNode != null, "libNode != null");

            List<string> resultList = new List<string>();
            for (; libNode != null; libNode = libNode.ParentNode)
            {
                ILibManItem lmi = libsInfo.RootLibManObject.Find(libNode.Id);
                Debug.Assert(lmi != null, "lmi != null");
                resultList.Add(lmi.Namespace);
            }
            resultList.Reverse();
            return string.Join(".", resultList);
        }
    }

    [Obsolete("This class is obsolete due to a bad performance. Please use the class NamespacesSearcher instead.")]

    public class NamespacesSearcher_Obsolete
    {
        /// <summary>
        /// When true, library managers of every application are searched, not only global ones and
        /// those under the given application.
        /// </summary>
        private bool _bAllApplications;

        public NamespacesSearcher_Obsolete()
            : this(false)
        {
        }

        public NamespacesSearcher_Obsolete(bool bAllApplications)
        {
            _bAllApplications = bAllApplications;
        }

        /// <summary>
        /// Returns the namespace of a project within the primary project.
        /// </summary>
        /// <param name="iProjectHandleToSearchFor">
        /// project to search for (project handle)
        /// </param>
        /// <returns>
        /// string that represents namespace
        /// </returns>
        public string GetNamespaceFromProject(int iProjectHandleToSearchFor, Guid gdSearchingApplication)
        {
            IProject projectToSearchFor = APEnvironment.Engine.Projects.GetProjectByHandle(iProjectHandleToSearchFor);
            if (projectToSearchFor == null)
                throw new InvalidProjectHandleException(iProjectHandleToSearchFor);

            return GetNamespaceFromProject(projectToSearchFor, gdSearchingApplication);
        }

        /// <summary>
        /// Returns the namespace of a project within the primary project.
        /// </summary>
        /// <param name="projectToSearchFor">
        /// project to search for
        /// </param>
        /// <returns>
        /// string that represents namespace
        /// </returns>
        public string GetNamespaceFromProject(IProject projectToSearchFor, Guid gdSearchingApplication)
        {
            if (projectToSearchFor == null)
                throw new ArgumentNullException("projectToSearchFor");

            // The search always starts at the primary project, so it cannot run without one.
            if (APEnvironment.Engine.Projects.PrimaryProject == null)
                throw new InvalidOperationException("GetNamespaceFromProject only allowed if there is a primary project");

            //if the project we look for is the primary project there is no namespace
            //so we can return immediately an empty string
            if (projectToSearchFor.Library == false)
                return string.Empty;

            //create a project stack through which we can track all projects that we entered
            //if we find the project that we look for in the projects of the library manager
            //we can compute the namespace of the project we are looking for recursively
            Stack<string> namespacePath = new Stack<string>();
            if (GetNamespaceFromProjectRecursive(namespacePath, APEnvironment.Engine.Projects.PrimaryProject, gdSearchingApplication, projectToSearchFor))
            {
                // Stack.ToArray yields the most recent push first, so the array is reversed to put
                // the outermost namespace first.
                string[] spaces = namespacePath.ToArray();
                StringBuilder builder = new StringBuilder(spaces.Length * 20);
                Array.Reverse(spaces);

                for (int i = 0; i < spaces.Length; i++)
                {
                    builder.Append(spaces[i]);
                    if (i < spaces.Length - 1)
                        //no '.' at the end of the string
                        builder.Append(".");
                }
                return builder.ToString();
            }
            else
            {
                //the given project is not contained in the primary project
                return null;
            }
        }


        /// <summary>
        /// Searches the namespace of a project (recursive method)
        /// </summary>
        /// <param name="stNamespacePath">complete namespace path</param>
        /// <param name="proToLookIn">project to search in</param>
        /// <param name="proToLookFor">project to search for</param>
        /// <returns>
        /// true if the project was found; the namespace path then holds its namespace
        /// </returns>
        private bool GetNamespaceFromProjectRecursive(Stack<string> stNamespacePath, IProject proToLookIn, Guid gdAllowedApplicationGuid, IProject proToLookFor)
        {
            Debug.Assert(proToLookFor != null);
            Debug.Assert(proToLookIn != null);
            Debug.Assert(stNamespacePath != null);

            //get all ILibManObjects from the current project
            Guid[] aguids = APEnvironment.ObjectMgr.GetAllObjects(proToLookIn.Handle);
            List<ILibManObject> libManObjects = new List<ILibManObject>();

            foreach (Guid guid in aguids)
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(proToLookIn.Handle, guid);
                if (typeof(ILibManObject).IsAssignableFrom(mos.ObjectType))
                {
                    // Library managers directly under the project, or under the allowed
                    // application, are searched; nested calls pass Guid.Empty and thereby see only
                    // the global ones.
                    if (mos.ParentObjectGuid == Guid.Empty ||
                        mos.ParentObjectGuid == gdAllowedApplicationGuid ||
                        this._bAllApplications)
                    {
                        IMetaObject moLM = APEnvironment.ObjectMgr.GetObjectToRead(proToLookIn.Handle, guid);
                        libManObjects.Add((ILibManObject)moLM.Object);
                    }
                }
            }

            foreach (ILibManObject lmo in libManObjects)
            {
                //get all libmanitems of the current libmanobject that are both
                //placeholders and managedlibmanitems
                ILibManItem[] lmois = lmo.GetAllLibraries(false);

                //the search is split into two passes to improve efficiency:
                //on the first pass all items are compared with the project we look for
                for (int i = 0; i < lmois.Length; i++)
                {
                    // Any exception while reading an item silently skips it; note the pushed
                    // namespace is then not popped.
                    try
                    {
                        ILibManItem lmi = lmois[i];
                        //push the current namespace onto the namespace stack
                        stNamespacePath.Push(lmi.Namespace);

                        //do not look for the current project, but look for the library project
                        if (string.Compare(GetProjectIdFromLibManItem(lmi), proToLookFor.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            //abort search - we found the project that we looked for
                            return true;
                        }
                        // No match, so the stack must return to its state before this item;
                        // otherwise later paths would carry a wrong segment.
                        stNamespacePath.Pop();
                    }
                    catch
                    {
                    }
                }
                //the second pass searches the referenced library projects
                for (int i = 0; i < lmois.Length; i++)
                {
                    try
                    {
                        ILibManItem lmi = lmois[i];
                        //before we projectize the ILibManItem we must check whether
                        //we can load the referenced project of the ILibManItem
                        IProject pro = GetProjectFromLibManItem(lmi);
                        if (pro != null)
                        {
                            // Guards against cycles by refusing to descend into a namespace
                            // already on the current path; this also blocks two different levels
                            // with the same namespace.
                            if (!stNamespacePath.Contains(lmi.Namespace))
                            {
                                stNamespacePath.Push(lmi.Namespace);

                                if (GetNamespaceFromProjectRecursive(stNamespacePath, pro, Guid.Empty, proToLookFor))
                                {
                                    //abort search - we found the project that we looked for
                                    return true;
                                }
                                else
                                {
                                    // The subtree did not contain the project, so its segment is
                                    // removed before trying the next item.
                                    stNamespacePath.Pop();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return false;
        }

        private IProject GetProjectFromLibManItem(ILibManItem lmi)
        {
            Debug.Assert(lmi != null);

            // Only loaded library projects can be descended into; a non-library match yields null.
            IProject retVal = this.GetProjectById(this.GetProjectIdFromLibManItem(lmi));
            if (retVal == null || !retVal.Library)
                return null;

            return retVal;
        }

        /// <summary>
        /// Prefers the resolved placeholder library, then the managed library, and falls back to
        /// the item's name.
        /// </summary>
        private string GetProjectIdFromLibManItem(ILibManItem lmi)
        {
            Debug.Assert(lmi != null);

            IPlaceholderLibManItem plc = lmi as IPlaceholderLibManItem;
            IManagedLibManItem ml = lmi as IManagedLibManItem;
            if (plc != null && plc.EffectiveResolution != null)
                return plc.EffectiveResolution.DisplayName;
            else if (ml != null && ml.ManagedLibrary != null)
                return ml.ManagedLibrary.DisplayName;
            else
                return lmi.Name;
        }

        /// <summary>
        /// Returns the first project whose id matches ignoring case; the sorted list is only filled
        /// and never read.
        /// </summary>
        private IProject GetProjectById(string stId)
        {
            //add a map in case an id appears twice
            SortedList hashID_Pro = new SortedList();

            foreach (IProject pro in APEnvironment.Engine.Projects.Projects)
            {
                //list used to filter for double ids
                if (!hashID_Pro.ContainsKey(pro.Id))
                    hashID_Pro.Add(pro.Id, null);

                //the id of a library is without version specification
                //(while the display name may contain the version) so this
                //should yield a match
                if (string.Compare(pro.Id, stId, StringComparison.OrdinalIgnoreCase) == 0)
                    return pro;
            }

            return null;
        }
    }
}
