/*
 * Reacts to events from the object manager, the project structure, the language model, the
 * compiler version manager, styles, devices and commands, and keeps visualization objects,
 * visualization managers and clients consistent with them. VisualObjectEventWatcher subscribes to
 * all of these once, in OnAllSystemInstancesAvailable. On each primary project switch it creates
 * per-project helpers that listen to structure changes and path changes, and these detach
 * themselves when that project stops being primary. Two pieces of state are shared across the
 * handlers: a table of interface text snapshots per visualization, used to detect interface
 * changes, and a static per-manager dictionary of constraint checker caches. Both are cleared
 * before each primary project switch and rebuilt from the objects loaded or found afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Utilities;
using System.Diagnostics;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElem.Resolver;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using PELTELOR.ElreVia.TraceObject;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.TextList;
using System.Collections;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// System instance that wires the visualization plug-in into host events. Its private nested
    /// helpers do the per-project work, and its own handlers route each event to the checks that
    /// concern it. It holds no project data itself beyond the interface table and the static
    /// caches, so every handler looks objects up again through the object manager by project handle
    /// and GUID.
    /// </summary>
    [SystemInterface("_3S.ElreVia.VisualObject.VisualObjectEventWatcher")]
    [TypeGuid("{DEEB9572-386C-4A41-8FE4-849B8B753AFE}")]
    internal class VisualObjectEventWatcher : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Common base for listeners on one project's structure. The constructor subscribes to that
        /// project's Changed event, and each subclass decides when to call Detach, based on the
        /// event it waits for.
        /// </summary>
        private abstract class ProjectStructureHandlerBase
        {
            /// <summary>
            /// Owning watcher, used by subclasses to call back into its add/move checks.
            /// </summary>
            protected VisualObjectEventWatcher _watcher;
            /// <summary>
            /// Structure of the single project this handler was created for; its ProjectHandle is
            /// also used to decide when to detach.
            /// </summary>
            protected IProjectStructure _ps;

            /// <summary>
            /// Implemented by subclasses to react to the change list of one structure event. It
            /// runs until Detach removes the subscription.
            /// </summary>
            protected abstract void HandleProjectStructurechange(object sender, PSChangedEventArgs e);

            /// <summary>
            /// Subscribes at construction time. The object stays alive through that subscription,
            /// so callers may create it with new and drop the reference.
            /// </summary>
            public ProjectStructureHandlerBase(VisualObjectEventWatcher watcher, IObjectManager8 objMgr, int projectHandle)
            {
                Debug.Assert(watcher != null, "watcher != null");
                Debug.Assert(objMgr != null, "objMgr != null");

                this._watcher = watcher;
                this._ps = objMgr.GetProjectStructure(projectHandle);
                Debug.Assert(this._ps != null, "_ps != null");

                // From here on every structure change of this project is routed to
                // HandleProjectStructurechange until Detach is called.
                this._ps.Changed += OnProjectStructureChanged;
            }

            private void OnProjectStructureChanged(object sender, PSChangedEventArgs e)
            {
                HandleProjectStructurechange(sender, e);
            }

            /// <summary>
            /// Removes the Changed subscription. A new delegate over the same instance method
            /// compares equal, so the handler added in the constructor is the one removed.
            /// </summary>
            protected void Detach()
            {
                this._ps.Changed -= OnProjectStructureChanged;
            }

            /// <summary>
            /// Flattens folders away, so callers see every non-folder node at or below a changed
            /// node. For example, a folder F holding node A and subfolder G holding node B yields
            /// [A, B], and a plain node yields just itself.
            /// </summary>
            protected IEnumerable<IPSNode> GetRootNodesIgnoringFolders(IPSNode root)
            {
                List<IPSNode> lst = new List<IPSNode>();
                GetRootNodesIgnoringFolders(root, lst);
                return lst;
            }

            private void GetRootNodesIgnoringFolders(IPSNode root, List<IPSNode> lst)
            {
                Debug.Assert(root != null, "root != null");
                Debug.Assert(lst != null, "lst != null");

                // Only folders are descended. The children of a non-folder node are not collected,
                // so an object's own sub-objects are never returned.
                if (root.IsFolder)
                {
                    foreach (IPSNode node in root.GetNodes())
                    {
                        GetRootNodesIgnoringFolders(node, lst);
                    }
                }
                else
                {
                    lst.Add(root);
                }
            }
        }

        /// <summary>
        /// Listens to one project while it is being converted or imported. Every visualization
        /// added there gets a visualization manager if it needs one. The handler removes itself
        /// once the conversion of its project has finished.
        /// </summary>
        private class ImportProjectStructureHandler : ProjectStructureHandlerBase
        {
            public ImportProjectStructureHandler(VisualObjectEventWatcher watcher, IObjectManager8 objMgr, int projectHandle)
                : base(watcher, objMgr, projectHandle)
            {
                ((IProjectConverterFactoryManager2)objMgr.ProjectConverterFactoryManager).AfterProjectConversion += new ProjectAfterImportEventHandler(OnAfterConversion);
            }

            /// <summary>
            /// Fires for every finished conversion, so the handle check keeps a conversion of
            /// another project from detaching this handler.
            /// </summary>
            private void OnAfterConversion(object sender, ProjectAfterImportEventArgs e)
            {
                if (_ps.ProjectHandle == e.ProjectHandle)
                {
                    Detach();
                    ((IProjectConverterFactoryManager2)APEnvironment.ObjectMgr.ProjectConverterFactoryManager).AfterProjectConversion -= new ProjectAfterImportEventHandler(OnAfterConversion);
                }
            }

            /// <summary>
            /// Only Add and Paste actions matter here. Each visual object found below the affected
            /// node is passed to VisuTaskUpdater.AddVisualManagerIfNeeded.
            /// </summary>
            protected override void HandleProjectStructurechange(object sender, PSChangedEventArgs e)
            {
                foreach (IPSChange change in e.Changes)
                {
                    if (change.Action == PSChangeAction.Add || change.Action == PSChangeAction.Paste)
                    {
                        foreach (IPSNode node in GetRootNodesIgnoringFolders(change.AffectedNode))
                        {
                            // Type test on the node's object type, so the object itself does not
                            // have to be loaded to decide.
                            if (typeof(IVisualObject).IsAssignableFrom(node.ObjectType))
                            {
                                VisuTaskUpdater updater = new VisuTaskUpdater(node.ProjectHandle, node.ObjectGuid);
                                updater.AddVisualManagerIfNeeded();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Listens to the structure of the current primary project. It sets up managers, clients,
        /// tasks and libraries when objects are added, pasted or set, and detaches when another
        /// project becomes primary.
        /// </summary>
        private class PrimaryProjectProjectStructureHandler : ProjectStructureHandlerBase
        {
            public PrimaryProjectProjectStructureHandler(VisualObjectEventWatcher watcher, IObjectManager8 objMgr, int projectHandle)
                : base(watcher, objMgr, projectHandle)
            {
                APEnvironment.Engine.Projects.PrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(OnPrimaryProjectSwitched);
            }

            /// <summary>
            /// Detaches only when the project being left is the one this handler watches. When
            /// there is no old project, or a different one, it stays subscribed.
            /// </summary>
            private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
            {
                if (oldProject != null)
                {
                    if (oldProject.Handle == _ps.ProjectHandle)
                    {
                        Detach();
                        APEnvironment.Engine.Projects.PrimaryProjectSwitched -= new PrimaryProjectSwitchedEventHandler(OnPrimaryProjectSwitched);
                    }
                }
            }

            protected override void HandleProjectStructurechange(object sender, PSChangedEventArgs e)
            {
                PSChangedEventArgs2 ex = e as PSChangedEventArgs2;
                // Changes replayed by undo are skipped entirely, so undo restores objects without
                // new tasks or libraries being added again. This check only works when the args
                // are PSChangedEventArgs2; with plain args, undo changes are processed like any
                // others.
                if (ex != null && APEnvironment.ObjectMgr.GetUndoManager(ex.ProjectHandle).InUndo)
                {
                    return;
                }

                foreach (IPSChange change in e.Changes)
                {
                    if (change.Action == PSChangeAction.Add || change.Action == PSChangeAction.Paste)
                    {
                        foreach (IPSNode node in GetRootNodesIgnoringFolders(change.AffectedNode))
                        {
                            // Order of the type tests matters: a type that is both a manager and a
                            // client, or a manager and a visual object, is handled only by the
                            // first matching branch.
                            if (typeof(IVisualManagerObject).IsAssignableFrom(node.ObjectType))
                            {
                                _watcher.CheckVisualizationManagerAddedOrMoved(node.ProjectHandle, node.ObjectGuid);
                                AddVisuTaskIfNecessary(node.ProjectHandle, node.ObjectGuid);
                            }
                            else if (typeof(IVisualizationClientObject).IsAssignableFrom(node.ObjectType))
                            {
                                _watcher.CheckVisualizationClientAddedOrMoved(node.ProjectHandle, node.ObjectGuid);
                                AddVisuTaskIfNecessary(node.ProjectHandle, node.ObjectGuid);
                            }
                            else if (typeof(IVisualObject).IsAssignableFrom(node.ObjectType))
                            {
                                // Visualizations get only the ProjectModifications tasks here. The
                                // internal updates (interface snapshot, owning GUIDs, text ids)
                                // are run by OnObjectAdded with VisuInternalUpdates.
                                _watcher.CheckVisualizationAddedOrMoved(node.ProjectHandle, node.ObjectGuid,
                                    VisuAddedOrMovedTasks.ProjectModifications);
                            }
                        }
                    }
                    else if (change.Action == PSChangeAction.Set)
                    {
                        // Set replaces an object. The first test uses the type recorded on the
                        // structure node, and the second re-reads the stub, so
                        // VisualizationClientModified runs only when the object is a client both
                        // by node and by current stub.
                        if (typeof(IVisualizationClientObject).IsAssignableFrom(change.AffectedNode.ObjectType))
                        {
                            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(
                                change.AffectedNode.ProjectHandle, change.AffectedNode.ObjectGuid);

                            if (typeof(IVisualizationClientObject).IsAssignableFrom(mos.ObjectType))
                            {
                                VisualModeHelperUtilities.VisualizationClientModified(mos);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Needs a primary project and an application above the object. When GetApplicationGuid
            /// yields Guid.Empty, for example for an object outside any application, no task is
            /// touched.
            /// </summary>
            private void AddVisuTaskIfNecessary(int nProjectHandle, Guid gdObject)
            {
                if (APEnvironment.Engine.Projects.PrimaryProject != null)
                {
                    Guid gdApplication = Utilities.GetApplicationGuid(nProjectHandle, gdObject);
                    if (gdApplication != Guid.Empty)
                    {
                        VisuTaskUpdater taskUpdater = VisuTaskUpdater.FromApplication(nProjectHandle, gdApplication);
                        taskUpdater.AddVisuTaskIfNeeded();
                    }
                }
            }
        }

        /// <summary>
        /// Stores, per visualization, a snapshot of its interface text so a later modification can
        /// be classified as an interface change or not. Entries are keyed by project handle plus
        /// object GUID, so the same GUID in two projects gives two entries.
        /// </summary>
        private class VisualObjectInterfacesTable
        {
            /// <summary>
            /// Composite dictionary key. Equals and GetHashCode are overridden so two separately
            /// created keys with the same handle and GUID find the same entry.
            /// </summary>
            private class TableKey
            {
                private int _nProjectHandle;
                private Guid _gdObject;

                public TableKey(int nProjectHandle, Guid gdObject)
                {
                    this._nProjectHandle = nProjectHandle;
                    this._gdObject = gdObject;
                }

                public int ProjectHandle
                {
                    get { return this._nProjectHandle; }
                }

                /// <summary>
                /// Equal only to another TableKey with the same handle and the same GUID; any other
                /// object, including null, compares unequal.
                /// </summary>
                public override bool Equals(object obj)
                {
                    if (obj is TableKey)
                    {
                        TableKey key = (TableKey) obj;
                        return _nProjectHandle == key._nProjectHandle && _gdObject == key._gdObject;
                    }

                    return false;
                }

                public override int GetHashCode()
                {
                    // XOR of both hashes. Equal keys give equal hashes, which is all the
                    // dictionary needs.
                    return _nProjectHandle.GetHashCode() ^ _gdObject.GetHashCode();
                }
            }

            /// <summary>
            /// Takes a snapshot of an interface document in Initialize and later compares a current
            /// document against it.
            /// </summary>
            private interface IInterfaceChangesDetector
            {
                void Initialize(ITextDocument itf);
                bool InterfaceEquals(ITextDocument itfNow);
            }

            /// <summary>
            /// Compares interfaces by their full text.
            /// </summary>
            private class PlainTextInterfaceChangesDetector : IInterfaceChangesDetector
            {
                private string _stItfOld = null;

                #region IInterfaceChangesDetector Members

                public void Initialize(ITextDocument itf)
                {
                    Debug.Assert(itf != null);
                    _stItfOld = itf.Text;
                }

                public bool InterfaceEquals(ITextDocument itfNow)
                {
                    Debug.Assert(itfNow != null);
                    // Ordinal comparison that ignores case, so changing only letter case, for
                    // example "x : INT" to "X : int", counts as equal and is not reported as an
                    // interface change.
                    return string.Compare(_stItfOld, itfNow.Text, StringComparison.OrdinalIgnoreCase) == 0;
                }

                #endregion
            }

            /// <summary>
            /// One detector per visualization; an entry is replaced rather than added again when
            /// the same visualization is recorded twice.
            /// </summary>
            private Dictionary<TableKey, IInterfaceChangesDetector> _table =
                new Dictionary<TableKey, IInterfaceChangesDetector>();

            /// <summary>
            /// Loads the visualization for reading and stores a fresh snapshot of its Interface,
            /// replacing any earlier one for the same key.
            /// </summary>
            public void AddVisualization(IMetaObjectStub mosVis)
            {
                IVisualObject vo = GetVisualObjectByMetaObjectStub(mosVis);
                _table[new TableKey(mosVis.ProjectHandle, mosVis.ObjectGuid)] = GetChangesDetector(vo.Interface);
            }

            /// <summary>
            /// Compares the current Interface text with the stored snapshot.
            /// </summary>
            public bool IsInterfaceChanged(IMetaObjectStub mosVis)
            {
                IInterfaceChangesDetector detector = null;
                if (!_table.TryGetValue(new TableKey(mosVis.ProjectHandle, mosVis.ObjectGuid), out detector))
                {
                    // A visualization with no snapshot, for example one never loaded or already
                    // removed, is reported as changed.
                    return true;
                }

                IVisualObject vo = GetVisualObjectByMetaObjectStub(mosVis);

                return !detector.InterfaceEquals(vo.Interface);
            }

            /// <summary>
            /// Keeps only entries of the given project handle. When called with -1 (no new
            /// project), only entries whose handle is -1 survive.
            /// </summary>
            public void Clear(int nNewProjectHandle)
            {
                List<TableKey> lst = new List<TableKey>();
                foreach (KeyValuePair<TableKey, IInterfaceChangesDetector> pair in _table)
                {
                    if (pair.Key.ProjectHandle != nNewProjectHandle)
                    {
                        lst.Add(pair.Key);
                    }
                }

                // Keys are collected first and removed in a second pass, because a Dictionary must
                // not be modified while it is being enumerated.
                foreach (TableKey key in lst)
                {
                    _table.Remove(key);
                }
            }

            /// <summary>
            /// Re-snapshots after a reported change so the same edit is not reported again on the
            /// next modification.
            /// </summary>
            public void UpdateVisualization(IMetaObjectStub mosVis)
            {
                AddVisualization(mosVis);
            }

            public void RemoveVisualization(int nProjectHandle, Guid gdVisu)
            {
                _table.Remove(new TableKey(nProjectHandle, gdVisu));
            }

            /// <summary>
            /// Reads through GetObjectToRead, so no modify lock is taken for taking or comparing
            /// snapshots.
            /// </summary>
            private IVisualObject GetVisualObjectByMetaObjectStub(IMetaObjectStub mos)
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
                Debug.Assert(mo != null);
                Debug.Assert(mo.Object is IVisualObject);
                return (IVisualObject) mo.Object;
            }

            private IInterfaceChangesDetector GetChangesDetector(ITextDocument itf)
            {
                Debug.Assert(itf != null);
                PlainTextInterfaceChangesDetector detector = new PlainTextInterfaceChangesDetector();
                detector.Initialize(itf);
                return detector;
            }
        }

        /// <summary>
        /// Watches the primary project's path and calls
        /// VisualModeHelperUtilities.ProjectBecameLibrary when the project is saved under a library
        /// extension for the first time.
        /// </summary>
        private class ProjectPathHelper
        {
            private string _oldPath;
            private readonly int _projectHandle;
            private readonly System.Runtime.InteropServices.GCHandle _handle;

            internal ProjectPathHelper(IProject pro)
            {
                Debug.Assert(pro != null, "pro != null");

                this._oldPath = pro.Path;
                this._projectHandle = pro.Handle;
                // A normal GCHandle keeps this instance reachable even though the creator drops
                // its reference. It is freed when the primary project switches away from this
                // project.
                _handle = System.Runtime.InteropServices.GCHandle.Alloc(this, System.Runtime.InteropServices.GCHandleType.Normal);

                pro.PathChanged += new ProjectChangedEventHandler(this.PathChanged);
                APEnvironment.Engine.Projects.PrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(PrimaryProjectSwitched);
            }

            /// <summary>
            /// Cleanup runs only for the project this helper was created for. It unsubscribes both
            /// events and frees the GCHandle so the instance can be collected.
            /// </summary>
            private void PrimaryProjectSwitched(IProject oldProject, IProject newProject)
            {
                if (oldProject != null && oldProject.Handle == _projectHandle)
                {
                    oldProject.PathChanged -= new ProjectChangedEventHandler(this.PathChanged);
                    APEnvironment.Engine.Projects.PrimaryProjectSwitched -= new PrimaryProjectSwitchedEventHandler(PrimaryProjectSwitched);
                    _handle.Free();
                }
            }

            /// <summary>
            /// The new path is compared with the path captured at construction.
            /// </summary>
            private void PathChanged(IProject project)
            {
                Debug.Assert(project != null, "project != null");

                // Fires only on a transition into a library. For example, "a.project" to
                // "a.library" calls ProjectBecameLibrary, while "a.library" to "b.library" does
                // not, because the old path already was one.
                if (project.Path != _oldPath && IsLibrary(project.Path) && !IsLibrary(_oldPath))
                {
                    VisualModeHelperUtilities.ProjectBecameLibrary(project.Handle);
                }
            }

            private bool IsLibrary(string path)
            {
                Debug.Assert(path != null, "path != null");

                // The extension is lowered with the invariant culture, so ".LIBRARY" also matches.
                return System.IO.Path.GetExtension(path).ToLowerInvariant() == ".library";
            }
        }

        /// <summary>
        /// Updates all visualization client backup data of storage profiles if
        /// an incompatibility could arise due to a plugin change.
        /// </summary>
        private class StorageProfileUpdater
        {
            #region UpgradeVersion

            /// <summary>
            /// One upgrade rule: the compiler version at which backup data changes, the plug-in
            /// version the storage profile must have at least, and the object types that are
            /// affected.
            /// </summary>
            private class UpgradeVersion
            {
                internal readonly Version CompilerVersion;
                internal readonly Version RequiredPluginVersion;
                internal readonly Type[] AffectedTypes;

                internal UpgradeVersion(Version compilerVersion, Version requiredPluginVersion, params Type[] affectedTypes)
                {
                    CompilerVersion = compilerVersion;
                    RequiredPluginVersion = requiredPluginVersion;
                    AffectedTypes = affectedTypes;
                }
            }

            #endregion

            /// <summary>
            /// Project whose storage profile is checked; set from the primary project handle by
            /// OnCompilerVersionChanging.
            /// </summary>
            private readonly int _projectHandle;

            /// <summary>
            /// Each entry contains the new plugin version number, the last
            /// compiler version (which compiles to backup data with that plugin
            /// version) and the types whose existence indicates an incompatibility.
            /// </summary>
            private readonly UpgradeVersion[] _upgradeCheckVersions = 
            {
                new UpgradeVersion(new Version(3, 5, 2, 0), new Version(3, 5, 2, 0), typeof(VisualManagerObject))
            };

            internal StorageProfileUpdater(int projectHandle)
            {
                _projectHandle = projectHandle;
            }

            /// <summary>
            /// Runs while the compiler version is changing and can cancel that change. When the
            /// profile pins an older plug-in version and the new compiler crosses a rule's version,
            /// the user is asked once to upgrade the profile and the affected objects are touched.
            /// </summary>
            internal void TryUpgradeIfNecessary(CompilerVersionChangingEventArgs args)
            {
                string err;
                Profile psCurrent;
                if (APEnvironment.ObjectMgr.GetProfile(_projectHandle, out psCurrent, out err))
                {
                    // Reads the constraint the profile holds for the fixed GUID. Only an exact
                    // version can be compared with a rule; a newest-version constraint leaves
                    // nothing to upgrade.
                    VersionConstraint vc = psCurrent.GetVersionConstraint(new Guid("{AFCD5446-4914-4fe7-BB78-9BFFEB70FD17}"));
                    if (vc is NewestVersionConstraint)
                    {
                        return; // We can't upgrade an open-versioned storage profile
                    }

                    // Any other constraint type, or null, makes evc null and nothing happens.
                    ExactVersionConstraint evc = vc as ExactVersionConstraint;
                    if (evc != null)
                    {
                        // Shared across all rules so the upgrade prompt appears at most once per
                        // compiler change, even when several rules match.
                        bool bConfirmOnce = false;

                        // Check all corner cases
                        foreach (UpgradeVersion uv in _upgradeCheckVersions)
                        {
                            if (args.NewCompilerVersion >= uv.CompilerVersion
                                && args.PreviousCompilerVersion < uv.CompilerVersion
                                && evc.Version < uv.RequiredPluginVersion)
                            {
                                List<IMetaObjectStub> lstAffected = GetUpgradeAffectedObjects(uv);
                                if (lstAffected.Count > 0)
                                {
                                    if (!bConfirmOnce)
                                    {
                                        bConfirmOnce = true;
                                        // The first affected object's GUID is passed along with
                                        // the project handle. Declining cancels the compiler
                                        // version change through args.Cancel, and the objects are
                                        // not touched.
                                        if (!APEnvironment.ObjectMgr.UpgradeStorageProfileWithUserInteraction(_projectHandle, lstAffected[0].ObjectGuid))
                                        {
                                            args.Cancel(new Exception(Strings.CancelledUpdateCompilerVersionDueToStorageProfile));
                                            return;
                                        }
                                    }
                                    // Touching happens for every matching rule with affected
                                    // objects, also after the first confirmation.
                                    TouchObjects(lstAffected);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Checks out and writes back each object with the touch flag. An object that cannot be
            /// checked out is skipped and the loop goes on with the next one.
            /// </summary>
            private void TouchObjects(List<IMetaObjectStub> affectedObjs)
            {
                Debug.Assert(affectedObjs != null, "affectedObjs != null");

                foreach (IMetaObjectStub mos in affectedObjs)
                {
                    IMetaObject mo = null;
                    try
                    {
                        mo = APEnvironment.ObjectMgr.GetObjectToModify(mos.ProjectHandle, mos.ObjectGuid);
                        // Nothing to do :)
                    }
                    catch
                    {
                        // just skip the visu
                    }
                    finally
                    {
                        if (mo != null)
                        {
                            APEnvironment.ObjectMgr.SetObject(mo, true/*touch*/);
                        }
                    }
                }
            }

            /// <summary>
            /// Collects every object of each affected type in the project; an object matching
            /// several types would appear once per type.
            /// </summary>
            private List<IMetaObjectStub> GetUpgradeAffectedObjects(UpgradeVersion version)
            {
                Debug.Assert(version != null, "version != null");

                List<IMetaObjectStub> lstAffected = new List<IMetaObjectStub>();
                foreach (Type type in version.AffectedTypes)
                {
                    lstAffected.AddRange(Utilities.FindObjectsByType(this._projectHandle, type));
                }
                return lstAffected;
            }
        }

        /// <summary>
        /// Interface snapshots used by the modified and removed handlers to decide whether a
        /// visualization's interface changed.
        /// </summary>
        private readonly VisualObjectInterfacesTable _interfacesTable = new VisualObjectInterfacesTable();
        /// <summary>
        /// Subscribers of VisualizationInterfaceChanged, kept in a WeakMulticastDelegate rather
        /// than a plain event field.
        /// </summary>
        private WeakMulticastDelegate _ehVisualizationInterfaceChanged;

        /// <summary>
        /// Constraint checker cache per visualization manager, keyed by the manager's object GUID
        /// only. It is static and therefore shared by all code using the accessors below.
        /// </summary>
        private static Dictionary<Guid, VisualConstraintCheckerCache> _visualManagerObjectErrorLists =
            new Dictionary<Guid, VisualConstraintCheckerCache>();
        /// <summary>
        /// Keys of error messages already shown during one message output pass; cleared at the
        /// start of each pass.
        /// </summary>
        private static LDictionary<string, bool> _duplicateMessages = new LDictionary<string, bool>();

        /// <summary>
        /// Called once all system instances exist, so the environment's managers can be used here.
        /// Subscriptions to optional interfaces (IProjects2, IProjectConverterFactoryManager2,
        /// ICommandManager3) are made only when the running instances implement them.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            APEnvironment.ObjectMgr.ObjectLoaded += new ObjectEventHandler(OnObjectMgr_ObjectLoaded);
            APEnvironment.ObjectMgr.ObjectAdding += new ObjectAddingEventHandler(OnObjectMgr_ObjectAdding);
            APEnvironment.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(OnObjectMgr_ObjectModified);
            APEnvironment.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(OnObjectMgr_ObjectRemoved);
            APEnvironment.ObjectMgr.ObjectModificationRequested += new ObjectCancelEventHandler(OnObjectMgr_ObjectModificationRequested);
            APEnvironment.ObjectMgr.ObjectRenaming += new ObjectRenamingEventHandler(OnObjectMgr_ObjectRenaming);
            APEnvironment.ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectAdded);

            APEnvironment.LanguageModelMgr.BeforeCompile += new CompileEventHandler(OnLanguageModelMgr_BeforeCompile);
            APEnvironment.LanguageModelMgr.BeforeClearAll += new EventHandler(OnLanguageModelMgr_BeforeClearAll);
            APEnvironment.ObjectMgr.ProjectSaving += new ProjectSavingEventHandler(OnProjectSaving);

            APEnvironment.Engine.Projects.PrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(OnEngine_PrimaryProjectSwitched);
            APEnvironment.Engine.Projects.BeforePrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(OnEngine_BeforePrimaryProjectSwitched);

            // Without IProjects2 there is no ProjectImported subscription, so OnProjectImported
            // never runs.
            if (APEnvironment.Engine.Projects is IProjects2)
            {
                ((IProjects2)APEnvironment.Engine.Projects).ProjectImported += new ProjectImportedEventHandler(OnProjectImported);
            }

            APEnvironment.OnlineMgr.DuringApplicationDownload += new DuringApplicationDownloadEventHandler(OnOnlineMgr_DuringApplicationDownload);
            
            if (APEnvironment.ObjectMgr.ProjectConverterFactoryManager is IProjectConverterFactoryManager2)
            {
                ((IProjectConverterFactoryManager2)APEnvironment.ObjectMgr.ProjectConverterFactoryManager).BeforeProjectConversion +=
                    new ProjectBeforeImportEventHandler(OnBeforeProjectConversion);
                ((IProjectConverterFactoryManager2)APEnvironment.ObjectMgr.ProjectConverterFactoryManager).AfterProjectConversion +=
                    new ProjectAfterImportEventHandler(OnAfterProjectConversion);
            }

            APEnvironment.OptionStorage.OptionChanged += new Core.Options.OptionEventHandler(OnOptionChanged);
            APEnvironment.VisualizationStylesRepository.InstallationChanged += new EventHandler(this.StylesInstallationChanged);
            APEnvironment.VisualizationStylesRepository.StyleInstalled += new EventHandler<RepositorySourceStyleEventArgs>(this.StylesInstallationChanged);
            APEnvironment.VisualizationStylesRepository.StyleUninstalled += new EventHandler<RepositorySourceStyleEventArgs>(this.StylesInstallationChanged);

            APEnvironment.CompilerVersionMgr.CompilerVersionChanged += new CompilerVersionChangedEventHandler(OnCompilerVersionChanged);
            APEnvironment.CompilerVersionMgr.CompilerVersionChanging += new CompilerVersionChangingEventHandler(OnCompilerVersionChanging);

            APEnvironment.VisualizationProfileMgr.BeforeActiveProfileChanging += new VisualizationProfileChangingEventHandler(VisualProfileManager_BeforeActiveProfileChanging);
            APEnvironment.LanguageModelMgr.AfterSimulationModeChanged += new SimulationModeChangedEventHandler(OnAfterSimulationModeChanged);

            APEnvironment.LanguageModelMgr.BeforeMessageOutput += new BeforeMessageOutputEventHandler(OnBeforeMessageOutput);
            APEnvironment.LanguageModelMgr.FilterMessageOutput += new FilterMessageOutputEventHandler(OnFilterMessageOutput);
            APEnvironment.LanguageModelMgr.AfterMessageOutput += new AfterMessageOutputEventHandler(OnAfterMessageOutput);

            APEnvironment.DeviceMgr.DeviceUpdated += new DeviceEventHandler(OnDeviceUpdated);

            // Without ICommandManager3, the copy/export flag on VisualManagerObject is never set
            // by this watcher.
            if (APEnvironment.Engine.CommandManager is ICommandManager3)
            {
                ICommandManager3 cmdMgr3 = (ICommandManager3)APEnvironment.Engine.CommandManager;
                cmdMgr3.CommandExecuting += new EventHandler<CommandExecutingEventArgs>(this.OnCommandExecuting);
                cmdMgr3.CommandExecuted += new EventHandler<CommandExecutedEventArgs>(this.OnCommandExecuted);
            }
        }

        #region OnAllSystemInstancesAvailable helper methods
        /// <summary>
        /// Clear all error lists in all VisualManagers (concurrent library access prevention etc.)
        /// </summary>
        public static void ClearVisualConstraintCheckerCache()
        {
            // Empties each cache but keeps all of them in the dictionary, unlike
            // _visualManagerObjectErrorLists.Clear, which drops the caches themselves.
            foreach (VisualConstraintCheckerCache cache in _visualManagerObjectErrorLists.Values)
            {
                cache.Clear();
            }
        }

        internal static VisualConstraintCheckerCache GetVisualConstraintCheckerCache(IMetaObject moVisuMgr)
        {
            Debug.Assert(moVisuMgr != null, "moVisuMgr != null");
            return GetVisualConstraintCheckerCache(moVisuMgr.ProjectHandle, moVisuMgr.ObjectGuid);
        }

        internal static VisualConstraintCheckerCache GetVisualConstraintCheckerCache(IMetaObjectStub mosVisuMgr)
        {
            Debug.Assert(mosVisuMgr != null, "mosVisuMgr != null");
            return GetVisualConstraintCheckerCache(mosVisuMgr.ProjectHandle, mosVisuMgr.ObjectGuid);
        }

        /// <summary>
        /// Creates and registers an empty cache on first access for a manager, so callers always
        /// get a cache. The project handle is stored only when the cache is created here.
        /// </summary>
        private static VisualConstraintCheckerCache GetVisualConstraintCheckerCache(int projectHandle, Guid visuMgr)
        {
            VisualConstraintCheckerCache cache;
            if (!_visualManagerObjectErrorLists.TryGetValue(visuMgr, out cache))
            {
                cache = new VisualConstraintCheckerCache();
                cache.ProjectHandle = projectHandle;
                _visualManagerObjectErrorLists.Add(visuMgr, cache);
            }
            return cache;
        }

        /// <summary>
        /// Rebuilds the whole dictionary for the given managers. Caches stored in the project's
        /// auxiliary files are restored; managers without one get an empty cache.
        /// </summary>
        private static void LoadVisualConstraintCheckerCaches(IEnumerable<IMetaObjectStub> lstVisuManagers)
        {
            Debug.Assert(lstVisuManagers != null, "lstVisuMgrs != null");

            _visualManagerObjectErrorLists.Clear();

            foreach (IMetaObjectStub mos in lstVisuManagers)
            {
                VisualConstraintCheckerCache cache = null;

                // The auxiliary entry name is "ConstraintCheckerCache" followed by the manager
                // GUID's default string form.
                if (APEnvironment.ObjectMgr.ExistsAuxiliaryFileEntry(mos.ProjectHandle, "ConstraintCheckerCache" + mos.ObjectGuid))
                {
                    ChunkedMemoryStream stream = new ChunkedMemoryStream();

                    APEnvironment.ObjectMgr.GetAuxiliaryFileEntry(mos.ProjectHandle, "ConstraintCheckerCache" + mos.ObjectGuid, stream);
                    // Rewinds the stream after GetAuxiliaryFileEntry has written into it, so the
                    // archive reader starts reading at the first byte.
                    stream.Position = 0;

                    IArchiveReader reader = APEnvironment.CreateNewBinaryArchiveReader();
                    reader.Initialize(stream);
                    cache = reader.Load() as VisualConstraintCheckerCache;
                }
                else
                {
                    cache = new VisualConstraintCheckerCache();
                }

                // Handle and parent (application) GUID are set on every cache after loading,
                // overriding whatever the archive held.
                cache.ProjectHandle = mos.ProjectHandle;
                cache.ApplicationGuid = mos.ParentObjectGuid;
                _visualManagerObjectErrorLists.Add(mos.ObjectGuid, cache);
            }
        }

        public static void SaveVisualConstraintCheckerCaches()
        {
            // Nothing is written without caches or without a primary project.
            if (_visualManagerObjectErrorLists.Count > 0 && APEnvironment.Engine.Projects.PrimaryProject != null)
            {
                // All caches are written into the current primary project, whatever ProjectHandle
                // each cache holds.
                int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                VisualConstraintCheckerCache error = null;
                foreach (Guid guidVisuMgr in _visualManagerObjectErrorLists.Keys)
                {
                    error = _visualManagerObjectErrorLists[guidVisuMgr];
                    Debug.Assert(error != null,"error != null");
                    ChunkedMemoryStream ms = new ChunkedMemoryStream();
                    IArchiveWriter writer = APEnvironment.CreateNewBinaryArchiveWriter();
                    Debug.Assert(writer != null);
                    writer.Initialize(ms, Encoding.Unicode);
                    writer.Save(error);

                    ms.Position = 0;
                    // Each cache gets its own auxiliary entry, named by s_SaveName plus the
                    // manager GUID. The stream is rewound so PutAuxiliaryFileEntry reads it from
                    // the start.
                    APEnvironment.ObjectMgr.PutAuxiliaryFileEntry(projectHandle, VisualConstraintCheckerCache.s_SaveName + guidVisuMgr, ms);
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// Passes the modified object to every manager's cache, because it may belong to any of
        /// them.
        /// </summary>
        private static void InvalidateConstraintCheckerCaches(IMetaObjectStub mosModified)
        {
            Debug.Assert(mosModified != null, "mosModified != null");
            foreach (VisualConstraintCheckerCache cache in _visualManagerObjectErrorLists.Values)
            {
                cache.Invalidate(mosModified);
            }
        }

        /// <summary>
        /// Removes the object from every cache; used both on removal and before a rename.
        /// </summary>
        private static void RemoveObjectFromConstraintCheckerCaches(IMetaObject moRemoved)
        {
            Debug.Assert(moRemoved != null, "moRemoved != null");
            foreach (VisualConstraintCheckerCache cache in _visualManagerObjectErrorLists.Values)
            {
                cache.Remove(moRemoved);
            }
        }
        #endregion //OnAllSystemInstancesAvailable Helper Methods

        #region Constraint check and other event handlers

        #region Constraint equality checking
        /// <summary>
        /// Any change of the simulation mode empties all constraint caches.
        /// </summary>
        private void OnAfterSimulationModeChanged(object sender, SimulationModeArgs args)
        {
            ClearVisualConstraintCheckerCache();
        }

        /// <summary>
        /// After a device update, checks whether the target-visu-light setting of the device
        /// changed. If so, it rebuilds visu tasks, closes the affected editors, regenerates the
        /// language models, and, when switching into light mode, offers to strip unsupported
        /// features.
        /// </summary>
        private static void OnDeviceUpdated(object sender, DeviceEventArgs e)
        {
            IMetaObjectStub mosDevice = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

            // Device was updated and it's not a device - exit
            if (mosDevice == null || !typeof(IDeviceObject).IsAssignableFrom(mosDevice.ObjectType))
            {
                return;
            }

            CodeGeneration.TargetVisuLight visuLight =
                new CodeGeneration.TargetVisuLight(e.ProjectHandle, e.ObjectGuid);

            // Needs DeviceEventArgs2 with the old device identification. The old light setting is
            // compared with the current one; for example old false and current true enters the
            // block, while equal values do nothing.
            DeviceEventArgs2 args = e as DeviceEventArgs2;
            if (args != null && visuLight != null && 
                args.DeviceIdentificationOld != null 
                && new VisualizationTargetsettings(args.DeviceIdentificationOld).TargetVisuLight != visuLight.IsTargetVisuLight())
            {
                // Filled by GetAllDeviceApplicationsVisuManagersAndVisualizations with the
                // device's applications, visualization managers and visualizations.
                List<IMetaObjectStub> lstApplications = new List<IMetaObjectStub>();
                List<IMetaObjectStub> lstVisuManagers = new List<IMetaObjectStub>();
                List<IMetaObjectStub> lstVisualizations = new List<IMetaObjectStub>();
                Utilities.GetAllDeviceApplicationsVisuManagersAndVisualizations(mosDevice, ref lstApplications, ref lstVisuManagers, ref lstVisualizations);
                foreach (IMetaObjectStub app in lstApplications)
                {
                    // Each application's visu task is removed and then added again if needed, so
                    // it matches the new light setting.
                    VisuTaskUpdater updater = new VisuTaskUpdater(e.ProjectHandle, app.ObjectGuid, true);
                    updater.RemoveVisuTask(true);
                    updater.AddVisuTaskIfNeeded();
                }

                // Editors are saved before any view is closed, so pending edits are written before
                // the language models are rebuilt.
                APEnvironment.Engine.EditorManager.SaveAllEditors(true);
                foreach (IEditorView view in APEnvironment.Engine.Frame.GetEditorViews())
                {
                    foreach (IMetaObjectStub mos in lstVisualizations)
                    {
                        if (view.Editor.ProjectHandle == mos.ProjectHandle && view.Editor.ObjectGuid == mos.ObjectGuid)
                        {
                            APEnvironment.Engine.Frame.CloseView(view);
                        }
                    }
                    foreach (IMetaObjectStub mos in lstVisuManagers)
                    {
                        if (view.Editor.ProjectHandle == mos.ProjectHandle && view.Editor.ObjectGuid == mos.ObjectGuid)
                        {
                            APEnvironment.Engine.Frame.CloseView(view);
                        }
                    }
                }

                // Removing and then updating the language model forces each visualization and
                // manager to be generated again under the new setting.
                foreach (IMetaObjectStub visu in lstVisualizations)
                {
                    APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(visu.ProjectHandle, visu.ObjectGuid); // cross current reset
                    APEnvironment.Engine.UpdateLanguageModel(visu.ProjectHandle, visu.ObjectGuid); // cross current reset
                }

                foreach (IMetaObjectStub visuMgr in lstVisuManagers)
                {
                    APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(visuMgr.ProjectHandle, visuMgr.ObjectGuid); // cross current reset
                    APEnvironment.Engine.UpdateLanguageModel(visuMgr.ProjectHandle, visuMgr.ObjectGuid); // cross current reset
                }

                // The prompt only appears when the device is now target-visu-light and has at
                // least one visualization. Its default result is Yes.
                if (visuLight.IsTargetVisuLight() && lstVisualizations.Count > 0)
                {
                    string stPrompt = Strings.NotSupportedForTargetVisuLight_Error2;
                    if (APEnvironment.MessageService.Prompt(stPrompt, PromptChoice.YesNo,
                                                            PromptResult.Yes,
                                                            "VisualObject_TargetVisuLight_Update") ==
                        PromptResult.Yes)
                    {
                        foreach (IMetaObjectStub mosVisualization in lstVisualizations)
                        {
                            IMetaObject mo = null;
                            try
                            {
                                mo = APEnvironment.ObjectMgr.GetObjectToModify(mosVisualization.ProjectHandle,
                                                                               mosVisualization.ObjectGuid);
                                if (mo != null)
                                {
                                    IVisualObject obj = (IVisualObject)mo.Object;
                                    visuLight.RemoveTargetVisuLightLimitations(obj.VisualElemList);
                                }
                            }
                            catch
                            {
                                // an error occurred, just ignore it
                            }
                            finally
                            {
                                // Runs even after an exception, as long as the object was checked
                                // out. The object is written back with the touch flag, checked out
                                // again and written back once more.
                                if (mo != null)
                                {
                                    APEnvironment.ObjectMgr.SetObject(mo, true/*touch*/);
                                    mo = APEnvironment.ObjectMgr.GetObjectToModify(mosVisualization.ProjectHandle,
                                                                               mosVisualization.ObjectGuid);
                                    APEnvironment.ObjectMgr.SetObject(mo, true/*touch*/);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Filter duplicate messages
        /// <summary>
        /// Starts a new output pass, so the duplicate filter below only suppresses repeats within
        /// one pass.
        /// </summary>
        private void OnBeforeMessageOutput(object sender, MessageOutputEventArgs e)
        {
            _duplicateMessages.Clear();
        }

        /// <summary>
        /// Suppresses repeated error messages for visualizations. Any exception here is swallowed,
        /// which lets the message through.
        /// </summary>
        private void OnFilterMessageOutput(object sender, FilterMessageOutputEventArgs e)
        {
            try
            {
                if (!APEnvironment.ObjectMgr.ExistsObject(e.Message.ProjectHandle, e.Message.ObjectGuid)) return;
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.Message.ProjectHandle,
                                                                                e.Message.ObjectGuid);
                if (typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
                {
                    // Visu messages potentially related very deep ip in the language model
                    // In practice this means double Task messages on each task etc.
                    // These messages should be ignored
                    if (e.Message.Severity == Severity.Error)
                    {
                        // The key is built from object, project, position and severity. For
                        // example, a second error for the same visualization at the same position
                        // gives the same key and is ignored, while another position gives a new
                        // key.
                        string key = string.Format("{0}_{1}_{2}_{3}", e.Message.ObjectGuid, e.Message.ProjectHandle,
                                                   e.Message.Position, e.Message.Severity);
                        // The first occurrence is recorded and shown; later ones in the same pass
                        // get Ignore set to true.
                        if (_duplicateMessages.ContainsKey(key))
                        {
                            e.Ignore = true;
                            return;
                        }
                        else
                        {
                            _duplicateMessages.Add(key, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnAfterMessageOutput(object sender, MessageOutputEventArgs e)
        {
        
        }
        #endregion

        #region Compiler version update helper methods

        /// <summary>
        /// Runs before the compiler version changes, for the primary project, so
        /// StorageProfileUpdater can still cancel the change.
        /// </summary>
        private void OnCompilerVersionChanging(object sender, CompilerVersionChangingEventArgs args)
        {
            Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null, "APEnvironment.Engine.Projects.PrimaryProject != null");
            StorageProfileUpdater updater = new StorageProfileUpdater(APEnvironment.Engine.Projects.PrimaryProject.Handle);
            updater.TryUpgradeIfNecessary(args);
        }

        private void OnCompilerVersionChanged(object sender, CompilerVersionChangedEventArgs args)
        {
            try
            {
                // Runs only when the change crosses V35_1 in either direction. For example, a
                // version below V35_1 changing to V35_1 or above rebuilds the style image pools,
                // while a change between two versions both at or above V35_1 does nothing.
                if ((args.PreviousCompilerVersion < CompilerVersions.V35_1 &&
                    args.NewCompilerVersion >= CompilerVersions.V35_1)
                    ||
                    (args.PreviousCompilerVersion >= CompilerVersions.V35_1 &&
                    args.NewCompilerVersion < CompilerVersions.V35_1))
                {
                    Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null, "APEnvironment.Engine.Projects.PrimaryProject != null");
                    AssureStyleImagePoolsUpToDate(APEnvironment.Engine.Projects.PrimaryProject.Handle);
                }
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(
                    "Internal error during updating visualization style image pools after changes of the compilerversion: " + ex.Message
                    , "VisualObject_InternalCompilerVersionUpdate_Error");
            }
        }

        /// <summary>
        /// Refreshes the style image pool of each visualization manager in the project and puts its
        /// language model again, then refreshes the shared pool image pool once.
        /// </summary>
        private void AssureStyleImagePoolsUpToDate(int projectHandle)
        {
            Guid[] guids = APEnvironment.ObjectMgr.GetAllObjects(projectHandle);
            foreach (Guid guid in guids)
            {
                if (APEnvironment.ObjectMgr.ExistsObject(projectHandle, guid))
                {
                    IMetaObjectStub mosVisuMgr = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, guid);

                    if (typeof(IVisualManagerObject).IsAssignableFrom(mosVisuMgr.ObjectType))
                    {
                        IVisualManagerObject visuMgr = (IVisualManagerObject)APEnvironment.ObjectMgr.GetObjectToRead(mosVisuMgr.ProjectHandle, mosVisuMgr.ObjectGuid).Object;
                        StylesHelper styleHelper = new StylesHelper(visuMgr);
                        styleHelper.AssureImagePoolUpToDate();
                        
                        // The manager's language model is put again after its image pool changed.
                        APEnvironment.LanguageModelMgr.PutLanguageModel(visuMgr, false);
                    }
                }
            }

            // Runs after all managers, once per call, even when the project has none.
            StylesHelper.AssurePoolImagePoolUpToDate(projectHandle);
        }
        #endregion //Compiler version update handlers

        /// <summary>
        /// Only the option with this fixed key name triggers a refresh of the pool image pool, and
        /// only when a primary project is open.
        /// </summary>
        private void OnOptionChanged(object sender, Core.Options.OptionEventArgs e)
        {
            if (e.OptionKey.Name == "{5A544FB7-B807-448a-AF2B-E87654D367AB}")
            {
                IProject pro = APEnvironment.Engine.Projects.PrimaryProject;
                if (pro != null)
                {
                    StylesHelper.AssurePoolImagePoolUpToDate(pro.Handle);
                }
            }
        }

        /// <summary>
        /// Blocks edits to the image pool named "__VisualizationStyle" while
        /// StylesHelper.PreventImagePoolModifications returns true. Cancelling here makes the
        /// requested modification fail with the given exception.
        /// </summary>
        private void OnObjectMgr_ObjectModificationRequested(object sender, ObjectCancelEventArgs e)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType)
                && mos.Name == "__VisualizationStyle")
            {
                if (StylesHelper.PreventImagePoolModifications())
                {
                    e.Cancel(new Exception("No modification of styles imagepool"));
                }
            }
        }

        /// <summary>
        /// Shared by the installation-changed, style-installed and style-uninstalled events, so its
        /// parameter is typed as the common EventArgs. Failures are shown as an error message, not
        /// thrown.
        /// </summary>
        private void StylesInstallationChanged(object sender, EventArgs e)
        {
            try
            {
                if (APEnvironment.Engine.Projects.PrimaryProject != null)
                {
                    AssureStyleImagePoolsUpToDate(APEnvironment.Engine.Projects.PrimaryProject.Handle);
                }
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(
                    "Internal error during updating visualization managers after changes on the styles installation: " + ex.Message
                    , "VisualObject_StylesInstallationChanged_Error");
            }
        }

        /// <summary>
        /// Collects every visualization of the imported project into one VisuProjectImportUpdater
        /// and runs its updates in a single ExecuteUpdates call.
        /// </summary>
        private void OnProjectImported(IProject project)
        {
            if (project != null)
            {
                VisuProjectImportUpdater updater = new VisuProjectImportUpdater(project.Handle);

                Guid[] guids = APEnvironment.ObjectMgr.GetAllObjects(project.Handle);
                foreach (Guid guid in guids)
                {
                    IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(project.Handle, guid);
                    if (typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
                    {
                        updater.AddVisualization(mos.ObjectGuid);
                    }
                }

                updater.ExecuteUpdates();
            }
        }

        /// <summary>
        /// Starts an import listener for the project being converted. The listener keeps itself
        /// alive through its event subscriptions and removes them when that conversion ends.
        /// </summary>
        private void OnBeforeProjectConversion(object sender, ProjectBeforeImportEventArgs e)
        {
            new ImportProjectStructureHandler(this, APEnvironment.ObjectMgr, e.ProjectHandle);
        }

        /// <summary>
        /// For each visualization node, requests the frame element's member for every basic-type
        /// child that has a value, passing the child's CRC id and value. Nothing happens if the
        /// element is not an IVisualElemMemberProvider.
        /// </summary>
        private void GenerateFrameParameterValueMembers(IVisualElem frameElem, IVisualizationNode[] visuNodes)
        {
            Debug.Assert(frameElem != null, "frameElem != null");
            Debug.Assert(visuNodes != null, "visuNodes != null");

            IVisualElemMemberProvider fmf = frameElem as IVisualElemMemberProvider;
            if (fmf != null)
            {
                foreach (IVisualizationNode visuNode in visuNodes)
                {
                    for (int i = 0; i < visuNode.ChildCount; ++i)
                    {
                        IBasicTypeNode child = visuNode.GetChild(i) as IBasicTypeNode;
                        if (child != null && child.Value != null)
                        {
                            fmf.GetVisualElemMember(child.CRCIdNumber, null, true, child.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies values child by child, matched by index. With differing child counts, for example
        /// 3 in dest and 2 in src, nothing is copied at all.
        /// </summary>
        private void MergeFrameParameterValues(IVisualizationNode dest, IVisualizationNode src)
        {
            Debug.Assert(dest != null, "dest != null");
            Debug.Assert(src != null, "src != null");

            if (dest.ChildCount != src.ChildCount)
            {
                return;
            }

            for (int i = 0; i < dest.ChildCount; ++i)
            {
                IBasicTypeNode nDest = dest.GetChild(i) as IBasicTypeNode;
                IBasicTypeNode nSrc = src.GetChild(i) as IBasicTypeNode;
                if (nDest != null && nSrc != null)
                {
                    nDest.Value = nSrc.Value;
                }
            }
        }

        /// <summary>
        /// After a successful conversion, adds visu tasks to applications with a manager and
        /// refreshes the frame parameter nodes of every visualization. A conversion with an
        /// exception is left untouched.
        /// </summary>
        private void OnAfterProjectConversion(object sender, ProjectAfterImportEventArgs e)
        {
            if (e.Exception == null)
            {
                // Update VisuTasks and recreate guids of frame parameters
                foreach (Guid gdObject in APEnvironment.ObjectMgr.GetAllObjects(e.ProjectHandle))
                {
                    IMetaObjectStub mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, gdObject);
                    VisualManagerObject visMgr;
                    // IsApplicationWithVisuManager also yields the manager, which is not used
                    // further in this branch.
                    if (typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(mosApp.ObjectType)
                        && Utilities.IsApplicationWithVisuManager(e.ProjectHandle, gdObject, out visMgr))
                    {
                        // Applications whose visualization is used only in internal mode get no
                        // visu task.
                        if (!VisualModeUtilities.IsVisualizationUsedInInternalMode(mosApp))
                        {
                            VisuTaskUpdater.FromApplication(e.ProjectHandle, gdObject).AddVisuTaskIfNeeded();
                        }
                    }

                    // Checked independently of the application branch, so each object of the
                    // project is examined for both roles.
                    if (typeof(IVisualObject).IsAssignableFrom(mosApp.ObjectType))
                    {
                        IMetaObject mo = null;
                        try
                        {
                            mo = APEnvironment.ObjectMgr.GetObjectToModify(mosApp.ProjectHandle, mosApp.ObjectGuid);
                            Guid appGuid = Utilities.GetApplicationGuid(mosApp);

                            // The flat list also includes nested elements, so frames inside groups
                            // are processed too.
                            FlatVisualElementList fveList = new FlatVisualElementList(((IVisualObject)mo.Object).VisualElemList);
                            for (int i = 0; i < fveList.Count; ++i)
                            {
                                IVisualElem fveVisElem = fveList[i].Element;
                                if (fveVisElem.IsFrame)
                                {
                                    // Frame references are found through type nodes carrying the
                                    // "FrameReferences" attribute in the element's description
                                    // tree.
                                    ITypeNode[] tarLocations = Utilities.FindTypeNodesByAttribute(fveVisElem.DescriptionTree, "FrameReferences");
                                    Debug.Assert(tarLocations != null);
                                    IVisualizationNode[] visuNodes = UpdateFrameUtils.FindAllVisualizationNodes(tarLocations);
                                    GenerateFrameParameterValueMembers(fveVisElem, visuNodes);

                                    for (int j = 0; j < visuNodes.Length; ++j)
                                    {
                                        if (visuNodes[j] is IVisualizationNode4)
                                        {
                                            IVisualizationNode4 visu = (IVisualizationNode4)visuNodes[j];
                                            // Builds a copy of the node with children for the
                                            // application's current state. The old values are
                                            // merged into that copy, and the node is then updated
                                            // from it, so existing parameter values survive the
                                            // refresh.
                                            IVisualizationNode4 newVisu = (IVisualizationNode4)visu.GetDuplicateWithRecentChildren(mosApp.ProjectHandle, appGuid);
                                            MergeFrameParameterValues(newVisu, visu);
                                            
                                            visu.UpdateChildren(newVisu, fveVisElem);
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            if (mo != null)
                            {
                                APEnvironment.ObjectMgr.SetObject(mo, true/*touch*/);
                            }
                        }
                    }
                }
            }
        }
        #endregion //Constraint equality checking

        #region Converting event handlers
        /// <summary>
        /// Constraint caches are written to the auxiliary file entries whenever the project is
        /// saved.
        /// </summary>
        private void OnProjectSaving(object sender, ProjectSavingEventArgs e)
        {
            SaveVisualConstraintCheckerCaches();
        }
        #endregion

        # region Download event handling
        /// <summary>
        /// Forwards the download event to the visualization manager of the downloaded application.
        /// </summary>
        private void OnOnlineMgr_DuringApplicationDownload(object sender, OnlineEventArgs e)
        {
            // A download that already failed is not forwarded. Plain OnlineEventArgs without an
            // exception property are always forwarded.
            if (e is OnlineDownloadEventArgs2 && ((OnlineDownloadEventArgs2)e).DownloadException != null)
            {
                return;
            }

            Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null);
            VisualManagerObject visMgr;
            // e.GuidObject is treated as an application GUID of the primary project; objects
            // without a manager are ignored.
            if (Utilities.IsApplicationWithVisuManager(APEnvironment.Engine.Projects.PrimaryProject.Handle, e.GuidObject, out visMgr))
            {
                Debug.Assert(visMgr != null);
                visMgr.OnDuringDownload(e);
            }
        }        
        #endregion //Download event handling

        #region LanguageModelMgr event handling
        /// <summary>
        /// Returns false and adds an error message when the compiler version and the active
        /// profile's VisuElems version lie on different sides of 3.5.1.0. Any case it cannot check
        /// returns true.
        /// </summary>
        private bool CheckConsistentCompilerVersionAndVisuProfile(CompileEventArgs e)
        {
            // Only BeforeCompileEventArgs can take messages; other args skip the check.
            BeforeCompileEventArgs bce = e as BeforeCompileEventArgs;
            if (bce == null)
            {
                return true;
            }

            // No active profile or no matching library means there is nothing to compare.
            Version activeProfileVersion = DeriveActiveVisuProfileVersion();
            if (activeProfileVersion == null)
            {
                return true;
            }

            Version compilerVersion = APEnvironment.CompilerVersionMgr.CompilerVersionToUse();
            Version profileBreakingVersion = new Version(3, 5, 1, 0);
            if ((compilerVersion >= profileBreakingVersion && activeProfileVersion < profileBreakingVersion)
                || (compilerVersion < profileBreakingVersion && activeProfileVersion >= profileBreakingVersion))
            {
                Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null, "APEnvironment.Engine.Projects.PrimaryProject != null");
                Debug.Assert(APEnvironment.VisualizationProfileMgr.ActiveProfile != null, "Common.VisualProfileManager.ActiveProfile != null");

                // The mapped version is used only in the message text; the comparison above
                // already used the internal version.
                Version newportedVersion = APEnvironment.CompilerVersionMgr.MapFromInternalToOEM(compilerVersion);
                if (newportedVersion != null)
                {
                    compilerVersion = newportedVersion;
                }
                string stMessage = String.Format(
                    Strings.InconsistencyVisuProfileCompilerVersion,
                    APEnvironment.VisualizationProfileMgr.ActiveProfile.Name,
                    compilerVersion);
                // The error is attached to the workspace object of the primary project.
                bce.AddMessage(new VisualMessage(
                    Guids.WorkspaceObject,
                    APEnvironment.Engine.Projects.PrimaryProject.Handle,
                    stMessage,
                    Severity.Error));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the version of the first library in the active profile whose company is "System"
        /// and whose title is "VisuElems", compared case-insensitively.
        /// </summary>
        private Version DeriveActiveVisuProfileVersion()
        {
            IVisualizationProfile activeProfile = APEnvironment.VisualizationProfileMgr.ActiveProfile;
            if (activeProfile != null)
            {
                foreach (IVisualizationLibrary lib in activeProfile.Libraries)
                {
                    if (lib.Company.Equals("System", StringComparison.OrdinalIgnoreCase)
                        && lib.Title.Equals("VisuElems", StringComparison.OrdinalIgnoreCase))
                    {
                        return lib.Version;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Before an application is compiled, validates versions and puts the visualization
        /// manager's language model, so the visualizations are part of the compile.
        /// </summary>
        private void OnLanguageModelMgr_BeforeCompile(object sender, CompileEventArgs e)
        {
            Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null);
            // An empty application GUID means there is no specific application, and nothing is
            // done.
            if (e.ApplicationGuid == Guid.Empty)
            {
                return;
            }

            VisualManagerObject visMgr;
            if (Utilities.IsApplicationWithVisuManager(APEnvironment.Engine.Projects.PrimaryProject.Handle, e.ApplicationGuid, out visMgr))
            {
                Debug.Assert(visMgr != null);
                // Internal-mode visualizations skip the version consistency check, but their
                // language model is still put.
                bool bInternalMode = VisualModeUtilities.IsVisualizationUsedInInternalMode(visMgr.MetaObject);
                if (!bInternalMode)
                {
                    if (!CheckConsistentCompilerVersionAndVisuProfile(e))
                    {
                        return;
                    }
                }

                IProgressCallback pc = null;
                try
                {
                    // If the version check failed, the method has already returned and no language
                    // model is put for this compile.
                    pc = APEnvironment.Engine.StartLengthyOperation();
                    // The static flag tells VisualManagerObject that it is being put from
                    // BeforeCompile; the finally block resets it even if the put throws.
                    VisualManagerObject.s_bInBeforeCompile = true;
                    visMgr.IsVisualizationUsedInInternalMode = bInternalMode;
                    pc.NextTask(Strings.CollectingVisualizations, 1, null);
                    APEnvironment.LanguageModelMgr.PutLanguageModel(visMgr, false);
                }
                finally
                {
                    VisualManagerObject.s_bInBeforeCompile = false;
                    pc.Finish();

                    // Clear message dialog after beforeCompile PlugIn so that following before compile PlugIns
                    // may still access already added messages
                    pc = APEnvironment.Engine.StartLengthyOperation();
                    pc.NextTask(string.Empty, 1, null);
                    pc.Finish();
                }
            }
        }

        /// <summary>
        /// Clearing all language model data also empties every constraint cache.
        /// </summary>
        private void OnLanguageModelMgr_BeforeClearAll(object sender, EventArgs e)
        {
            ClearVisualConstraintCheckerCache();
        }
        #endregion //LanguageModelMgr event handling

        #region Primary project event handling
        /// <summary>
        /// Caches are emptied before the visualization profile changes, because cached results may
        /// depend on the profile.
        /// </summary>
        private void VisualProfileManager_BeforeActiveProfileChanging(object sender, VisualizationProfileChangingEventArgs e)
        {
            ClearVisualConstraintCheckerCache();
        }

        /// <summary>
        /// Sets up the per-project listeners and the state for the new primary project. Errors are
        /// only written to debug output, so a failure here does not stop the switch.
        /// </summary>
        private void OnEngine_PrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            try
            {
                if (newProject != null)
                {
                    // Listen for changes in the project path
                    new ProjectPathHelper(newProject);

                    // Listen for changes in the number of visualizations
                    new PrimaryProjectProjectStructureHandler(this, APEnvironment.ObjectMgr, newProject.Handle);

                    // Check if every visualization client belongs to an application with the same visualization manager
                    CheckForVisualObjectManagerDuringPrimaryProjectSwitched();

                    // The list is used twice: first to load caches from the auxiliary entries,
                    // then to create missing style image pools.
                    IEnumerable<IMetaObjectStub> visuMns = FindAllVisualizationManagers(newProject.Handle);

                    LoadVisualConstraintCheckerCaches(visuMns);

                    // Every manager gets its style image pool if it has none; the shared pool
                    // image pool follows once for the project.
                    foreach (IMetaObjectStub mosVisuMgr in visuMns)
                    {
                        StylesHelper styleHelper = new StylesHelper((IVisualManagerObject)APEnvironment.ObjectMgr.GetObjectToRead(mosVisuMgr.ProjectHandle, mosVisuMgr.ObjectGuid).Object);
                        styleHelper.CreateImagePoolIfNecessary();
                    }

                    StylesHelper.CreatePoolImagePoolIfNecessary(newProject.Handle);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Runs before the switch. Interface snapshots of other projects and all constraint caches
        /// are dropped; the new project's caches are loaded after the switch by
        /// OnEngine_PrimaryProjectSwitched.
        /// </summary>
        private void OnEngine_BeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            _interfacesTable.Clear(newProject != null ? newProject.Handle : -1);
            _visualManagerObjectErrorLists.Clear();
        }
        #endregion //PrimaryProject event handling

        #region ObjectMgr event handling
        private void OnObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Handles removals in the primary project, or anywhere when no primary project is
            // open.
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.Handle != e.MetaObject.ProjectHandle)
            {
                return;
            }

            // Order: drop the interface snapshot, notify client removal, remove the object from
            // all caches, and, if it was a client, empty every cache.
            CheckRemovedVisualization(e);

            CheckRemovedVisualizationClient(e);

            RemoveObjectFromConstraintCheckerCaches(e.MetaObject);

            if (typeof(IVisualizationClientObject).IsAssignableFrom(e.MetaObject.Object.GetType()))
            {
                ClearVisualConstraintCheckerCache();
            }
        }

        /// <summary>
        /// True when metaObject lies strictly below the given root in the same project. It is false
        /// for another project, for an object without a parent, or for the root itself.
        /// </summary>
        private bool IsParentObjectOf(int iProjectHandleRoot, Guid gdRootObject, IMetaObject metaObject)
        {
            if (iProjectHandleRoot != metaObject.ProjectHandle)
            {
                return false;
            }

            if (metaObject.ParentObjectGuid == Guid.Empty)
            {
                return false;
            }

            if (metaObject.ObjectGuid == gdRootObject) // special case -> visu manager itself is deleted
            {
                return false;
            }

            IMetaObjectStub mosParent = APEnvironment.ObjectMgr.GetMetaObjectStub(metaObject.ProjectHandle, metaObject.ParentObjectGuid);
            // Walks up the parent chain one stub at a time. For example, with root R and chain X →
            // P → R, P is checked first, then R matches and true is returned; the walk ends with
            // false at an object whose ParentObjectGuid is empty.
            while (mosParent != null)
            {
                if (mosParent.ObjectGuid == gdRootObject)
                {
                    return true;
                }
                
                if (mosParent.ParentObjectGuid == Guid.Empty)
                {
                    mosParent = null;
                }
                else
                {
                    mosParent = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandleRoot, mosParent.ParentObjectGuid);
                }
            }

            return false;
        }

        /// <summary>
        /// Reports a removed visualization client and tells VisualModeHelperUtilities whether it
        /// was removed together with a surrounding object.
        /// </summary>
        private void CheckRemovedVisualizationClient(ObjectRemovedEventArgs e)
        {
            IVisualizationClientObject vco = e.MetaObject.Object as IVisualizationClientObject;
            if (vco != null)
            {
                ObjectRemovedEventArgs2 ex = e as ObjectRemovedEventArgs2;
                if (ex != null)
                {
                    // ObjectRemovedEventArgs2 carries the root of the removal. A client inside a
                    // removed subtree is reported with true unless that root is a
                    // VisualManagerObject; all other cases pass false.
                    if (IsParentObjectOf(ex.RootProjectHandle, ex.RootObjectGuid, e.MetaObject))
                    {
                        IMetaObjectStub mosRoot = APEnvironment.ObjectMgr.GetMetaObjectStub(ex.RootProjectHandle, ex.RootObjectGuid);
                        VisualModeHelperUtilities.VisualizationClientRemoved(vco, !typeof(VisualManagerObject).IsAssignableFrom(mosRoot.ObjectType));
                    }
                    else
                    {
                        VisualModeHelperUtilities.VisualizationClientRemoved(vco, false);
                    }
                }
                else
                {
                    VisualModeHelperUtilities.VisualizationClientRemoved(vco, false);
                }
            }
        }

        /// <summary>
        /// Only visual objects have snapshots, so only they are removed from the interface table.
        /// </summary>
        private void CheckRemovedVisualization(ObjectRemovedEventArgs e)
        {
            if (e.MetaObject.Object is IVisualObject)
            {
                _interfacesTable.RemoveVisualization(e.MetaObject.ProjectHandle, e.MetaObject.ObjectGuid);
            }
        }

        /// <summary>
        /// Runs the modification checks for objects of the primary project, in a fixed order:
        /// owning GUIDs, interface change, traces, managers and caches, then styles.
        /// </summary>
        private void OnObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.Handle != e.ProjectHandle)
            {
                return;
            }

            // Each check loads the stub itself and returns early for types it does not handle.
            CheckVisuElemOwningObjectGuids(e.ProjectHandle, e.ObjectGuid);

            CheckForVisuInterfaceChanges(e.ProjectHandle, e.ObjectGuid, e.Editor);

            UpdateTracesIfNeeded(e.ProjectHandle, e.ObjectGuid);

            UpdateVisualManagersIfNeeded(e.ProjectHandle, e.ObjectGuid);

            CheckVisuManagerChanges(e);
        }

        /// <summary>
        /// Runs before a rename. Cached constraint results for the object are dropped first,
        /// because they may refer to the old name.
        /// </summary>
        private void OnObjectMgr_ObjectRenaming(object sender, ObjectRenamingEventArgs e)
        {
            RemoveObjectFromConstraintCheckerCaches(APEnvironment.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid));

            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            Debug.Assert(mos != null, "mos != null");
            // Only a task object named "VISU_TASK" (any case) triggers the extra check.
            if (typeof(TaskConfig.ITaskObject).IsAssignableFrom(mos.ObjectType) && mos.Name.Equals("VISU_TASK", StringComparison.OrdinalIgnoreCase))
            {
                Guid gdApplication = Utilities.GetApplicationGuid(mos);
                bool hasInternal = (VisualModeUtilities.GetDisplayVariants(mos.ProjectHandle, gdApplication) & DisplayVariantFlags.Internal) != 0;
                // The prompt appears only if the application has the internal display variant. Its
                // default is No, and answering No cancels the rename silently.
                if (hasInternal && APEnvironment.MessageService.Prompt(Strings.PromptRenameVisuTask, PromptChoice.YesNo, PromptResult.No, "VisualObject_PromptRenameVisuTask") == PromptResult.No)
                {
                    e.Cancel(new SilentOperationCancelledException(new OperationCanceledException()));
                }
            }
        }

        /// <summary>
        /// Reassigns owning GUIDs when a visualization's elements do not point to it.
        /// </summary>
        private void CheckVisuElemOwningObjectGuids(int nProjectHandle, Guid gdObject)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
            if (typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdObject);
                IVisualObject vo = (IVisualObject) mo.Object;
                // Only the first element is sampled. If it belongs to this visualization, the rest
                // are assumed to belong as well and AssignOwningObjectGuids is not called.
                if (vo.VisualElemList.Count > 0 && vo.VisualElemList[0].OwningObjectGuid != mo.ObjectGuid)
                {
                    AssignOwningObjectGuids(mos);
                }
            }
        }

        #region Style handling
        /// <summary>
        /// After a change to a visualization manager, brings its style image pool and the project's
        /// pool image pool up to date. Errors are shown as a message.
        /// </summary>
        private void CheckVisuManagerChanges(ObjectModifiedEventArgs e)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null)
            {
                try
                {
                    IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                    if (typeof(IVisualManagerObject).IsAssignableFrom(mos.ObjectType))
                    {
                        IVisualManagerObject mo = (IVisualManagerObject) APEnvironment.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object;

                        StylesHelper styleHelper = new StylesHelper(mo);
                        styleHelper.AssureImagePoolUpToDate();
                        StylesHelper.AssurePoolImagePoolUpToDate(mo.MetaObject.ProjectHandle);
                    }
                }
                catch (Exception ex)
                {
                    APEnvironment.MessageService.Error("Internal error while updating for visualization styles: " + ex.Message
                        ,"VisualObject_InternalStyleChangeUpdate_Error");
                }
            }
        }
        #endregion

        /// <summary>
        /// Reacts to a modified device or visualization-related object. A device in update
        /// refreshes the target properties of every manager below it, while visual objects, image
        /// pools and managers update the constraint caches.
        /// </summary>
        private void UpdateVisualManagersIfNeeded(int nProjectHandle, Guid gdObject)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
            if (typeof(IDeviceObject7).IsAssignableFrom(mos.ObjectType))
            {
                IDeviceObject7 dev = (IDeviceObject7)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdObject).Object;
                // Only a device that is currently in update triggers the manager refresh. A device
                // object not in update causes nothing here, not even cache invalidation.
                if (dev.IsInUpdate)
                {
                    List<IMetaObjectStub> lstManagers = new List<IMetaObjectStub>();
                    // Searches all sub-objects of the device recursively, so managers nested below
                    // applications are found.
                    FindVisualManagersRecursive(nProjectHandle, dev.MetaObject.SubObjectGuids, lstManagers);
                    foreach (IMetaObjectStub manager in lstManagers)
                    {
                        IMetaObject metaObject = null;
                        try
                        {
                            // Failures on one manager are ignored, and any checked-out manager is
                            // still written back with touch in the finally block.
                            metaObject = APEnvironment.ObjectMgr.GetObjectToModify(manager.ProjectHandle, manager.ObjectGuid);
                            ((VisualManagerObject)metaObject.Object).RefreshTargetProperties();
                            CodeGeneration.LanguageModelUtils.RemoveLanguageModelOfObject(metaObject.ProjectHandle, metaObject.ObjectGuid);
                        }
                        catch
                        {
                            //An Error occured - do nothing and continue
                        }
                        finally
                        {
                            if (metaObject != null)
                            {
                                APEnvironment.ObjectMgr.SetObject(metaObject, true);
                            }
                        }
                    }
                    // After all managers are updated, open visual, compound visual and image pool
                    // editors are saved and reloaded.
                    ReloadTargetConstraintEditorsIfNeeded(dev);
                    return;
                }
            }
            else
            {
                // Any change to a visualization or image pool may change constraint results, so
                // every cache is invalidated for it.
                if (typeof(IVisualObject).IsAssignableFrom(mos.ObjectType)
                    || typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType))
                {
                    InvalidateConstraintCheckerCaches(mos);
                    return;
                }

                VisualConstraintCheckerCache cache;
                // A modified manager only notifies its own cache, and only if a cache already
                // exists; no cache is created here.
                if (typeof(VisualManagerObject).IsAssignableFrom(mos.ObjectType)
                    && _visualManagerObjectErrorLists.TryGetValue(mos.ObjectGuid, out cache))
                {
                    VisualManagerObject visu = (VisualManagerObject) APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object;
                    cache.VisuManagerModified(visu);
                }
            }
        }

        /// <summary>
        /// Saves and reloads every open visual, compound visual and image pool editor so they show
        /// the refreshed target constraints. Other editors are left alone.
        /// </summary>
        private void ReloadTargetConstraintEditorsIfNeeded(IDeviceObject7 device)
        {
            IEditor[] editors = APEnvironment.Engine.EditorManager.GetEditors();

            foreach (IEditor editor in editors)
            {
                if (editor is global::PELTELOR.ElreVia.VisualEditor.IVisualEditor || editor is global::PELTELOR.ElreVia.VisualEditor.ICompoundVisualEditor 
                    || editor is ImagePool.IImagePoolEditor)
                {
                    editor.Save(true);
                    editor.Reload();
                }
            }
        }

        /// <summary>
        /// Finds managers by IVisualManagerObject2; managers implementing only the older interface
        /// are not returned.
        /// </summary>
        private static IEnumerable<IMetaObjectStub> FindAllVisualizationManagers(int nProjectHandle)
        {
            List<IMetaObjectStub> lstVisuals = new List<IMetaObjectStub>();
            foreach (Guid gdObject in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
                if (typeof(IVisualManagerObject2).IsAssignableFrom(mos.ObjectType))
                {
                    lstVisuals.Add(mos);
                }
            }
            return lstVisuals;
        }

        /// <summary>
        /// Depth-first search over sub-objects that collects every VisualManagerObject and still
        /// descends into it and into all other objects.
        /// </summary>
        private void FindVisualManagersRecursive(int nProjectHandle, Guid[] guids, List<IMetaObjectStub> lstManagers)
        {
            Debug.Assert(lstManagers != null, "lstManagers != null");
            foreach (Guid gdObject in guids)
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
                if (typeof(VisualManagerObject).IsAssignableFrom(mos.ObjectType))
                {
                    lstManagers.Add(mos);
                }
                FindVisualManagersRecursive(nProjectHandle, mos.SubObjectGuids, lstManagers);
            }
        }

        /// <summary>
        /// Detects interface changes of a visualization and reports them.
        /// </summary>
        private void CheckForVisuInterfaceChanges(int nProjectHandle, Guid gdObject, object editor)
        {
            // Only modifications made with an editor are examined; modifications with a null
            // editor skip the check.
            if (editor != null)
            {
                IMetaObjectStub mosModified = GetVisualizationMetaObjectStubIf(nProjectHandle, gdObject);
                if (mosModified != null)
                {
                    if (_interfacesTable.IsInterfaceChanged(mosModified))
                    {
                        // Without a primary project the change is neither reported nor
                        // re-snapshotted, so the same difference is found again on the next edited
                        // modification.
                        if (APEnvironment.Engine.Projects.PrimaryProject != null)
                        {
                            OnVisualiziationInterfaceChanged(mosModified);

                            _interfacesTable.UpdateVisualization(mosModified);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a trace object changes, regenerates the language model of every visualization whose
        /// trace element references it.
        /// </summary>
        private void UpdateTracesIfNeeded(int nProjectHandle, Guid gdModifiedObject)
        {
            IMetaObjectStub mosModified = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdModifiedObject);
            if (typeof(ITraceObject).IsAssignableFrom(mosModified.ObjectType))
            {
                foreach (Guid gdObject in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
                {
                    IMetaObjectStub mosVisualization = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
                    if (typeof(VisualObject).IsAssignableFrom(mosVisualization.ObjectType))
                    {
                        VisualObject visu = (VisualObject)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, mosVisualization.ObjectGuid).Object;
                        IVisualElemList visuElements = visu.VisualElemList;
                        for (int i = 0; i < visuElements.Count; ++i)
                        {
                            // Only top-level entries of each visualization's VisualElemList are
                            // inspected; trace elements nested inside groups are not matched here.
                            if (visuElements[i].ElementName.Equals("Trace") && visuElements[i].TypeName.Equals("VisuFbElemTrace"))
                            {
                                IVisualElemMember trace = visuElements[i].GetVisualElemMember("Trace");
                                if (trace != null && ((INameGuidObject)trace.Value).Guid == mosModified.ObjectGuid)
                                {
                                    try
                                    {
                                        // rand.Next() returns 0 to int.MaxValue - 1, so the offset
                                        // is between 1 and int.MaxValue: never 0 and without
                                        // overflow. The put therefore always sees a nonzero
                                        // offset, and the finally block restores 0 afterwards.
                                        System.Random rand = new Random();
                                        visu._iTimestampOffset = rand.Next() + 1;
                                        APEnvironment.LanguageModelMgr.PutLanguageModel(visu, true);
                                    }
                                    finally
                                    {
                                        visu._iTimestampOffset = 0;
                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notifies VisualModeHelperUtilities about an added client, but only while a primary
        /// project is open.
        /// </summary>
        private void CheckVisualizationClientAddedOrMoved(int nProjectHandle, Guid gdObject)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null)
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
                if (typeof(IVisualizationClientObject).IsAssignableFrom(mos.ObjectType))
                {
                    VisualModeHelperUtilities.VisualizationClientAdded(mos);
                }
            }
        }

        /// <summary>
        /// Runs before an object is inserted and can cancel the insertion. It checks a
        /// visualization's profile compatibility, de-duplicates language model GUIDs and may strip
        /// target-visu-light limitations; a manager gets its target properties and GUIDs checked.
        /// </summary>
        private void OnObjectMgr_ObjectAdding(object sender, ObjectAddingEventArgs e)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.Handle != e.ProjectHandle)
            {
                return;
            }

            // Adding a client may change which constraints apply, so all caches are emptied.
            if (typeof(IVisualizationClientObject).IsAssignableFrom(e.Object.GetType()))
            {
                ClearVisualConstraintCheckerCache();
            }

            VisualManagerObject visuMgr = e.Object as VisualManagerObject;
            IVisualObject visObj = e.Object as IVisualObject;

            if (visObj != null)
            {
                try
                {
                    // The cast assumes every visual object implements IVisualObject2. If it does
                    // not, the empty catch below skips the whole profile check.
                    IVisualObject2 visObj2 = (IVisualObject2)visObj;

                    // Must add framebase libraries of the current active visualization profil
                    IVisualizationProfile profile = null;
                    // Uses the active profile with a primary project; otherwise the newest profile
                    // known to the profile manager.
                    if (APEnvironment.Engine.Projects.PrimaryProject != null)
                    {
                        profile = APEnvironment.VisualizationProfileMgr.ActiveProfile;
                    }
                    else
                    {
                        profile = ((IVisualizationProfileManager4)APEnvironment.VisualizationProfileMgr).FindNewestProfile();
                    }

                    if (profile != null)
                    {
                        long lProfileCompatibilityId = profile.CalculateCompatibilityId();
                        // A stored id below zero counts as 0, meaning no profile yet. For example,
                        // -1 becomes 0.
                        long lProfileCompatibilityIdOld = (visObj2.ProfileCompatibilityId < 0) ? 0 : visObj2.ProfileCompatibilityId;

                        // Three cases. Stored 0 with profile id 42: the profile updates are
                        // applied as for a new visualization. Stored 17 with profile id 42: the
                        // insert is cancelled as incompatible. Stored 42 with profile id 42: the
                        // id is stored again.
                        if (lProfileCompatibilityId != lProfileCompatibilityIdOld)
                        {
                            if (lProfileCompatibilityIdOld == 0)
                            {
                                // It should be a newly added visualization
                                try
                                {
                                    APEnvironment.VisualizationProfileMgr.ExecuteUpdates(visObj, null, profile);
                                }
                                catch (Exception ex)
                                {
                                    e.Cancel(ex);
                                    return;
                                }
                            }
                            else
                            {
                                // A visualization made for another profile is rejected.
                                e.Cancel(new Exception(Strings.CannotInsertVisualizationDueToIncompatibleProfile));
                                return;
                            }
                        }
                        else
                        {
                            visObj2.ProfileCompatibilityId = lProfileCompatibilityId;
                        }
                    }
                }
                catch
                {
                }

                // GUID updates need the element list, so a visualization without one skips them.
                if (visObj.VisualElemList != null)
                {
                    UpdateGuidsIfNecessary(e.ProjectHandle, e.ParentObjectGuid, visObj);
                }

                if (visObj.VisualElemList != null)
                {
                    // The light check uses the parent of the insertion point, which is where the
                    // object is being added.
                    CodeGeneration.TargetVisuLight visuLight =
                        new CodeGeneration.TargetVisuLight(e.ProjectHandle, e.ParentObjectGuid);
                    if (visuLight != null && visuLight.IsTargetVisuLight())
                    {
                        // Set for any element or member that the light target does not support.
                        // One hit is enough for the prompt, but the loops still run to the end.
                        bool bMayHaveNonSupported = false;
                        foreach (FlatVisualElementEntry fveEntry in new FlatVisualElementList(visObj.VisualElemList))
                        {
                            string stElementName = CodeGeneration.TargetVisuLightHelper.GetElementNameHelp(fveEntry.Element);
                            if (!visuLight.IsSupportedElement(stElementName))
                            {
                                bMayHaveNonSupported = true;
                            }
                            else if (fveEntry.Element is IVisualElem5)
                            {
                                IVisualElemMemberList members = ((IVisualElem5)fveEntry.Element).MemberList;
                                for (int i = 0; i < members.Count; i++)
                                {
                                    IVisualElemMember member = members[i];
                                    if (!visuLight.IsSupportedElementMember(fveEntry.Element, member.Id, false))
                                    {
                                        bMayHaveNonSupported = true;
                                    }
                                }
                            }
                        }
                        // The default answer is Yes. Declining keeps the elements unchanged and
                        // the insertion goes ahead.
                        if (bMayHaveNonSupported)
                        {
                            string stPrompt = Strings.NotSupportedForTargetVisuLight_Error;
                            if (APEnvironment.MessageService.Prompt(stPrompt, PromptChoice.YesNo,
                                                            PromptResult.Yes,
                                                            "VisualObject_TargetVisuLight_Update") ==
                        PromptResult.Yes)
                            {
                                visuLight.RemoveTargetVisuLightLimitations(visObj.VisualElemList);
                            }
                        }
                    }
                }
            }
            else if (visuMgr != null)
            {
                // Check must target properties must be refreshed
                visuMgr.ResetTargetPropertiesIfNecessary(e.ProjectHandle, e.ParentObjectGuid);

                // A pasted manager gets new language model GUIDs if they collide with an existing
                // manager.
                UpdateGuidsIfNecessary(e.ProjectHandle, e.ParentObjectGuid, visuMgr);
            }
        }

        /// <summary>
        /// Selects which parts CheckVisualizationAddedOrMoved runs; the values can be combined with
        /// |.
        /// </summary>
        [Flags]
        private enum VisuAddedOrMovedTasks
        {
            None = 0,
            ProjectModifications = 1,
            VisuInternalUpdates = 2
        }

        /// <summary>
        /// Handles a visualization that was added or moved. ProjectModifications adds a manager and
        /// libraries, and VisuInternalUpdates records the interface and fixes owning GUIDs and text
        /// ids.
        /// </summary>
        private void CheckVisualizationAddedOrMoved(int nProjectHandle, Guid gdObject, VisuAddedOrMovedTasks tasks)
        {
            IMetaObjectStub mos = GetVisualizationMetaObjectStubIf(nProjectHandle, gdObject);
            if (mos != null)
            {
                IProgressCallback callback = null;
                try
                {
                    if ((tasks & VisuAddedOrMovedTasks.ProjectModifications) == VisuAddedOrMovedTasks.ProjectModifications)
                    {
                        // A progress operation is started only when the project has fewer than two
                        // visualizations.
                        if (!ProjectContainsSeveralVisus(nProjectHandle))
                        {
                            callback = APEnvironment.Engine.StartLengthyOperation();
                            callback.NextTask(Strings.AddingNecessaryProjectObjects, 0, string.Empty);
                        }

                        VisuTaskUpdater updater = new VisuTaskUpdater(nProjectHandle, gdObject);
                        updater.AddVisualManagerIfNeeded();
                    }

                    // The snapshot is taken before owning GUIDs and text ids are written, so it
                    // reflects the interface as added.
                    if ((tasks & VisuAddedOrMovedTasks.VisuInternalUpdates) == VisuAddedOrMovedTasks.VisuInternalUpdates)
                    {
                        _interfacesTable.AddVisualization(mos);
                        AssignOwningObjectGuidsAndMaybeUpdateTextIds(mos);
                    }

                    // Libraries are added only with a primary project, as AddNecessaryLibraries
                    // expects.
                    if ((tasks & VisuAddedOrMovedTasks.ProjectModifications) == VisuAddedOrMovedTasks.ProjectModifications
                        && APEnvironment.Engine.Projects.PrimaryProject != null)
                    {
                        AddNecessaryLibraries(mos);
                    }
                }
                finally
                {
                    if (callback != null)
                    {
                        callback.Finish();
                    }
                }
            }
        }

        /// <summary>
        /// Counts visualizations and stops at the second. For example, objects [visu, folder, visu,
        /// ...] return true at the third object without scanning further; one or no visualization
        /// returns false.
        /// </summary>
        private bool ProjectContainsSeveralVisus(int nProjectHandle)
        {
            int iVisuCount = 0;
            foreach (Guid gdObject in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
                if (typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
                {
                    ++iVisuCount;
                }

                if (iVisuCount >= 2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the libraries a visualization manager needs, but only with a primary project.
        /// </summary>
        private void CheckVisualizationManagerAddedOrMoved(int nProjectHandle, Guid gdObject)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
            Debug.Assert(mos != null);
            if (typeof(IVisualManagerObject).IsAssignableFrom(mos.ObjectType))
            {
                if (APEnvironment.Engine.Projects.PrimaryProject != null)
                {
                    AddNecessaryLibraries(mos);
                }
            }
        }

        /// <summary>
        /// When a manager is pasted that forces Unicode or ANSI strings against the current global
        /// option, switches the option. If another manager exists, it asks first.
        /// </summary>
        private void CheckChangeUnicodeSetting(ObjectAddedEventArgs e)
        {
            if (e == null || e.PastedObject == null)
            {
                // No-paste operation or pasted into old version without reading Unicode info
                return;
            }

            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

            // Is visu manager
            if (typeof(VisualManagerObject).IsAssignableFrom(mos.ObjectType) 
                && APEnvironment.Engine.Projects.PrimaryProject != null
                && mos.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
            {
                IMetaObject metaObj = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
                if (metaObj != null)
                {
                    VisualManagerObject visuMgr = metaObj.Object as VisualManagerObject;
                    if (visuMgr != null)
                    {
                        // && binds tighter than ||, so each side is one mismatch. Forced Unicode
                        // with the option off, or forced ANSI with the option on, enters the
                        // block; managers without a forced mode do not.
                        if (visuMgr.UnicodeSupport == UnicodeSupport.ForceUnicodeMode && !VisualOptionsWatcher.Singleton.UseUnicodeStrings // Not in unicode mode but this project is only Unicode conform
                            || (visuMgr.UnicodeSupport == UnicodeSupport.ForceANSIMode && VisualOptionsWatcher.Singleton.UseUnicodeStrings)) // Unicode mode but this project is only ANSI conform
                        {
                            // Check if another visu manager is available in this project
                            bool bOtherVis = false;
                            // The pasted manager is already in the project, so it is excluded by
                            // GUID; any other VisualManagerObject makes the change need
                            // confirmation.
                            foreach (Guid objGuid in APEnvironment.ObjectMgr.GetAllObjects(mos.ProjectHandle))
                            {
                                IMetaObjectStub mosTmp = APEnvironment.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, objGuid);
                                if (typeof(VisualManagerObject).IsAssignableFrom(mosTmp.ObjectType) && mos.ObjectGuid != mosTmp.ObjectGuid)
                                {
                                    bOtherVis = true;
                                    break;
                                }
                            }
                            // No other visu manager or confirmation of changing
                            if (!bOtherVis || APEnvironment.MessageService.Prompt(Strings.SetUnicodeConfirmation_Text, 
                                PromptChoice.YesNo, PromptResult.Yes, "VisualManagerObject_SetUnicodeConfirmation_Text") == PromptResult.Yes)
                            {
                                // Only the two forced modes change the option; any other
                                // UnicodeSupport value leaves it alone.
                                switch (visuMgr.UnicodeSupport)
                                {
                                    case UnicodeSupport.ForceUnicodeMode:
                                        VisualOptionsWatcher.Singleton.UseUnicodeStrings = true;
                                        break;
                                    case UnicodeSupport.ForceANSIMode:
                                        VisualOptionsWatcher.Singleton.UseUnicodeStrings = false;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a pasted web visualization is marked as the main start page, clears that flag on
        /// the other web visualizations of the same application.
        /// </summary>
        private void CheckWebVisuMainHtmSetting(ObjectAddedEventArgs e)
        {
            if (e == null || e.PastedObject == null)
            {
                // No-paste operation or pasted into old version without reading Unicode info
                return;
            }

            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

            // Is web visu object
            if (typeof(WebVisualizationObject).IsAssignableFrom(mos.ObjectType))
            {
                IMetaObject metaObj = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
                if (metaObj != null)
                {
                    WebVisualizationObject webVisu1 = metaObj.Object as WebVisualizationObject;
                    if (webVisu1 != null)
                    {
                        IWebVisualizationViewSettings5 vs5 = webVisu1.ViewSettings as IWebVisualizationViewSettings5;
                        // Nothing happens unless the view settings implement
                        // IWebVisualizationViewSettings5 and MainStartHtm is set.
                        if (vs5 != null && vs5.MainStartHtm)
                        {
                            Guid guidApp = Utilities.GetApplicationGuid(mos);
                            if (guidApp != Guid.Empty)
                            {
                                // Check if another webvisualization is available in this project
                                foreach(IWebVisualizationObject webvis in Utilities.GetAllObjectsOfTypeBelow<IWebVisualizationObject>(metaObj.ProjectHandle, guidApp))
                                {
                                    // Only other web visualizations with an update rate above zero
                                    // are considered; those with 0 or less keep their flag.
                                    if(webvis.MetaObject.ObjectGuid != metaObj.ObjectGuid && webvis.ViewSettings.UpdateRate > 0)
                                    {
                                        IWebVisualizationViewSettings5 vs5Tmp = webvis.ViewSettings as IWebVisualizationViewSettings5;
                                        if (vs5Tmp != null && vs5Tmp.MainStartHtm)
                                        {
                                            IMetaObject moToModify = APEnvironment.ObjectMgr.GetObjectToModify(webvis.MetaObject.ProjectHandle, webvis.MetaObject.ObjectGuid);
                                            bool bTouch = false;
                                            if (moToModify != null)
                                            {
                                                IWebVisualizationObject webVisuMod = moToModify.Object as IWebVisualizationObject;
                                                if (webVisuMod != null)
                                                {
                                                    IWebVisualizationViewSettings5 vs5Mod = webVisuMod.ViewSettings as IWebVisualizationViewSettings5;
                                                    if (vs5Mod != null && vs5Mod.MainStartHtm)
                                                    {
                                                        // The former main visu is reset
                                                        vs5Mod.MainStartHtm = false;
                                                        bTouch = true;
                                                    }
                                                }
                                            }
                                            // Written back even when nothing changed; bTouch is
                                            // true only when the flag was actually cleared.
                                            APEnvironment.ObjectMgr.SetObject(moToModify, bTouch);
                                        }
                                    }
                                }
                                
                                
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the object's parent GUID to the profile manager, which adds the libraries needed
        /// there. Errors are shown as a message instead of being thrown.
        /// </summary>
        private void AddNecessaryLibraries(IMetaObjectStub mos)
        {
            Debug.Assert(mos != null);
            Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null && mos.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle,
                "APEnvironment.Engine.Projects.PrimaryProject != null && mos.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle");

            try
            {
                APEnvironment.VisualizationProfileMgr.AddNecessaryLibraries(mos.ParentObjectGuid);
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "VisualObject_AddNecessaryLibraries_Error"); 
            }
        }

        /// <summary>
        /// Sets OwningObjectGuid of every element to the visualization's own GUID and writes the
        /// object back touched. An exception still writes the object back before it propagates.
        /// </summary>
        private void AssignOwningObjectGuids(IMetaObjectStub mosVisu)
        {
            Debug.Assert(mosVisu != null, "mosVisu != null");
            IMetaObject mo = null;
            try
            {
                mo = APEnvironment.ObjectMgr.GetObjectToModify(mosVisu.ProjectHandle, mosVisu.ObjectGuid);
                IVisualObject6 vo6 = mo.Object as IVisualObject6;
                Debug.Assert(vo6 != null);
                // EVisualElemType.All is used here, whereas CheckVisuElemOwningObjectGuids only
                // samples the first entry of VisualElemList.
                foreach (IVisualElem ve in vo6.GetVisualElems(EVisualElemType.All))
                {
                    ve.OwningObjectGuid = mo.ObjectGuid;
                }
            }
            finally
            {
                if (mo != null)
                {
                    APEnvironment.ObjectMgr.SetObject(mo, true /*touch*/);
                }
            }
        }

        /// <summary>
        /// Runs the text list update on all elements of the visualization and writes it back
        /// touched.
        /// </summary>
        private void UpdateTextIds(IMetaObjectStub mosVisu)
        {
            Debug.Assert(mosVisu != null, "mosVisu != null");
            IMetaObject mo = null;
            try
            {
                // The searcher is initialized for this visualization and one search is run before
                // the object is checked out for modification.
                IGlobalTextListSearcher searcher = APEnvironment.CreateGlobalTextListSearcher();
                searcher.Initialize(mosVisu.ProjectHandle, mosVisu.ObjectGuid, false);
                bool isInternal;
                string tlName;
                searcher.SearchForTextList("Test", out isInternal, out tlName);
                mo = APEnvironment.ObjectMgr.GetObjectToModify(mosVisu.ProjectHandle, mosVisu.ObjectGuid);
                ((IVisualObject)mo.Object).VisualElemList.Update(VisualUpdateFlags.UpdateTextlist);
            }
            finally
            {
                if (mo != null)
                {
                    APEnvironment.ObjectMgr.SetObject(mo, true/*touch*/);
                }
            }
        }

        /// <summary>
        /// Owning GUIDs are always fixed; text ids are updated only for a visualization in the
        /// primary project.
        /// </summary>
        private void AssignOwningObjectGuidsAndMaybeUpdateTextIds(IMetaObjectStub mosVisu)
        {
            Debug.Assert(mosVisu != null, "mosVisu != null");
            AssignOwningObjectGuids(mosVisu);

            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && mosVisu.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
            {
                UpdateTextIds(mosVisu);
            }
        }

        /// <summary>
        /// Records the interface snapshot of each loaded visualization, so later edits can be
        /// compared with the state at load time.
        /// </summary>
        private void OnObjectMgr_ObjectLoaded(object sender, ObjectEventArgs e)
        {
            // Must be extremely fast because it's called quite often!
            IMetaObjectStub mosVisu = GetVisualizationMetaObjectStubIf(e.ProjectHandle, e.ObjectGuid);
            if (mosVisu != null)
            {
                _interfacesTable.AddVisualization(mosVisu);

                CheckForOldCachedLanguageModelObject(e.ProjectHandle, e.ObjectGuid);
            }
        }

        /// <summary>
        /// Visualizations in the primary project that still carry _bHadCachedLanguageModel trigger
        /// Utilities.DoVersion3130Updates, and the flag is then cleared on the object.
        /// </summary>
        private void CheckForOldCachedLanguageModelObject(int nProjectHandle, Guid objectGuid)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && nProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid);
                // The object is read first and only checked out when the flag is set, which keeps
                // loading cheap for other visualizations.
                if (((VisualObject)mo.Object)._bHadCachedLanguageModel)
                {
                    Utilities.DoVersion3130Updates();

                    IMetaObject moModify = null;
                    try
                    {
                        // Once the flag is cleared and written back, this object does not trigger
                        // the updates again; exceptions during the clearing are ignored.
                        moModify = APEnvironment.ObjectMgr.GetObjectToModify(mo);
                        ((VisualObject)moModify.Object)._bHadCachedLanguageModel = false;
                    }
                    catch
                    {
                        // Just to be sure, exceptions should be ignored
                    }
                    finally
                    {
                        if (moModify != null)
                        {
                            APEnvironment.ObjectMgr.SetObject(moModify, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stub when the object is a visualization, otherwise null. Used as a cheap
        /// type filter on load, modify and add.
        /// </summary>
        private IMetaObjectStub GetVisualizationMetaObjectStubIf(int nProjectHandle, Guid gdObject)
        {
            IMetaObjectStub mosVisu = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdObject);
            Debug.Assert(mosVisu != null);
            if (typeof(IVisualObject).IsAssignableFrom(mosVisu.ObjectType))
            {
                return mosVisu;
            }
            return null;
        }

        /// <summary>
        /// Asks the frame-parameter update command to refresh every visualization that uses the
        /// changed one. Its arguments are "1", the project handle and the GUID in braced "B"
        /// format.
        /// </summary>
        private void UpdateVisualizationsDueToInterfaceChange(IMetaObjectStub mosVisChanged)
        {
            if (APEnvironment.UpdateFrameParametersInAllVisualizationsCommandOrNull != null)
            {
                // The command manager's ExecuteCommand is preferred; without ICommandManager2 the
                // command object is run in batch mode with the same arguments.
                if (APEnvironment.Engine.CommandManager is ICommandManager2)
                {
                    ((ICommandManager2)APEnvironment.Engine.CommandManager).ExecuteCommand(APEnvironment.UpdateFrameParametersInAllVisualizationsCommandTypeGuid,
                        new string[] {"1",
                            mosVisChanged.ProjectHandle.ToString(),
                            mosVisChanged.ObjectGuid.ToString("B")});
                }
                else
                {
                    APEnvironment.UpdateFrameParametersInAllVisualizationsCommandOrNull.ExecuteBatch(
                        new string[] {"1",
                            mosVisChanged.ProjectHandle.ToString(),
                            mosVisChanged.ObjectGuid.ToString("B")});
                }
            }
        }

        /// <summary>
        /// On a primary project switch, looks for applications that have visualizations but no
        /// visualization manager as a direct child. It removes old language model entries from
        /// those visualizations and adds a manager.
        /// </summary>
        private void CheckForVisualObjectManagerDuringPrimaryProjectSwitched()
        {
            Debug.Assert(APEnvironment.Engine.Projects.PrimaryProject != null);
            int nProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            foreach (Guid gdApp in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                IMetaObjectStub mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApp);
                if (typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(mosApp.ObjectType))
                {
                    try
                    {
                        bool bBelowVisuManager = false;
                        // Only direct children of the application are checked; a manager further
                        // down does not count.
                        foreach (Guid gdObject in mosApp.SubObjectGuids)
                        {
                            IMetaObjectStub metaObjectStubTmp = APEnvironment.ObjectMgr.GetMetaObjectStub(mosApp.ProjectHandle, gdObject);
                            if (typeof(IVisualManagerObject).IsAssignableFrom(metaObjectStubTmp.ObjectType))
                            {
                                bBelowVisuManager = true;
                                break;
                            }
                        }

                        // has no visu manager below
                        if (!bBelowVisuManager)
                        {
                            // stAppWithVisu keeps the name of the last start or GVL-creating
                            // visualization found and stays empty if there is none.
                            bool bVisuFound = false;
                            string stAppWithVisu = string.Empty;
                            //search visualization
                            foreach (Guid gdObject in mosApp.SubObjectGuids)
                            {
                                IMetaObjectStub metaObjectStubTmp = APEnvironment.ObjectMgr.GetMetaObjectStub(mosApp.ProjectHandle, gdObject);
                                if (typeof(IVisualObject).IsAssignableFrom(metaObjectStubTmp.ObjectType))
                                {
                                    bVisuFound = true;
                                    IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdObject);
                                    VisualObject visuObj = (VisualObject)metaObject.Object;

                                    // Precedence makes this (Properties set and IsStartVisu) or
                                    // GeneralGvlsCreated, so a visualization with created GVLs
                                    // qualifies even without properties.
                                    if (visuObj.Properties != null && visuObj.Properties.IsStartVisu || visuObj.GeneralGvlsCreated)
                                    {
                                        try
                                        {
                                            stAppWithVisu = metaObject.Name;
                                            metaObject = APEnvironment.ObjectMgr.GetObjectToModify(metaObject);
                                            visuObj = metaObject.Object as VisualObject;
                                            
                                            //must delete old visu managerlangmodels
                                            if (visuObj.GeneralGvlsCreated)
                                            {
                                                // Settings and memory manager POUs are first reset
                                                // on the visualization and then have their language
                                                // models removed. The two global variable lists are
                                                // removed by GUID and then reset.
                                                List<CodeGeneration.GenericFbDescription> fbDescToDelete = new List<CodeGeneration.GenericFbDescription>();
                                                if (visuObj.LanguageModelEntries.VisuSettingsPou != null)
                                                {
                                                    fbDescToDelete.Add(visuObj.LanguageModelEntries.VisuSettingsPou);
                                                    visuObj.LanguageModelEntries.ResetSettingsPou();
                                                }
                                                if (visuObj.LanguageModelEntries.MemoryManInitPou != null)
                                                {
                                                    fbDescToDelete.Add(visuObj.LanguageModelEntries.MemoryManInitPou);
                                                    visuObj.LanguageModelEntries.ResetMemManInitPou();
                                                }
                                                
                                                foreach (CodeGeneration.GenericFbDescription fbDesc in fbDescToDelete)
                                                {
                                                    CodeGeneration.LanguageModelUtils.RemoveLanguageModelOfFbDesc(fbDesc , metaObject.ProjectHandle);
                                                }

                                                if (visuObj.LanguageModelEntries.TheVisuGlobalVarList != Guid.Empty)
                                                {
                                                    CodeGeneration.LanguageModelUtils.RemoveLanguageModelOfObject(metaObject.ProjectHandle, visuObj.LanguageModelEntries.TheVisuGlobalVarList);
                                                    visuObj.LanguageModelEntries.ResetTheVisuGlobalVarList();
                                                }
                                                if (visuObj.LanguageModelEntries.GlobalVarList != Guid.Empty)
                                                {
                                                    CodeGeneration.LanguageModelUtils.RemoveLanguageModelOfObject(metaObject.ProjectHandle, visuObj.LanguageModelEntries.GlobalVarList);
                                                    visuObj.LanguageModelEntries.ResetGlobalVarList();
                                                }
                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            System.Diagnostics.Debug.Write(ex.Message);
                                        }
                                        finally
                                        {
                                            // Written back only if the object was actually checked
                                            // out. If GetObjectToModify threw, metaObject is still
                                            // the read-only copy and is skipped.
                                            if (metaObject.IsToModify)
                                            {
                                                APEnvironment.ObjectMgr.SetObject(metaObject, true);
                                            }
                                        }
                                    }
                                }
                            }

                            // application is not the last application with this visualization
                            if (bVisuFound)
                            {
                                // Any visualization below the application, even one that did not
                                // qualify above, leads to AddVisualManagerIfNeeded with the
                                // collected name.
                                VisuTaskUpdater visuTaskUpdater = new VisuTaskUpdater(mosApp.ProjectHandle, mosApp.ObjectGuid, true);
                                visuTaskUpdater.AddVisualManagerIfNeeded(stAppWithVisu);
                            }
                        }
                    }
                    catch
                    {
                        // we don't bother if something went wrong here
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the weak subscribers with this watcher as sender and the visualization's handle,
        /// GUID and index; with no subscribers nothing is raised.
        /// </summary>
        private void RaiseVisualizationInterfaceChanged(IMetaObjectStub mosChangedVis)
        {
            if (_ehVisualizationInterfaceChanged != null)
            {
                _ehVisualizationInterfaceChanged.Invoke(new object[] { this, new ObjectEventArgs(mosChangedVis.ProjectHandle, mosChangedVis.ObjectGuid, mosChangedVis.Index) });
            }
        }

        private CompileApplicationWithInternalVisualizationEventArgs CreateCompileArgsWithInternalVisu(CompileEventArgs args, IVisualManagerObject vmo)
        {
            return new CompileApplicationWithInternalVisualizationEventArgs(vmo.MetaObject.ProjectHandle, args, vmo);
        }
        private AfterCompileApplicationWithInternalVisualizationEventArgs CreateAfterCompileArgsWithInternalVisu(AfterCompileEventArgs args, IVisualManagerObject vmo)
        {
            return new AfterCompileApplicationWithInternalVisualizationEventArgs(vmo.MetaObject.ProjectHandle, args, vmo);
        }

        private InternalVisualizationEventArgs CreateInternalVisualizationEventArgs(IVisualManagerObject vmo)
        {
            return new InternalVisualizationEventArgs(vmo.MetaObject.ProjectHandle, vmo.MetaObject.ParentObjectGuid, vmo);
        }

        private DuringDownloadWithInternalVisualizationEventArgs CreateDuringDownloadArgsWithInternalVisu(IVisualManagerObject vmo)
        {
            return new DuringDownloadWithInternalVisualizationEventArgs(vmo.MetaObject.ProjectHandle, vmo.MetaObject.ParentObjectGuid, vmo);
        }

        #region Interface ID updates to prevent constraint errors during updates
        /// <summary>
        /// If any manager already in the project reports the same language model GUIDs as the one
        /// being added, the added manager gets new ones. This avoids two managers sharing generated
        /// GUIDs.
        /// </summary>
        private void UpdateGuidsIfNecessary(int projectHandle, Guid parentObjectGuid, IVisualManagerObject vmo)
        {
            VisualManagerObject vmoAdded = vmo as VisualManagerObject;
            bool bRecreateGuids = false;
            if (vmoAdded != null)
            {
                // GetAllObjects reads managers lazily, so the scan stops loading objects at the
                // first match.
                foreach (VisualManagerObject vmoDest in GetAllObjects<VisualManagerObject>(projectHandle))
                {
                    if (vmoDest.HaveSameLMGuids(vmoAdded))
                    {
                        bRecreateGuids = true;
                        break;
                    }
                }

                if (bRecreateGuids)
                {
                    vmoAdded.UpdateLMGuids();
                }
            }
        }

        /// <summary>
        /// If the added visualization's inputs POU GUID equals one already in the project, all its
        /// language model entries and element-specific GUIDs are regenerated. Owning GUIDs are
        /// always cleared.
        /// </summary>
        private void UpdateGuidsIfNecessary(int projectHandle, Guid parentObjectGuid, IVisualObject vo)
        {
            VisualObject visuAdded = vo as VisualObject;
            bool bRecreateGuids = false;
            if (visuAdded != null)
            {
                // Only the VisuInputsPou FbGuid is compared, as the sign of a copied
                // visualization.
                foreach (VisualObject visuDest in GetAllObjects<VisualObject>(projectHandle))
                {
                    if (visuDest.LanguageModelEntries.VisuInputsPou.FbGuid == visuAdded.LanguageModelEntries.VisuInputsPou.FbGuid)
                    {
                        bRecreateGuids = true;
                        break;
                    }
                }

                if (bRecreateGuids)
                {
                    visuAdded.LanguageModelEntries.Update();
                }
            }

            // Remove OwningObjectGuids
            foreach (VisualElem.IVisualElem visualElem in visuAdded.VisualElemList)
            {
                // Owning GUIDs are cleared for each element; CheckVisualizationAddedOrMoved
                // assigns them again after the object has been added.
                visualElem.OwningObjectGuid = Guid.Empty;
                if (visualElem is IVisualElem4 && bRecreateGuids)
                {
                    ((IVisualElem4)visualElem).UpdateElementSpecificLanguageModelGuids();
                }
            }
        }

        /// <summary>
        /// Lazy iterator over the project's objects of type T. Each matching object is read only
        /// when the caller advances to it.
        /// </summary>
        private IEnumerable<T> GetAllObjects<T>(int projectHandle)
        {
            Guid[] guids = APEnvironment.ObjectMgr.GetAllObjects(projectHandle);
            foreach (Guid guid in guids)
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
                if (typeof(T).IsAssignableFrom(mos.ObjectType))
                {
                    IMetaObject vmoMetaObject = APEnvironment.ObjectMgr.GetObjectToRead(projectHandle, guid);
                    yield return (T)vmoMetaObject.Object;
                }
            }
        }
        #endregion

        #region XML Repository stuff
        /// <summary>
        /// After an object is added, runs the internal visualization updates, then the Unicode and
        /// main start page checks for pasted managers and web visualizations.
        /// </summary>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            CheckVisualizationAddedOrMoved(e.ProjectHandle, e.ObjectGuid, VisuAddedOrMovedTasks.VisuInternalUpdates);
            CheckChangeUnicodeSetting(e as ObjectAddedEventArgs);
            CheckWebVisuMainHtmSetting(e as ObjectAddedEventArgs);
        }
        #endregion

        #region VisualizationInterfaceChanged event
        /// <summary>
        /// Subscribers are kept in the WeakMulticastDelegate through CombineUnique and Remove;
        /// RaiseVisualizationInterfaceChanged invokes them.
        /// </summary>
        public event ObjectEventHandler VisualizationInterfaceChanged
        {
            add
            {
                this._ehVisualizationInterfaceChanged =
                    WeakMulticastDelegate.CombineUnique(this._ehVisualizationInterfaceChanged, value);
            }
            remove
            {
                this._ehVisualizationInterfaceChanged =
                    WeakMulticastDelegate.Remove(this._ehVisualizationInterfaceChanged, value);
            }
        }
        #endregion //VisualizationInterfaceChanged event

        #region On... methods

        /// <summary>
        /// Subscribers are notified first, then all dependent visualizations are updated. Errors
        /// from the update are shown as a message, while errors thrown by subscribers propagate to
        /// the caller.
        /// </summary>
        protected virtual void OnVisualiziationInterfaceChanged(IMetaObjectStub mosVisualization)
        {
            // Raise event for CT
            RaiseVisualizationInterfaceChanged(mosVisualization);

            // Updates
            try
            {
                UpdateVisualizationsDueToInterfaceChange(mosVisualization);
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "VisualObject_VisualizationInterfaceChanged_Error");
            }
        }
        #endregion

        #region Old event handling
        /// <summary>
        /// Runs add checks for objects of the primary project with both task sets, then the manager
        /// and client checks, but skips all of them while undo is in progress.
        /// </summary>
        private void Obsolete_OnObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.Handle != e.ProjectHandle)
            {
                return;
            }

            // Changes replayed by undo are left alone, so no task, manager or library is added for
            // them.
            if (!APEnvironment.ObjectMgr.GetUndoManager(e.ProjectHandle).InUndo)
            {
                CheckVisualizationAddedOrMoved(e.ProjectHandle, e.ObjectGuid, VisuAddedOrMovedTasks.ProjectModifications | VisuAddedOrMovedTasks.VisuInternalUpdates);

                CheckVisualizationManagerAddedOrMoved(e.ProjectHandle, e.ObjectGuid);

                CheckVisualizationClientAddedOrMoved(e.ProjectHandle, e.ObjectGuid);
            }
        }

        /// <summary>
        /// Same checks as the add handler, for objects moved within the primary project, also
        /// skipped during undo.
        /// </summary>
        private void Obsolete_OnObjectMgr_ObjectMoved(object sender, ObjectMovedEventArgs e)
        {
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.Handle != e.ProjectHandle)
            {
                return;
            }

            ObjectEventArgs eNew = new ObjectEventArgs(e.ProjectHandle, e.ObjectGuid, -1);
            if (!APEnvironment.ObjectMgr.GetUndoManager(e.ProjectHandle).InUndo)
            {
                CheckVisualizationAddedOrMoved(e.ProjectHandle, e.ObjectGuid, VisuAddedOrMovedTasks.ProjectModifications | VisuAddedOrMovedTasks.VisuInternalUpdates);

                CheckVisualizationManagerAddedOrMoved(e.ProjectHandle, e.ObjectGuid);

                CheckVisualizationClientAddedOrMoved(e.ProjectHandle, e.ObjectGuid);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// While a copy, cut or export command runs, VisualManagerObject.s_bInCopyOrExport is true;
        /// OnCommandExecuted resets it.
        /// </summary>
        private void OnCommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            if (e.CommandGuid == GUID_EDITCOPY || e.CommandGuid == GUID_EDITCUT || e.CommandGuid == GUID_EXPORT)
            {
                VisualManagerObject.s_bInCopyOrExport = true;
            }
        }

        /// <summary>
        /// Resets the static flag for the same three commands; other commands leave it unchanged.
        /// </summary>
        private void OnCommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            if (e.CommandGuid == GUID_EDITCOPY || e.CommandGuid == GUID_EDITCUT || e.CommandGuid == GUID_EXPORT)
            {
                VisualManagerObject.s_bInCopyOrExport = false;
            }
        }

        /// <summary>
        /// Command GUIDs compared by OnCommandExecuting and OnCommandExecuted.
        /// </summary>
        static readonly Guid GUID_EDITCUT = new Guid("{586FB001-60CA-4dd1-A2F9-F9319EE13C95}");
        //Edit copy
        static readonly Guid GUID_EDITCOPY = new Guid("{E76B8E0B-9247-41e7-93D5-80FE36AF9449}");
        //Edit implicit/explicit export command
        static readonly Guid GUID_EXPORT = new Guid("{2B5CA59B-BA1D-457d-8F49-0016A3F0E4D7}");
    }
}
