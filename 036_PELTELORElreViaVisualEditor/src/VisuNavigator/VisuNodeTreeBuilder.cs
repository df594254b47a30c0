using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualObject;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor.VisuNavigator
{
    /// <summary>
    /// Implementation of tree structure construction (Standard or Hierarchical structure) for Visu Navigator. 
    /// </summary>
    internal class VisuNodeTreeBuilder
	{
		private List<VisuNodeBase> _rootNodes;
		private readonly IVisuNodeTreeBuilderConfig _config;

		internal VisuNodeTreeBuilder(IVisuNodeTreeBuilderConfig config)
		{
			Debug.Assert(config != null, "config != null");
			_config = config;
		}

		public IEnumerable<VisuNodeBase> RootNodes
		{
			get
			{
				if (_rootNodes == null)
                {
 					// The tree is built once on first access and cached; later changes in the
 					// project are not picked up by this instance.
 					BuildTree();
                }

				return _rootNodes;
			}
		}

		private void BuildTree()
		{
			_rootNodes = new List<VisuNodeBase>();

			var projectNode = new VisuNodeProject(_config.ProjectHandle);
			_rootNodes.Add(projectNode);

			if (_config.Hierarchical)
            {
				// node tree hierarchical
				foreach (VisuNodeBase rootItem in HierarchifyNodesFromProject(
					GetProjectVisualizations(_config.ProjectHandle), _config.ProjectHandle))
				{
					// Setting Parent attaches the node; the returned sequence is lazy, so the
					// folder tree is only built while this loop enumerates it.
					rootItem.Parent = projectNode;
				}

				// namespace tree
				foreach (VisuNodeNamespace rootNamespace in GetNamespaceNodeTree())
				{
					// In hierarchical mode libraries appear as a namespace tree nested by the
					// visualization paths; in flat mode each reachable library becomes one
					// namespace node directly under the roots.
					_rootNodes.Add(rootNamespace);
				}
            }
			else
            {
                // flat node tree
				foreach (VisuNode item in GetProjectVisualizations(_config.ProjectHandle))
				{
					item.Parent = projectNode;
				}

				// libraries
				_rootNodes.AddRange(GetReachableLibNodes());
            }
		}

		private IEnumerable<VisuNodeBase> HierarchifyNodesFromProject(IEnumerable<VisuNode> nodes, int projectHandle)
        {
            Debug.Assert(nodes != null, "nodes != null");

            // generate tree structure for project       
            var topLevelNodes = new LList<VisuNode>();
            var uiRootFolders = new LList<VisuNodeFolder>();
            var svnodes2folder = new LDictionary<ISVNode, VisuNodeFolder>();

			foreach (VisuNode visuNode in nodes)
            {
                // retrieve structured view for this object
                // (every visualization on top-level or within an application on the PLC has its structured view in SVGROUP_DEVS;
                // for every other visualization, the SV is in SVGROUP_POUS) 
                IStructuredView structView = DeriveStructuredView(visuNode);
                Debug.Assert(structView != null, "sv != null");
                var pouNode = structView.GetNode(visuNode.MetaObjectStub.ObjectGuid);
				
				// StructuredView can be professional view
				if (pouNode.Parent == null || !pouNode.Parent.IsFolder)
                {
					topLevelNodes.Add(visuNode);
                    continue;
                }

				// Folders are created lazily from the visualization upward, so only folders that
				// hold at least one visualization, directly or through subfolders, appear.
				var folderNode = GetFolderNodeRecursively(structView, pouNode.Parent, svnodes2folder, uiRootFolders);
				Debug.Assert(folderNode != null, "folderNode != null");
				visuNode.Parent = folderNode;
			}

            // Top-level visualizations are yielded before the root folders.
            foreach (VisuNode visuNode in topLevelNodes)
            {
                yield return visuNode;
            }

            // only folders containing visualizations have been created
            foreach (VisuNodeFolder rootFolder in uiRootFolders)
            {
                yield return rootFolder;
            }
        }

        VisuNodeFolder GetFolderNodeRecursively(IStructuredView sv, ISVNode folderNode,
            LDictionary<ISVNode, VisuNodeFolder> svnodes2folder, LList<VisuNodeFolder> rootFolders)
        {
            Debug.Assert(sv != null, "sv != null");
            Debug.Assert(folderNode != null && folderNode.IsFolder, "folderNode != null && folderNode.IsFolder");
            Debug.Assert(svnodes2folder != null, "svnodes2folder != null");
            Debug.Assert(rootFolders != null, "rootFolders != null");

            VisuNodeFolder visuNode;
            // Each structured-view folder maps to one UI folder, so siblings share the same folder
            // node and ancestors are built once.
            if (svnodes2folder.TryGetValue(folderNode, out visuNode))
            {
                return visuNode; // TryGetValue got it
            }

            VisuNodeFolder uiFolder = new VisuNodeFolder(folderNode);
            // Registered before recursing into the parent so the mapping holds even if the
            // ancestor walk revisits this folder.
            svnodes2folder.Add(folderNode, uiFolder);

            if (folderNode.Parent != null && folderNode.Parent.IsFolder) // recursion for ancestors
            {
                var visuParent = GetFolderNodeRecursively(sv, folderNode.Parent, svnodes2folder, rootFolders);
                Debug.Assert(visuParent != null, "visuParent != null");
                uiFolder.Parent = visuParent;
            }
            else
            {
                rootFolders.Add(uiFolder); // no parent -> root node
            }

            return uiFolder;
        }

        /// <summary>
        ///  Structured view for visualization where the UI has been added on the PLC: group DEVS
        ///  Default, if no visu is on the PLC: group POUS.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private IStructuredView DeriveStructuredView(VisuNode node)
        {
            Debug.Assert(node != null, "node != null");

            // A visualization with no parent object sits at project top level and is placed
            // through the POU view; anything with a parent object, such as one below an
            // application, is placed through the device view.
            if (node.MetaObjectStub.ParentObjectGuid == Guid.Empty)
            {
                // visualization directly below project
                return APEnvironment.ObjectMgr.GetStructuredView(
                    node.MetaObjectStub.ProjectHandle, Guids.StructuredViewPous);
            }

            return APEnvironment.ObjectMgr.GetStructuredView(
                node.MetaObjectStub.ProjectHandle, Guids.StructuredViewDevices);
        }

        /// <summary>
        /// Computes a flat enumeration of visualizations located //in the project//, ie,
        /// visualizations in libraries may be reachable, but they don't show up here. Also,
        /// subvisualizations etc. are not counted.
        ///
        /// Does //NOT// compute a transitive closure of project-internal visualizations
        /// reachable from the project main application!
        /// </summary>
        /// <param name="projectHandle">The project whose visualizations are computed.</param> 
        private IEnumerable<VisuNode> GetProjectVisualizations(int projectHandle)
        {
			// Membership test only; the order of these parents matters only in
			// DisambiguifyVisuNodes, which asks for the sequence again.
			var allowedParents = new HashSet<Guid>(GetAllowedParentObjectsInOrder(projectHandle));
			// does //NOT// compute a transitive closure of project-internal visu

			var nameToVisualization = new LDictionary<string, VisuNode>();
			// the following data structure is used to ensure stable output
			// Elem1_i pitches around a bit if elem1_i can be found either in folder A or in folder B
			var nameToAmbigousVisus = new LDictionary<string, List<VisuNode>>();

			// retrieve all visualizations of the project
			foreach (var guid in APEnvironment.ObjectMgr.GetAllObjects(projectHandle))
            {
				var metaObj = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
				if (Utilities.IsHiddenInternalVisualization(metaObj))
					continue;

				bool includeObject = false;

				if (_config.IncludeVisus && allowedParents.Contains(metaObj.ParentObjectGuid) && typeof(IVisualObject).IsAssignableFrom(metaObj.ObjectType) &&  _config.DisplayNode(new VisuNode(metaObj)))
					includeObject = true;
				// Image pools skip the allowed-parent and DisplayNode checks, so an image pool
				// anywhere in the project is listed, and it still takes part in the name clash
				// handling below.
				if (!includeObject && _config.IncludeImagePools && typeof(IImagePoolObject).IsAssignableFrom(metaObj.ObjectType))
					// no restriction for image pools
					includeObject = true;

				if (includeObject)
				{
					VisuNode firstVisuWithThatName;
					// A name seen once sits in nameToVisualization; from its second occurrence on
					// it lives only in nameToAmbigousVisus, so the second check catches the third
					// and later duplicates after the first entry has been removed.
					if (nameToVisualization.TryGetValue(metaObj.Name, out firstVisuWithThatName) ||
						nameToAmbigousVisus.ContainsKey(metaObj.Name))
					{
						// ensure stable output: when cleaning up, the nameToVisualization dict
						// will have matching content on all clients
						nameToVisualization.Remove(metaObj.Name);

						List<VisuNode> ambigousVisusWithThatName;
						if (!nameToAmbigousVisus.TryGetValue(metaObj.Name, out ambigousVisusWithThatName))
						{
							ambigousVisusWithThatName = new List<VisuNode>();
							nameToAmbigousVisus.Add(metaObj.Name, ambigousVisusWithThatName);

							// add the first one
							Debug.Assert(firstVisuWithThatName != null, "firstVisuWithThatName != null");
							// Only reached on the second occurrence of a name, when
							// firstVisuWithThatName was set by TryGetValue; later occurrences find
							// the list already present and skip this.
							ambigousVisusWithThatName.Add(firstVisuWithThatName);
						}

						// add the current one to the ambigousVisus list
						ambigousVisusWithThatName.Add(
							typeof(IVisualObject).IsAssignableFrom(metaObj.ObjectType)
								? new VisuNode(metaObj)
								: new ImagePoolNode(metaObj));
					}
					else   // initial case
					{
						nameToVisualization.Add(metaObj.Name, typeof(IVisualObject).IsAssignableFrom(metaObj.ObjectType)
								? new VisuNode(metaObj)
								: new ImagePoolNode(metaObj));
					}
				}
			}

			// now return the visualizations
			var result = new List<VisuNode>(nameToVisualization.Count);
			result.AddRange(nameToVisualization.Values);

			// disambiguify: for every ambiguous name, take the visualization
			// whose parent comes first in the order of allowed parents
			if (nameToAmbigousVisus.Count > 0)
			{
				// Each ambiguous name contributes exactly one node, so a name never appears twice
				// in the result even when several folders or applications hold it.
				result.AddRange(DisambiguifyVisuNodes(nameToAmbigousVisus, projectHandle));
			}

			return result;
		}

		private IEnumerable<VisuNode> DisambiguifyVisuNodes(
			LDictionary<string, List<VisuNode>> name2ambigousVisus, int projectHandle)
		{
			Debug.Assert(name2ambigousVisus.Count > 0, "name2ambigousVisus.Count > 0");
			var allowedParents = GetAllowedParentObjectsInOrder(projectHandle);
			foreach (var visuNodes in name2ambigousVisus.Values)
			{
				// Index is the position of the node's parent in the allowed-parent order; a parent
				// not in that order gets the count of allowed parents, so it loses to any listed
				// one. On equal index the node met first in the list wins, because the comparison
				// is strict.
				int minIndex = int.MaxValue;
				VisuNode minVisu = null;
				foreach (var visuNode in visuNodes)
				{
					int index = 0;
					foreach (var allowedParentGuid in allowedParents)
					{
						if (visuNode.MetaObjectStub.ParentObjectGuid == allowedParentGuid)
							break;
						index++;
					}
					if (index < minIndex)
					{
						minIndex = index;
						minVisu = visuNode;
					}
				}
				Debug.Assert(minVisu != null, "minVisu != null");
				yield return minVisu;
			}
		}

		private IEnumerable<Guid> GetAllowedParentObjectsInOrder(int projectHandle)
        {
			// allowed parents, in that order
			if (projectHandle == _config.ProjectHandle && _config.ApplicationGuid != Guid.Empty)
			{
				// start with the parent application and its device
				var metaObj = APEnvironment.ObjectMgr.GetMetaObjectStub(_config.ProjectHandle, _config.ApplicationGuid);
				// Walks up from the active application while the objects are applications, e.g.
				// sub-application, then application, so the closest application ranks first; the
				// walk stops at the first non-application parent such as the device.
				while (typeof(IApplicationObject).IsAssignableFrom(metaObj.ObjectType))
				{
					yield return metaObj.ObjectGuid;
					if (metaObj.ParentObjectGuid == Guid.Empty)
						break;
					metaObj = APEnvironment.ObjectMgr.GetMetaObjectStub(_config.ProjectHandle, metaObj.ParentObjectGuid);
				}
			}
			// finally the top level of the project
			yield return Guid.Empty;
		}

		private IEnumerable<VisuNodeBase> GetReachableLibNodes()
        {
			var dummyNode = new SentinelLibItem(GetLibMans());
			var lib2UsedProject = new Dictionary<int, TemporaryLibItem>();
			// Fills lib2UsedProject with every library project reachable through the library
			// managers, each project handle once.
			dummyNode.CollectUsedProjects(lib2UsedProject);
			foreach (int libProjectHandle in lib2UsedProject.Keys)
			{
				var libVisus = GetProjectVisualizations(libProjectHandle);
				Debug.Assert(libVisus != null, "libVisus != null");
				// If there are no visus, skip the creation of a node for this library
				if (Fun.IsEmpty(libVisus))
					continue;

				var libNode = new VisuNodeNamespace(lib2UsedProject[libProjectHandle].Namespace, libProjectHandle);
				foreach (VisuNode visu in libVisus)
				{
					visu.Parent = libNode;
					libNode.AddChild(visu);
				}
				yield return libNode;
			}
		}

		private IEnumerable<VisuNodeNamespace> GetNamespaceNodeTree()
        {
			var lmos = GetLibMans();
			var lib2UsedProject = new Dictionary<int, TemporaryLibItem>();
			// filling in and computing reachability along the way
			var dummyNode = new SentinelLibItem(lmos);
			dummyNode.CollectUsedProjects(lib2UsedProject);
			// lib2UsedProject.Keys now include the project handles of all libs reachable from within this project
			var cachingSearchHelper = APEnvironment.CreateCachingVisualizationAlgorithmHelper();
			foreach (int libProjectHandle in lib2UsedProject.Keys)
			{
				var libVisus = GetProjectVisualizations(libProjectHandle);
				Debug.Assert(libVisus != null, "libVisus != null");
				// If there are no visus, skip the creation of the library tree on this node
				if (!Fun.IsEmpty(libVisus))
				{
					// Only the first visualization's path is used to place the whole library, so
					// all visualizations of one library project land under the same namespace
					// node.
					var first = Fun.First(libVisus);
					Debug.Assert(first != null, "first != null");
					string path = null;
					if (typeof(IImagePoolObject).IsAssignableFrom(first.MetaObjectStub.ObjectType))
					{
						path = cachingSearchHelper.GetObjectPathWithContext(
							first.MetaObjectStub.ProjectHandle, first.MetaObjectStub.ObjectGuid, _config.ProjectHandle,
							_config.ApplicationGuid);
					}
					else
					{
						path = cachingSearchHelper.GetVisualizationPathWithContext(
							first.MetaObjectStub.ProjectHandle, first.MetaObjectStub.ObjectGuid, _config.ProjectHandle,
							_config.ApplicationGuid);
					}
					Debug.Assert(path != null, "path != null");
					// The path is dotted with the visualization name as its last token; the
					// preceding tokens are namespaces walked from the sentinel, e.g.
					// "Lib1.Lib11.Visu111" leads to the item for Lib11.
					string[] pathTokens = path.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
					Debug.Assert(pathTokens.Length > 1, "pathTokens.Length > 1");
					// attach the libVisus at the correct location
					TemporaryLibItemBase resultingNode = dummyNode;
					for (int i = 0; i < pathTokens.Length - 1; i++)
					{
						resultingNode = resultingNode.GetByNamespace(pathTokens[i]);
					}
					var libNode = resultingNode as TemporaryLibItem;
					Debug.Assert(libNode != null, "resultingNode != null");
					// Every token before the last must name an existing child item, or
					// GetByNamespace fails its assertion and throws on the dictionary lookup.
					libNode.AssignReferencedVisualizations(HierarchifyNodesFromProject(libVisus, libProjectHandle));
				}
			}

			// Namespace nodes are created only for items that end up with visualizations somewhere
			// below them.
			return dummyNode.CreateNamespaceNodesIfNecessary();
		}

		private IEnumerable<ILibManObject6> GetLibMans()
		{
			foreach (var id in GetAllowedParentObjectsInOrder(_config.ProjectHandle))
			{
				// Guid.Empty stands for the project top level, where library managers are the
				// objects without a parent; for applications only their direct children are
				// searched.
				if (id != Guid.Empty)
				{
					var metaObj = APEnvironment.ObjectMgr.GetMetaObjectStub(_config.ProjectHandle, id);
					foreach (var guid in metaObj.SubObjectGuids)
					{
						var metaObj2 = APEnvironment.ObjectMgr.GetMetaObjectStub(_config.ProjectHandle, guid);
						if (typeof(ILibManObject6).IsAssignableFrom(metaObj2.ObjectType))
						{
							yield return (ILibManObject6)APEnvironment.ObjectMgr.GetObjectToRead(_config.ProjectHandle, guid).Object;
						}
					}
				}
				else // (id == Guid.Empty)
				{
                    var allObjects = APEnvironment.ObjectMgr.GetAllObjects(_config.ProjectHandle);
                    foreach (var guid in allObjects)
                    {
                        var metaObj2 = APEnvironment.ObjectMgr.GetMetaObjectStub(_config.ProjectHandle, guid);
                        if (metaObj2.ParentObjectGuid == Guid.Empty &&
							typeof(ILibManObject6).IsAssignableFrom(metaObj2.ObjectType))
						{
							yield return (ILibManObject6)APEnvironment.ObjectMgr.GetObjectToRead(_config.ProjectHandle, guid).Object;
						}
                    }
                }
			}
		}

        /// <summary>
        /// Pre-tree crawling filling-in step: store all libman objects and their children (and recursively they children’s children)
        /// in the structure TemporaryLibItem
        /// </summary>
        [DebuggerDisplay("TemporaryLibItemBase: ChildCount {_namespace2childLib.Count}")]
		private abstract class TemporaryLibItemBase
		{
			protected readonly Dictionary<string, TemporaryLibItem> _namespace2childLib =
				new Dictionary<string, TemporaryLibItem>();

			protected TemporaryLibItemBase()
			{

			}

			/// <summary>
			/// Implement "recursion-guard" by skipping libs already exploited
			/// </summary>
			/// <param name="projectHandles2libItem"></param>
			internal abstract void CollectUsedProjects(Dictionary<int, TemporaryLibItem> projectHandles2libItem);

			internal TemporaryLibItem GetByNamespace(string st)
			{
				Debug.Assert(_namespace2childLib.ContainsKey(st), "_namespace2childLib.ContainsKey(st)");
				return _namespace2childLib[st];
			}

		}

		/// Removes unreachable libraries from the list of libraries with visualizations
		/// Keeps information on the reachable nodes
		/// so that future processing steps know where to add what nodes
		private class SentinelLibItem : TemporaryLibItemBase
		{
			internal SentinelLibItem(IEnumerable<ILibManObject6> libmans)  // the library managers in the project handle
				: base()
			{
				Debug.Assert(libmans != null, "libmans != null");
				var libid2projectHandle = FillLib2ProjectDict();

				foreach (var lmo6 in libmans)
				{
					// LibManObject::GetLibraryHierarchy returns the "disambiguified" visu library hierarchy: use it
					// Thus we also don't need to test if the lmos are allowed parents.
					var libHierarchy = lmo6.GetLibraryHierarchy();  // this does not return null
					foreach (var item in libHierarchy)
					{
						if (item.ManagedLibrary == null)
							continue;
						int refProjectHandle;
						// Library projects are matched by display name against open library
						// project ids, case-insensitively; libraries that are not open as projects
						// are skipped.
						if (libid2projectHandle.TryGetValue(item.ManagedLibrary.DisplayName, out refProjectHandle))
						{
							var ni = new TemporaryLibItem(item, lmo6, refProjectHandle, libid2projectHandle);
							// On a namespace clash between library managers the first one wins;
							// the order of the managers follows the allowed-parent order.
							if (!_namespace2childLib.ContainsKey(ni.Namespace))
								_namespace2childLib.Add(ni.Namespace, ni);
						}
					}
				}
			}

			internal IEnumerable<VisuNodeNamespace> CreateNamespaceNodesIfNecessary()
			{
				foreach (TemporaryLibItem libitem in _namespace2childLib.Values)
				{
					var nn = libitem.CreateNamespaceNodeIfNecessary();
					if (nn != null)
						yield return nn;
				}
			}

			internal override void CollectUsedProjects(Dictionary<int, TemporaryLibItem> projectHandles2libItem)
			{
				foreach (var v in _namespace2childLib.Values)
				{
					v.CollectUsedProjects(projectHandles2libItem);
				}
			}

			/// <summary>
			/// Maps the ids of all open library projects to their project handles.
			/// </summary>
			private static LDictionary<string, int> FillLib2ProjectDict()
			{
				var lib2ProjectDict = new LDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
				foreach (var proj in APEnvironment.Engine.Projects.Projects)
				{
					if (proj.Library)
					{
						// With duplicate ids ignoring case, the later project overwrites the
						// earlier handle.
						lib2ProjectDict[proj.Id] = proj.Handle;

					}
				}
				return lib2ProjectDict;
			}
		}

		/// Calculates transitively, which namespaces (represented by TemporaryLibItem) can reach visualizations.
        /// This uses the visualPath to embed the namespaces appropriately.
        /// How the libmans file system looks internally:
        /// * (invisible) root
        /// * Lib1 / Lib11 / Visu111
        /// * Lib2 / Visu21
        ///
        /// To yield efficiency, we want the file system to look like this:
		/// * (invisible) root
		/// * Lib1 / Lib11 / Lib111 / Visu1111
		/// * Lib2 / Visu21
		///
		/// This is done by injecting the additional namespaces in the middle.
		[DebuggerDisplay("TemporaryLibItem: Namespace {_namespace}, Project {_projectHandle}")]
		private class TemporaryLibItem : TemporaryLibItemBase
		{
			private readonly ILibManObject6 _lmo;  // the library manager for the to-be-parsed project. Should // only // be used to calculate the correct namespace.
			private readonly ILibManNode _node;
			private readonly int _projectHandle;
			private readonly string _namespace;

			private IEnumerable<VisuNodeBase> _referencedVisualizations;  // this item's (or its children's) visualizations

			internal TemporaryLibItem(ILibManNode node, ILibManObject6 lmo, int libProjectHandle,
				LDictionary<string, int> libid2projectHandle)
			{
				Debug.Assert(node != null, "node != null");
				Debug.Assert(lmo != null, "lmo != null");
				Debug.Assert(libid2projectHandle != null, "libid2projectHandle != null");
				Debug.Assert(libProjectHandle != 0, "libProjectHandle != 0");

				_node = node;
				_lmo = lmo;
				_projectHandle = libProjectHandle;

				var item = _lmo.Find(_node.Id);
				Debug.Assert(item != null, "item != null");
				_namespace = item.Namespace;

				Recurse(libid2projectHandle);
			}

			private void Recurse(LDictionary<string, int> libid2projectHandle)
			{
				// A node marked as a recursion node is a repeat within the hierarchy, so its
				// children are not expanded again, which stops cyclic references from recursing
				// forever.
				if (_node.RecursionNode != null)
					// this node is already part of the sub-tree, continue with next
					return;

				foreach (ILibManNode libRef in _node.ChildNodes)
				{
					if (libRef.ManagedLibrary == null)
						continue;
					int refProjectHandle;
					if (libid2projectHandle.TryGetValue(libRef.ManagedLibrary.DisplayName, out refProjectHandle))
					{
						var ni = new TemporaryLibItem(libRef, _lmo, refProjectHandle, libid2projectHandle);
						// Unlike the sentinel, a later child with the same namespace replaces the
						// earlier one.
						_namespace2childLib[ni.Namespace] = ni;
					}
				}
			}

			internal string Namespace
			{
				get
				{
					return _namespace;
				}
			}

			internal void AssignReferencedVisualizations(IEnumerable<VisuNodeBase> visus)
			{
				_referencedVisualizations = visus;
			}

			/// <summary>
			/// Implement "recursion-guard" by skipping libs already exploited
			/// </summary>
			/// <param name="projectHandles2libItem"></param>
			internal override void CollectUsedProjects(Dictionary<int, TemporaryLibItem> projectHandles2libItem)
			{
				// One item per library project: a project reached again through another path keeps
				// its first item and is not descended into again.
				if (projectHandles2libItem.ContainsKey(_projectHandle))
					// this node is already part of the sub-tree, continue with next
					return;
				projectHandles2libItem.Add(_projectHandle, this);

				foreach (var v in _namespace2childLib.Values)
				{
					v.CollectUsedProjects(projectHandles2libItem);
				}
			}

			internal VisuNodeNamespace CreateNamespaceNodeIfNecessary()
			{
				VisuNodeNamespace resultNode = null;

				foreach (VisuNodeBase child in GetChildNodesIfNecessary())
				{
					if (resultNode == null)
						resultNode = new VisuNodeNamespace(_namespace, _projectHandle);
					child.Parent = resultNode;
				}

				return resultNode;
			}

			private IEnumerable<VisuNodeBase> GetChildNodesIfNecessary()   // recursion function
			{
				// Null when no visualizations were assigned to this item; its children may still
				// produce nodes.
				if (_referencedVisualizations != null)
				{
					foreach (var child in _referencedVisualizations)
					{
						yield return child;
					}
				}
				foreach (TemporaryLibItem libitem in _namespace2childLib.Values)
				{
					var nn = libitem.CreateNamespaceNodeIfNecessary();
					if (nn != null)
						yield return nn;
				}
			}
		}
    }
}
