/*
 * Hosts the diagram editor as a view in the engine's frame and keeps the diagram and the project's
 * device objects in step in both directions. Shape events raised by the base editor (insert,
 * remove, move, edit, reset, select) become object-manager calls. Static object-manager handlers
 * route added, removed and renamed objects to the open editor of their target device. The
 * _isUpdatingGUI flag is set around inserts, removals and added objects so the echo from the other
 * side is ignored, and removed objects are kept as saved copies so undo and paste can restore
 * them. The layout lives in a per-object auxiliary file written by Save and read by Reload, and
 * the nested helper reaches the project's undo manager by reflection so diagram operations share
 * its history.
 */
namespace Evsatro.DiagramEditor {
    [_3S.ElreVia.Core.Components.TypeGuidAttribute("{CAC8E456-5137-4060-83BD-A402DC4C84F1}")]
    public class DiagramEditorWrapper : Evsatro.DiagramEditor.Base.Controls.DiagramEditor, IDiagramEditorWrapper, _3S.ElreVia.Core.Views.IEditorView, _3S.ElreVia.Core.Views.IView, _3S.ElreVia.Core.Objects.IEditor, _3S.ElreVia.Core.Printing.IPrintable, _3S.ElreVia.Core.Printing.IPrintPainter, _3S.ElreVia.Core.Views.INotifyOnVisibilityChanged {
        internal static readonly System.Guid RedoCommandGuid;
        /// <summary>
        /// Maps the standard edit command ids to an enabled test and an action, both taking the
        /// editor they act on. CanExecuteStandardCommand and ExecuteStandardCommand look commands
        /// up here, so an id that is not in the map is reported as not executable, and executing it
        /// does nothing.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<System.Guid, DiagramEditorWrapper.CommandAction> StandardCommands;
        private static readonly System.Guid ResetToDefaultsCommandGuid;
        private static readonly System.Guid PropertiesCommandGuid;
        /// <summary>
        /// Set only while a copied object is pasted back through the structured view in
        /// DiagramEditorWrapper_DeviceInserted. UndoManager_AfterEndCompoundAction then pops the
        /// compound action that paste leaves on the undo stack. Because it is static, it is shared
        /// by every open editor.
        /// </summary>
        private static bool _ignorePasteFromStreamAction;
        /// <summary>
        /// True between the primary project's closing and closed notifications; during that window
        /// ViewClosing lets the editor view close.
        /// </summary>
        private static bool isPrimaryProjectClosing;
        /// <summary>
        /// Cache behind DiagramEditorWrapperInstance. Dispose clears it only when it points at the
        /// editor being disposed.
        /// </summary>
        private static DiagramEditorWrapper diagramEditorWrapperInstance;
        /// <summary>
        /// Shared by all editors. While it is set, the static object-manager handlers and
        /// ObjectMgr_ObjectRemoving ignore every notification, not only those for the editor that
        /// was suspended.
        /// </summary>
        private static bool isSuspended;
        /// <summary>
        /// Stays -1 until the first SetObject. The UndoManagerHelper constructor reads -1 as the
        /// cue to subscribe this editor to the undo manager, and only then stores the handle here.
        /// </summary>
        private int _projectHandle;
        private System.Guid _objectGuid;
        /// <summary>
        /// Cleared by SetObject and set by Reload, so the first Reload after binding reads the
        /// stored layout without first writing the constructor's empty configuration over it.
        /// </summary>
        private bool _isAlreadyRunReloadOnce;
        /// <summary>
        /// Id that ObjectAddedHandler records while _isUpdatingGUI is set. The paste path falls
        /// back to it when the paste conflict callback reports no new id.
        /// </summary>
        private System.Guid _addedObjectId;
        /// <summary>
        /// Cached meta object of the edited object, either read-only or modifiable. Save drops it
        /// after writing a modifiable one, so the next call fetches a fresh one.
        /// </summary>
        private _3S.ElreVia.Core.Objects.IMetaObject _metaObject;
        /// <summary>
        /// Reentrancy guard, set while this editor itself changes the project or the diagram. The
        /// handlers reached by the resulting events see it and return early instead of repeating
        /// the change.
        /// </summary>
        private bool _isUpdatingGUI;
        private bool _isVisible;
        /// <summary>
        /// Library browser whose cable-selection event this editor listens to. It is kept so that
        /// BindToLibraryBrowser(true) detaches from the same instance it attached to.
        /// </summary>
        private LibraryBrowserWrapper associatedLibraryBrowser;
        /// <summary>
        /// Runs once for the type, so the handlers it attaches are static and shared by all
        /// editors. The object-manager handlers are attached only if the object manager exists when
        /// the type is first used.
        /// </summary>
        static DiagramEditorWrapper() {
            RedoCommandGuid = CodeBase.Guids.CommandGuids.EditRedoCommandGuid;
            StandardCommands = new System.Collections.Generic.Dictionary<System.Guid, DiagramEditorWrapper.CommandAction>(){[CodeBase.Guids.CommandGuids.EditUndoCommandGuid] = new DiagramEditorWrapper.CommandAction(new System.Func<DiagramEditorWrapper, bool>((DiagramEditorWrapper editor) => {
                return editor.CanUndo();
            } ), new System.Action<DiagramEditorWrapper>((DiagramEditorWrapper editor) => {
                editor.ExecuteEditorUndo();
                return;
            } )), [CodeBase.Guids.CommandGuids.EditRedoCommandGuid] = new DiagramEditorWrapper.CommandAction(new System.Func<DiagramEditorWrapper, bool>((DiagramEditorWrapper editor) => {
                return editor.CanRedo();
            } ), new System.Action<DiagramEditorWrapper>((DiagramEditorWrapper editor) => {
                editor.ExecuteEditorRedo();
                return;
            } )), [CodeBase.Guids.CommandGuids.EditCopyCommandGuid] = new DiagramEditorWrapper.CommandAction(new System.Func<DiagramEditorWrapper, bool>((DiagramEditorWrapper editor) => {
                return editor.CanCopy();
            } ), new System.Action<DiagramEditorWrapper>((DiagramEditorWrapper editor) => {
                editor.ExecuteEditorCopy();
                return;
            } )), [CodeBase.Guids.CommandGuids.EditCutCommandGuid] = new DiagramEditorWrapper.CommandAction(new System.Func<DiagramEditorWrapper, bool>((DiagramEditorWrapper editor) => {
                return editor.CanCut();
            } ), new System.Action<DiagramEditorWrapper>((DiagramEditorWrapper editor) => {
                editor.ExecuteEditorCut();
                return;
            } )), [CodeBase.Guids.CommandGuids.DeleteCommandGuid] = new DiagramEditorWrapper.CommandAction(new System.Func<DiagramEditorWrapper, bool>((DiagramEditorWrapper editor) => {
                return editor.CanDelete();
            } ), new System.Action<DiagramEditorWrapper>((DiagramEditorWrapper editor) => {
                editor.ExecuteEditorDelete();
                return;
            } )), [CodeBase.Guids.CommandGuids.PasteCommandGuid] = new DiagramEditorWrapper.CommandAction(new System.Func<DiagramEditorWrapper, bool>((DiagramEditorWrapper editor) => {
                return editor.CanPaste();
            } ), new System.Action<DiagramEditorWrapper>((DiagramEditorWrapper editor) => {
                editor.ExecuteEditorPaste();
                return;
            } ))};
            // Command ids passed to the command manager by DiagramEditorWrapper_DeviceReset and by
            // ExecutePropertiesCommandForCurrentSelectedObject.
            ResetToDefaultsCommandGuid = new System.Guid("{e1401603-add3-4257-947f-38e35d35e5a8}");
            PropertiesCommandGuid = new System.Guid("{748e63e2-68e6-4364-b7dc-8c09a4891a15}");
            isPrimaryProjectClosing = false;
            if ((object)AP.Deps.ObjectMgr!=null)
             {
                ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ObjectRemoved += new _3S.ElreVia.Core.Objects.ObjectRemovedEventHandler(ObjectMgr_ObjectRemoved);
                ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ObjectRenamed += new _3S.ElreVia.Core.Objects.ObjectRenamedEventHandler(ObjectMgr_ObjectRenamed);
                ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ProjectClosing += new _3S.ElreVia.Core.Objects.ProjectClosingEventHandler(ObjectMgr_ProjectClosing);
                ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ProjectClosed += new _3S.ElreVia.Core.Objects.ProjectClosedEventHandler(ObjectMgr_ProjectClosed);
            }
            // Lets the diagram editor claim device-editor requests for bus devices, and disable
            // the devices of a removed rack.
            BehavioralHooks.DeviceEditorSelection += new System.EventHandler<DeviceEditorSelectionEventArgs>(OnDeviceEditorSelection);
            NonCoDeSysDeviceEvents += new System.EventHandler<Evsatro.Devices.Verification.CommonObjectEventArgs>(OnNonCoDeSysDeviceEvents);
        }
        /// <summary>
        /// Shapes remembered by DeselectAllObjects and reselected by RestoreSelection around an
        /// undo. Between those calls the list only grows; it is cleared once the selection is
        /// restored.
        /// </summary>
        private Nevron.Dom.NNodeList _nodeList = new Nevron.Dom.NNodeList();
        /// <summary>
        /// Starts with an empty configuration and no project (-1) until SetObject is called. Each
        /// instance subscribes to the base editor's shape events and to frame view events, removal
        /// vetoes and command-enable queries. Dispose detaches the frame, command and removal
        /// subscriptions.
        /// </summary>
        public DiagramEditorWrapper() {
            _projectHandle = -1;
            Configuration = Evsatro.Devices.DeviceData.Configuration.CreateEmpty();
            DeviceInserted += new System.EventHandler<Evsatro.DiagramEditor.Base.DeviceEventArgs>(DiagramEditorWrapper_DeviceInserted);
            DeviceRemoved += new System.EventHandler<Evsatro.DiagramEditor.Base.DeviceEventArgs>(DiagramEditorWrapper_DeviceRemoved);
            DeviceShapeMoved += new System.EventHandler<Evsatro.DiagramEditor.Base.DeviceEventArgs>(DiagramEditorWrapper_DeviceShapeMoved);
            DeviceEdit += new System.EventHandler<Evsatro.DiagramEditor.Base.DeviceEventArgs>(DiagramEditorWrapper_DeviceEdit);
            DeviceReset += new System.EventHandler<Evsatro.DiagramEditor.Base.DeviceEventArgs>(DiagramEditorWrapper_DeviceReset);
            DeviceSelection += new System.EventHandler<Evsatro.DiagramEditor.Base.DeviceEventArgs>(DiagramEditorWrapper_DeviceSelection);
            // The frame subscriptions are made only when the engine and its frame exist, for
            // example not in a headless run.
            if ((object)AP.Deps.Engine!=null && (object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame!=null)
             {
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.ViewOpening += new _3S.ElreVia.Core.Views.ViewCancelEventHandler(ViewOpenedHandler);
                ((_3S.ElreVia.Core.Views.IFrame4)(object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame).ViewClosing += new _3S.ElreVia.Core.Views.ViewCancelEventHandler(ViewClosing);
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.ViewClosed += new _3S.ElreVia.Core.Views.ViewEventHandler(ViewClosedHandler);
            }
            ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ObjectRemoving += new _3S.ElreVia.Core.Objects.ObjectCancelEventHandler(ObjectMgr_ObjectRemoving);
            ((_3S.ElreVia.Core.ICommandManager11)AP.CommandManager).QueryCommandEnabled += new System.EventHandler<_3S.ElreVia.Core.QueryCommandEnabledEventArgs>(DisableCommands);
        }
        public static event System.EventHandler VisibilityChanged;
        /// <summary>
        /// Raised by this editor for shapes with no device id, which have no project object of
        /// their own.
        /// </summary>
        public static event System.EventHandler<Evsatro.Devices.Verification.CommonObjectEventArgs> NonCoDeSysDeviceEvents;
        /// <summary>
        /// Lazily finds the first open view made by the diagram editor factory and caches it. In
        /// no-UI mode nothing is searched, and the cached value is returned as it stands. Once
        /// cached, the same editor is returned until its Dispose clears the cache, even if other
        /// diagram editors open meanwhile.
        /// </summary>
        [System.Obsolete("MULTI-TARGET.")]
        public static DiagramEditorWrapper DiagramEditorWrapperInstance {
            get {
                if (!Evsatro.Devices.CoDeSysDeviceHelper.IsNoUI && diagramEditorWrapperInstance == null) {
                    foreach (_3S.ElreVia.Core.Views.IView view in ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid)) {
                        diagramEditorWrapperInstance = (object)view as DiagramEditorWrapper;
                        if (diagramEditorWrapperInstance != null) {
                            break;
                        }
                    }
                }
                return diagramEditorWrapperInstance;
            }
        }
        public static bool IsPrimaryProjectClosed {
            get {
                return (object)AP.PrimaryProject == null;
            }
        }
        public _3S.ElreVia.Core.Objects.IEditor Editor {
            get {
                return this;
            }
        }
        public bool IsVisible {
            get {
                return _isVisible;
            }
        }
        public System.Windows.Forms.Control Control {
            get {
                return this;
            }
        }
        /// <summary>
        /// Names the view after the first device of type 40064 found in this editor's project. The
        /// name is empty when there is none or it has no device info, and the result is formatted
        /// into the resource string. Description returns the same text.
        /// </summary>
        public string Caption {
            get {
                string busName = System.Linq.Enumerable.FirstOrDefault<_3S.ElreVia.DeviceObject.IDeviceObject>(CodeBase.Extensions.ObjectManagerExtension.GetAllDevices((_3S.ElreVia.Core.Objects.IObjectManager)AP.ObjectManager, ProjectHandle, 40064))?.DeviceInfo.Name ?? string.Empty;
                return string.Format(Evsatro.Resources.Strings.ConfigurationNextoBus, (object)busName);
            }
        }
        /// <summary>
        /// Default and possible docking positions are the same value, so the frame is offered no
        /// other placement.
        /// </summary>
        public _3S.ElreVia.Core.Views.DockingPosition DefaultDockingPosition {
            get {
                return (_3S.ElreVia.Core.Views.DockingPosition)32;
            }
        }
        public _3S.ElreVia.Core.Views.DockingPosition PossibleDockingPositions {
            get {
                return (_3S.ElreVia.Core.Views.DockingPosition)32;
            }
        }
        public string Description {
            get {
                return Caption;
            }
        }
        public System.Drawing.Icon LargeIcon {
            get {
                return Evsatro.DiagramEditor.Properties.Resources.DiagramEditor;
            }
        }
        public System.Drawing.Icon SmallIcon {
            get {
                return Evsatro.DiagramEditor.Properties.Resources.DiagramEditor;
            }
        }
        public System.Windows.Forms.Control[] Panes {
            get {
                return null;
            }
        }
        public System.Guid ObjectGuid {
            get {
                return _objectGuid;
            }
        }
        public int ProjectHandle {
            get {
                return _projectHandle;
            }
        }
        /// <summary>
        /// True while the project's undo manager is running an undo or a redo. Constructing the
        /// helper first selects the manager for this editor's project.
        /// </summary>
        public override bool IsUndoingOrRedoing {
            get {
                return new DiagramEditorWrapper.UndoManagerHelper(this).IsUndoingOrRedoing;
            }
        }
        /// <summary>
        /// Finds the project object that new devices are added under. While a new project is being
        /// created, this is the first configuration device of type 40064 that the bus look also
        /// recognizes as a bus device. Otherwise it is the first device whose categories include
        /// 43000. A device is built from each data item only to read its type and categories; data
        /// that yields no device is skipped, and Guid.Empty is returned when nothing matches.
        /// </summary>
        private System.Guid ParentDeviceId {
            get {
                foreach (Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase deviceData in (System.Collections.Generic.IEnumerable<Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase>)Configuration) {
                    Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase device = Evsatro.Devices.DeviceBuilder.CreateDeviceFromData(deviceData);
                    if ((object)device!=null)
                     {
                        if (Evsatro.DiagramEditor.Commands.CustomizedNewCommand.CreatingNew)
                         {
                            bool isBusDevice = AP.NextoSystem.Looks.Bus.IsDevice(((_3S.ElreVia.DeviceObject.IDeviceObject)deviceData.DeviceObject)?.DeviceIdentification);
                            if (!(device.DeviceType==40064 & isBusDevice))
                             {
                                continue;
                            }
                            return deviceData.UniqueId;
                        }
                        else
                         {
                            if (Evsatro.Devices.DeviceCategories.HasCategory(device.Categories, 43000)) {
                                return deviceData.UniqueId;
                            }
                            continue;
                        }
                    }
                }
                return default(System.Guid);
            }
        }
        /// <summary>
        /// The (handle, id) tuple is converted to an object reference, and the device helper sets
        /// that object's disable flag. Objects placed through the diagram are kept disabled this
        /// way after they are added.
        /// </summary>
        public static void SetDisabledDevice(int projectHandle, System.Guid deviceId, bool disable) {
            AP.Deps.DeviceHelper.SetDisable((CodeObject.ObjectRef)new System.ValueTuple<int, System.Guid>(projectHandle, deviceId), disable);
        }
        /// <summary>
        /// Resolves a meta object's editor by its handle and guid; a null meta object gives null.
        /// </summary>
        [System.Obsolete("MULTI-TARGET.")]
        public static DiagramEditorWrapper FindCorrectEditor(_3S.ElreVia.Core.Objects.IMetaObject metaObject) {
            if ((object)metaObject!=null)
             {
                return FindCorrectEditor(metaObject.ProjectHandle, metaObject.ObjectGuid);
            }
            return null;
        }
        /// <summary>
        /// Maps any object to the open editor of the target device it belongs to. An empty id, an
        /// unknown project handle or an object that is not a device object gives null. The device
        /// helper resolves the target device, and the editor is the open diagram view whose
        /// ObjectGuid equals that target's guid. When no such view is open the result is null, and
        /// callers such as ObjectMgr_ObjectAdded fall back to other routes.
        /// </summary>
        [System.Obsolete("MULTI-TARGET.")]
        public static DiagramEditorWrapper FindCorrectEditor(int projectHandle, System.Guid objectId) {
            if (objectId.Equals(System.Guid.Empty)) {
                return null;
            }
            if ((object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.GetProjectByHandle(projectHandle)==null)
             {
                return null;
            }
            _3S.ElreVia.Core.Objects.IMetaObjectStub stub = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetMetaObjectStub(projectHandle, objectId);
            if (!typeof(_3S.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(stub.ObjectType)) {
                return null;
            }
            _3S.ElreVia.Core.Objects.IMetaObjectStub targetStub = Evsatro.Devices.CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, objectId);
            if ((object)targetStub!=null)
             {
                DiagramEditorWrapper editor = FindEditorByTargetId(targetStub.ObjectGuid);
                if (editor!=null)
                 {
                    return editor;
                }
            }
            return null;
        }
        public static void ExecutePropertiesCommandForCurrentSelectedObject() {
            ((object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).CommandManager as _3S.ElreVia.Core.ICommandManager2).ExecuteStandardCommand(PropertiesCommandGuid, true);
        }
        /// <summary>
        /// isSuspended is static, so suspending one editor silences the static object-manager
        /// handlers for every editor, while only this control is disabled. ResumeDiagramEditor
        /// re-enables the control before clearing the flag.
        /// </summary>
        public void SuspendDiagramEditor() {
            isSuspended = true;
            this.Enabled = false;
        }
        public void ResumeDiagramEditor() {
            this.Enabled = true;
            isSuspended = false;
        }
        /// <summary>
        /// Looks up the object's current device identification and rebuilds its shape from the
        /// identification's id. If no identification is found, the diagram is left unchanged.
        /// </summary>
        public void UpdateDeviceShape(CodeObject.ObjectRef deviceRef) {
            _3S.ElreVia.Core.Device.IDeviceIdentification identification = CodeObject.Devicer.GetDeviceIdentification(CodeObject.Stubber.ToStub(deviceRef));
            if ((object)identification==null)
             {
                return;
            }
            UpdateDeviceShape(identification.Id, deviceRef.ObjectGuid);
        }
        /// <summary>
        /// The diagram has no text positions. Comparisons report equal, the selection is always
        /// position -1 with length 0, and marking or selecting ranges does nothing. That empty
        /// selection is the only range CreatePrintPainter accepts.
        /// </summary>
        public int ComparePositions(long position1, long position2) {
            return 0;
        }
        public void GetSelection(out long position, out int length) {
            position = -1L;
            length = 0;
        }
        public void Mark(long position, int length, object tag) {
        }
        public void Select(long position, int length) {
        }
        public void UnmarkAll(object tag) {
        }
        /// <summary>
        /// An unknown id answers false without a failed lookup. Known ids defer to the editor's own
        /// tests, such as CanUndo or CanPaste.
        /// </summary>
        public bool CanExecuteStandardCommand(System.Guid commandGuid) {
            return StandardCommands.ContainsKey(commandGuid) && StandardCommands[commandGuid].CanExecute(this);
        }
        /// <summary>
        /// The selection is saved and cleared before the undo and restored after it, keeping only
        /// shapes still on the active layer, so shapes the undo removed are not reselected. Redo
        /// below neither saves nor restores the selection.
        /// </summary>
        public void ExecuteEditorUndo() {
            DiagramEditorWrapper.UndoManagerHelper helper = new DiagramEditorWrapper.UndoManagerHelper(this);
            DeselectAllObjects();
            helper.Undo();
            RestoreSelection();
        }
        public void ExecuteEditorRedo() {
            DiagramEditorWrapper.UndoManagerHelper helper = new DiagramEditorWrapper.UndoManagerHelper(this);
            helper.Redo();
        }
        public void ExecuteStandardCommand(System.Guid commandGuid) {
            DiagramEditorWrapper.CommandAction action = null;
            if (StandardCommands.TryGetValue(commandGuid, out action)) {
                action.Execute(this);
            }
        }
        /// <summary>
        /// Keeps the cached meta object only when it is already modifiable; a cached read-only
        /// copy, or no cache at all, is replaced by a modifiable object from the object manager.
        /// Example: after GetObjectToRead, the first GetObjectToModify fetches anew and a second
        /// call returns the same object.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject GetObjectToModify() {
            if ((object)_metaObject==null || !_metaObject.IsToModify)
             {
                _metaObject = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetObjectToModify(_projectHandle, _objectGuid);
            }
            return _metaObject;
        }
        /// <summary>
        /// Returns whatever is cached, which may be a modifiable object from GetObjectToModify. A
        /// read-only object is fetched only when nothing is cached.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject GetObjectToRead() {
            if ((object)_metaObject==null)
             {
                _metaObject = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(_projectHandle, _objectGuid);
            }
            return _metaObject;
        }
        /// <summary>
        /// A dirty configuration is written out before reloading, but only from the second Reload
        /// after SetObject onwards. Then the meta object is cached for reading and the layout is
        /// read back from the auxiliary file.
        /// </summary>
        public void Reload() {
            if (Configuration.IsDirty && _isAlreadyRunReloadOnce)
             {
                SaveConfigurationAndPositions();
            }
            GetObjectToRead();
            LoadConfigurationAndPositions();
            _isAlreadyRunReloadOnce = true;
        }
        /// <summary>
        /// Writes a modifiable meta object back through the object manager, with this editor as
        /// sender, and drops it so later reads fetch the stored version. The diagram layout goes to
        /// the auxiliary file only on commit. Nothing happens while no meta object is cached.
        /// </summary>
        public void Save(bool isCommit) {
            if ((object)_metaObject!=null)
             {
                if (_metaObject.IsToModify) {
                    ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).SetObject(_metaObject, isCommit, (object)this);
                    _metaObject = null;
                }
                if (isCommit) {
                    SaveConfigurationAndPositions();
                }
            }
        }
        /// <summary>
        /// Binds the editor to an object. Constructing the helper selects the undo manager for
        /// projectHandle; on the first binding only, it also subscribes this editor and stores the
        /// handle. A later call with another handle leaves _projectHandle unchanged, although the
        /// configuration gets the new handle. The cached meta object is dropped, and Reload must
        /// follow to load the layout.
        /// </summary>
        public void SetObject(int projectHandle, System.Guid objectGuid) {
            _isAlreadyRunReloadOnce = false;
            new DiagramEditorWrapper.UndoManagerHelper(this, projectHandle);
            _metaObject = null;
            _objectGuid = objectGuid;
            Configuration.SetProjectHandleAndTargetId(projectHandle, objectGuid);
        }
        /// <summary>
        /// Appends the current selection to _nodeList rather than replacing it, so repeated calls
        /// without RestoreSelection collect every earlier selection.
        /// </summary>
        public void DeselectAllObjects() {
            _nodeList.AddRange(View.Selection.Nodes);
            View.Selection.DeselectAll();
        }
        /// <summary>
        /// Reselects remembered shapes by unique id, but only those still children of the active
        /// layer, then empties the list. With nothing remembered, the current selection is left
        /// untouched. Example: three shapes remembered and one removed by the undo gives a
        /// two-shape selection.
        /// </summary>
        public void RestoreSelection() {
            if (((Nevron.Collections.NList)_nodeList).Count>0)
             {
                Nevron.Dom.NNodeList selection = new Nevron.Dom.NNodeList();
                for (int index = 0; index < ((Nevron.Collections.NList)_nodeList).Count; index++) {
                    Nevron.Diagram.NShape shape = _nodeList[index] as Nevron.Diagram.NShape;
                    if ((object)Document.ActiveLayer.GetChildFromUniqueId(((Nevron.Diagram.NDiagramElement)shape).UniqueId)!=null)
                     {
                        selection.Add(_nodeList[index]);
                    }
                }
                View.Selection.MultiSelect(selection);
                ((Nevron.Collections.NList)_nodeList).Clear();
            }
        }
        /// <summary>
        /// Replaces an existing device's shape with one built from a new device id under the same
        /// guid, keeping it attached. If the old shape's outward port was connected, the new
        /// shape's first port connects to the same inward port; otherwise the new shape takes the
        /// old location. A guid with no shape on the active layer changes nothing.
        /// </summary>
        public void UpdateDeviceShape(string newDeviceId, System.Guid deviceGuid) {
            Nevron.Diagram.NShape shape = Document.ActiveLayer.GetDescendantFromUniqueId(deviceGuid, -1) as Nevron.Diagram.NShape;
            if ((object)shape!=null)
             {
                Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase oldDevice = GetDevice(shape);
                // The inward port is read here, before the old shape is removed and purged from
                // the configuration.
                Nevron.Diagram.NPort inwardPort = null;
                if ((object)Evsatro.DiagramEditor.Base.Extension.GetShape(oldDevice).ConnectedOutwardPort!=null)
                 {
                    inwardPort = ((Nevron.Diagram.NConnectionPoint)Evsatro.DiagramEditor.Base.Extension.GetShape(oldDevice).ConnectedOutwardPort).InwardPort;
                }
                Document.ActiveLayer.RemoveChild(Evsatro.DiagramEditor.Base.Extension.GetShape(oldDevice));
                Configuration.PurgeDevice(deviceGuid);
                Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase newDevice = Evsatro.Devices.DeviceBuilder.CreateDeviceFromId(newDeviceId, deviceGuid, Configuration);
                Document.ActiveLayer.AddChild(Evsatro.DiagramEditor.Base.Extension.GetShape(newDevice));
                // Devices with category 43000 are protected from deletion, except while a project
                // update is running.
                if (Evsatro.Devices.DeviceCategories.HasCategory(newDevice.DeviceCategory, 43000) && !Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                    Evsatro.Devices.DeviceBuilder.ProtectFromDelete(newDevice);
                }
                if ((object)inwardPort!=null)
                 {
                    ((Nevron.Diagram.NConnectionPoint)(Evsatro.DiagramEditor.Base.Extension.GetShape(newDevice).Ports.GetChildAt(0) as Nevron.Diagram.NPort)).Connect(inwardPort);
                }
                else {
                    Evsatro.DiagramEditor.Base.Extension.GetShape(newDevice).Location = Evsatro.DiagramEditor.Base.Extension.GetShape(oldDevice).Location;
                }
            }
        }
        /// <summary>
        /// Empty; OnVisibilityChanged does the work whenever it is called.
        /// </summary>
        public void EnableVisibilityChangeNotification() {
        }
        /// <summary>
        /// Stores the flag and lets the library browser update its visibility. The static
        /// VisibilityChanged event is raised only when the view becomes visible; hiding raises
        /// nothing.
        /// </summary>
        public void OnVisibilityChanged(bool isVisible) {
            _isVisible = isVisible;
            LibraryBrowserWrapper.UpdateVisibility();
            if (VisibilityChanged!=null & isVisible)
             {
                VisibilityChanged(this, new System.EventArgs());
            }
        }
        /// <summary>
        /// Two wrappers are equal when they edit the same object of the same project, whatever
        /// control instance they are. GetHashCode XORs the same two values so equal editors hash
        /// alike. Example: two instances with handle 3 and the same object guid are equal and share
        /// a hash.
        /// </summary>
        public override bool Equals(object obj) {
            DiagramEditorWrapper other = obj as DiagramEditorWrapper;
            return other!=null && ProjectHandle==other.ProjectHandle && ObjectGuid==other.ObjectGuid;
        }
        public override int GetHashCode() {
            return ProjectHandle.GetHashCode() ^ ObjectGuid.GetHashCode();
        }
        /// <summary>
        /// Accepts only the range GetSelection reports, position -1 with length 0, and throws
        /// ArgumentException for any other. The returned painter is this editor, so printing always
        /// covers the whole diagram.
        /// </summary>
        public _3S.ElreVia.Core.Printing.IPrintPainter CreatePrintPainter(long position, int length) {
            if (position!=-1L || length!=0)
             {
                throw new System.ArgumentException("Only printing of the entire diagram is supported", "position");
            }
            return this;
        }
        /// <summary>
        /// The whole diagram is drawn into the page rectangle on each call, the full page height is
        /// reported as consumed, and false is returned regardless of what was drawn.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public bool PrintPage(System.Drawing.Graphics g, System.Drawing.Rectangle pageRect, out int consumedHeight) {
            Print(g, pageRect);
            consumedHeight = pageRect.Height;
            return false;
        }
        /// <summary>
        /// Routes a new project object to the editor of its target device, and does nothing while
        /// editors are suspended. If that editor exists, the object goes to its ObjectAddedHandler.
        /// Otherwise, listed-vendor modules of type 40065 or 32 first get an editor opened.
        /// Remaining devices that are on a profibus, or that carry the module id constant tested
        /// below, go to the editor of the primary project's CPU if one is open.
        /// </summary>
        internal static void ObjectMgr_ObjectAdded(object sender, _3S.ElreVia.Core.Objects.ObjectEventArgs e) {
            if (isSuspended) {
                return;
            }
            DiagramEditorWrapper editor = FindCorrectEditor(e.ProjectHandle, e.ObjectGuid);
            _3S.ElreVia.Core.Objects.IMetaObjectStub stub = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            // The object is read only when its stub's type is a device object; otherwise
            // deviceObject stays null and only the editor route below can apply.
            _3S.ElreVia.DeviceObject.IDeviceObject deviceObject = typeof(_3S.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(stub.ObjectType)
                ? ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(stub.ProjectHandle, stub.ObjectGuid).Object as _3S.ElreVia.DeviceObject.IDeviceObject : null;
            // A module added while no editor is open (by a script, from the tree) goes into its target's
            // editor, opened for it as the wizard opens it before it adds its modules: the editor's
            // configuration holds every module, as its later passes (the cables' auto connection) expect.
            if (editor==null && deviceObject!=null && (deviceObject.DeviceIdentification.Type==40065 || deviceObject.DeviceIdentification.Type==32)
                && System.Array.IndexOf(Evsatro.Devices.Configurations.Helpers.DeviceHelper.Vendors, deviceObject.DeviceInfo.Vendor)>=0)
             {
                AP.Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(e.ProjectHandle);
                editor = FindCorrectEditor(e.ProjectHandle, e.ObjectGuid);
            }
            if (editor!=null)
             {
                editor.ObjectAddedHandler(e.ObjectGuid);
                return;
            }
            if (deviceObject!=null) {
                if (Evsatro.Devices.ProfibusHelper.IsProfibus(deviceObject.DeviceInfo.Categories) || deviceObject.DeviceIdentification.Id==Evsatro.Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId) {
                    _3S.ElreVia.Core.IProject primaryProject = ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.PrimaryProject;
                    editor = FindCorrectEditor(primaryProject.Handle, ((_3S.ElreVia.Core.Objects.IObject)Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(primaryProject.Handle)).MetaObject.ObjectGuid);
                    if (editor!=null)
                     {
                        editor.ObjectAddedHandler(e.ObjectGuid);
                    }
                }
            }
        }
        internal void UpdateProductLibrary() {
            UpdateLibraryBrowser();
        }
        /// <summary>
        /// true detaches the cable-selection handler from the browser stored at bind time and
        /// forgets it. false binds to whatever browser is active now.
        /// </summary>
        internal void BindToLibraryBrowser(bool release) {
            if (release)
             {
                if (associatedLibraryBrowser!=null)
                 {
                    associatedLibraryBrowser.CableNodeSelected -= new Nevron.Dom.NodeEventHandler(CableNodeSelected);
                    associatedLibraryBrowser = null;
                }
            }
            else {
                associatedLibraryBrowser = LibraryBrowserWrapper.ActiveToolbox;
                if (associatedLibraryBrowser!=null)
                 {
                    associatedLibraryBrowser.CableNodeSelected += new Nevron.Dom.NodeEventHandler(CableNodeSelected);
                }
            }
        }
        protected override void ExecutePropertiesCommand() {
            ExecutePropertiesCommandForCurrentSelectedObject();
            ResetSelection();
        }
        /// <summary>
        /// Builds a product query URL from the device's web search key. An empty or null URL shows
        /// a warning instead of starting a process.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void ExecuteSiteSearchCommand(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            string url = AP.Deps.OemFeatures.GetUrlProductQuery(deviceBase.WebSearchKey);
            if (!string.IsNullOrEmpty(url))
             {
                OpenUrl(url);
                return;
            }
            ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Warning("The document is not avaliable.");
        }
        /// <summary>
        /// The import entry shows on a device's context menu exactly when the matching
        /// command-manager command is visible; the device passed in is not consulted. Whether the
        /// entry is enabled is decided by HasImportExportContextMenuEnabled.
        /// </summary>
        protected override bool HasImportFromCsv(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            return ((_3S.ElreVia.Core.ICommandManager3)(object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).CommandManager).IsCommandVisible(ImportExport.Guids.CommandGuids.ImportContextMenuCommandGuid, true);
        }
        /// <summary>
        /// Same visibility rule as import, using the export command.
        /// </summary>
        protected override bool HasExportToCsv(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            return ((_3S.ElreVia.Core.ICommandManager3)(object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).CommandManager).IsCommandVisible(ImportExport.Guids.CommandGuids.ExportContextMenuCommandGuid, true);
        }
        protected override bool IsImportFromCsvEnabled(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            return HasImportExportContextMenuEnabled(deviceBase);
        }
        protected override bool IsExportToCsvEnabled(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            return HasImportExportContextMenuEnabled(deviceBase);
        }
        /// <summary>
        /// Runs the import command in batch mode for the device's object. The command's own
        /// arguments come first, then the project handle (invariant culture) and the object guid.
        /// Example: arguments [a] with handle 2 become [a, 2, guid]. Nothing runs when the device
        /// has no meta object, the command is missing or it returns no arguments. IOExceptions are
        /// shown as errors; other exceptions propagate.
        /// </summary>
        protected override void ExecuteImportFromCsvCommand(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            if ((object)deviceBase.Data!=null && (object)deviceBase.Data.DeviceObject!=null && (object)((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject!=null)
             {
                _3S.ElreVia.Core.Commands.IStandardCommand command = ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).CommandManager.GetCommand(new System.Guid("{7151012c-f5f8-4b6c-8d2f-51485eb85c05}")) as _3S.ElreVia.Core.Commands.IStandardCommand;
                if ((object)command!=null)
                 {
                    try {
                        string[] arguments = command.CreateBatchArguments();
                        if (arguments!=null && arguments.Length!=0)
                         {
                            string[] batchArguments = new string[arguments.Length + 2];
                            arguments.CopyTo(batchArguments, 0);
                            batchArguments[arguments.Length] = ((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject.ProjectHandle.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            batchArguments[arguments.Length + 1] = ((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject.ObjectGuid.ToString();
                            ((_3S.ElreVia.Core.Commands.ICommand)command).ExecuteBatch(batchArguments);
                        }
                    }
                    catch (System.IO.IOException ex) {
                        ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Error(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the import, run with the export command's id.
        /// </summary>
        protected override void ExecuteExportToCsvCommand(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            if ((object)deviceBase.Data!=null && (object)deviceBase.Data.DeviceObject!=null && (object)((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject!=null)
             {
                _3S.ElreVia.Core.Commands.IStandardCommand command = ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).CommandManager.GetCommand(new System.Guid("{444ee3df-e25a-487d-9052-c9a900399c1f}")) as _3S.ElreVia.Core.Commands.IStandardCommand;
                if ((object)command!=null)
                 {
                    try {
                        string[] arguments = command.CreateBatchArguments();
                        if (arguments!=null && arguments.Length!=0)
                         {
                            string[] batchArguments = new string[arguments.Length + 2];
                            arguments.CopyTo(batchArguments, 0);
                            batchArguments[arguments.Length] = ((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject.ProjectHandle.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            batchArguments[arguments.Length + 1] = ((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject.ObjectGuid.ToString();
                            ((_3S.ElreVia.Core.Commands.ICommand)command).ExecuteBatch(batchArguments);
                        }
                    }
                    catch (System.IO.IOException ex) {
                        ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Error(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// After the base has loaded, the editor starts listening to the active library browser's
        /// cable selection. It then blocks or unblocks the library bands for the current I/O module
        /// count.
        /// </summary>
        protected override void DiagramEditor_Load(object sender, System.EventArgs e) {
            base.DiagramEditor_Load(sender, e);
            BindToLibraryBrowser(false);
            UpdateLibraryBrowser();
        }
        /// <summary>
        /// ViewClosing and DisableCommands are detached here as well.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing)
             {
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.ViewOpening -= new _3S.ElreVia.Core.Views.ViewCancelEventHandler(ViewOpenedHandler);
                ((_3S.ElreVia.Core.Views.IFrame4)(object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame).ViewClosing -= new _3S.ElreVia.Core.Views.ViewCancelEventHandler(ViewClosing);
                ((_3S.ElreVia.Core.ICommandManager11)AP.CommandManager).QueryCommandEnabled -= new System.EventHandler<_3S.ElreVia.Core.QueryCommandEnabledEventArgs>(DisableCommands);
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.ViewClosed -= new _3S.ElreVia.Core.Views.ViewEventHandler(ViewClosedHandler);
                ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ObjectRemoving -= new _3S.ElreVia.Core.Objects.ObjectCancelEventHandler(ObjectMgr_ObjectRemoving);
                // The static instance cache is cleared only when it points at this editor, so
                // disposing a different editor keeps the cached one.
                if ((object)diagramEditorWrapperInstance==(object)this)
                 {
                    diagramEditorWrapperInstance = null;
                }
                // The undo handler is removed from the shared static manager, which belongs to
                // whichever project the helper last selected.
                DiagramEditorWrapper.UndoManagerHelper.RemoveEventHandler(new System.EventHandler(UndoManager_AfterEndCompoundAction));
                BindToLibraryBrowser(true);
            }
        }
        /// <summary>
        /// Each finished diagram operation is wrapped with the document's history service and
        /// pushed onto the project undo manager, so diagram edits and object changes share one undo
        /// stack. UndoManager_AfterEndCompoundAction and CleanUndoRedo recognize these entries by
        /// their NevronActionWrapper type.
        /// </summary>
        protected override void OnCompletedOperation(Nevron.Dom.NOperation operation) {
            new DiagramEditorWrapper.UndoManagerHelper(this).AddNevronAction(new NevronActionWrapper(operation, ((Nevron.Diagram.NDocument)Document).HistoryService));
        }
        /// <summary>
        /// Clears the guard, including after DiagramEditorWrapper_DeviceRemoved left it set
        /// following a reported removal failure.
        /// </summary>
        protected override void ResetUpdatingGui() {
            _isUpdatingGUI = false;
        }
        /// <summary>
        /// Carries the removed-object copy from source to target: the source's live meta object if
        /// it has one, otherwise its own saved copy. A copy of a copy therefore still holds an
        /// object for DiagramEditorWrapper_DeviceInserted to paste.
        /// </summary>
        protected override void SaveCopyOfMetaObject(Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase target, Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase source) {
            _3S.ElreVia.Core.Objects.IMetaObject metaObject = source.MetaObject;
            target.SavedMetaObjectCopy = (object)metaObject!=null ? metaObject : source.SavedMetaObjectCopy;
        }
        protected override void DeselectCurrentLibraryItem() {
            if (LibraryBrowserWrapper.ActiveToolbox!=null)
             {
                LibraryBrowserWrapper.ActiveToolbox.DeselectCurrentItem();
            }
        }
        /// <summary>
        /// When a module is connected or disconnected in the diagram, its project object is opened
        /// for modification and saved. Its disable flag is set to the opposite of connected, and
        /// its EtherCAT address is refreshed. Nothing happens when name updates are off or the
        /// module has no meta object. An open, focusable CPU bus event page is reloaded so it shows
        /// the change.
        /// </summary>
        protected override void NotifyModuleConnection(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase module, bool connected) {
            if (NameUpdateDisabled)
             {
                return;
            }
            Evsatro.Devices.DeviceData.DevicesBase.ModuleDataBase moduleData = module.Data as Evsatro.Devices.DeviceData.DevicesBase.ModuleDataBase;
            if ((object)((Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase)moduleData)?.MetaObject==null)
             {
                return;
            }
            AP.Deps.EditorHelper.TryModifyAndSaveDevice(Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBaseExtension.GetObjectRef(moduleData), editor=> {
                AP.Deps.DeviceHelper.SetDisable(editor, !connected);
                moduleData.UpdateEthercatAddress(editor);
                return;
            })
            ;
            if (Evsatro.Forms.ModulePages.CPU.CpuBusEventConfigurationControl.IsInstantiated())
             {
                Evsatro.Forms.ModulePages.CPU.CpuBusEventConfigurationControl control = Evsatro.Forms.ModulePages.CPU.CpuBusEventConfigurationControl.GetInstance;
                if (((System.Windows.Forms.Control)control).CanFocus)
                 {
                    control.Reload();
                }
            }
        }
        /// <summary>
        /// Removes the shape of a removed device object. The editor is looked up from the removed
        /// object's parent guid. If none is found, devices other than Modbus devices are routed to
        /// the editor of the project's CPU. Non-device objects are ignored, as is everything during
        /// suspension or a project update.
        /// </summary>
        private static void ObjectMgr_ObjectRemoved(object sender, _3S.ElreVia.Core.Objects.ObjectRemovedEventArgs e) {
            if (isSuspended) {
                return;
            }
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }
            if (!(e.MetaObject.Object is _3S.ElreVia.DeviceObject.IDeviceObject)) {
                return;
            }
            DiagramEditorWrapper editor = FindCorrectEditor(e.MetaObject.ProjectHandle, e.MetaObject.ParentObjectGuid);
            if (editor!=null)
             {
                editor.ObjectRemovedHandler(e.MetaObject);
                return;
            }
            else {
                if (!Evsatro.Devices.ModbusHelper.IsModbus(e.MetaObject.Object as _3S.ElreVia.DeviceObject.IDeviceObject)) {
                    editor = FindCorrectEditor(((_3S.ElreVia.Core.Objects.IObject)Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(e.MetaObject.ProjectHandle))?.MetaObject);
                    if (editor!=null)
                     {
                        editor.ObjectRemovedHandler(e.MetaObject);
                    }
                }
                return;
            }
        }
        /// <summary>
        /// Renames the shape of a renamed object in its editor. During a project update, renames of
        /// non-device objects and of devices with category 43000 still get through; other device
        /// renames are ignored.
        /// </summary>
        private static void ObjectMgr_ObjectRenamed(object sender, _3S.ElreVia.Core.Objects.ObjectRenamedEventArgs e) {
            if (isSuspended) {
                return;
            }
            _3S.ElreVia.Core.Objects.IMetaObject metaObject = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating && (object)metaObject.Object is _3S.ElreVia.DeviceObject.IDeviceObject && !Evsatro.Devices.DeviceCategories.HasCategory(((object)metaObject.Object as _3S.ElreVia.DeviceObject.IDeviceObject).DeviceInfo.Categories, 43000)) {
                return;
            }
            DiagramEditorWrapper editor = FindCorrectEditor(e.ProjectHandle, e.ObjectGuid);
            if (editor!=null)
             {
                editor.ObjectRenamedHandler(e.ObjectGuid, e.NewName);
            }
        }
        /// <summary>
        /// Flags the primary project's closing so that ViewClosing lets the editor close. The
        /// nullable test is false when there is no primary project: handle 5 against null gives 5
        /// == 0 &amp; false, which is false.
        /// </summary>
        private static void ObjectMgr_ProjectClosing(object sender, _3S.ElreVia.Core.Objects.ProjectClosingEventArgs e) {
            int projectHandle = e.ProjectHandle;
            int? primaryHandle = AP.PrimaryProject?.Handle;
            if (projectHandle==(int)primaryHandle.GetValueOrDefault() & primaryHandle.HasValue)
             {
                isPrimaryProjectClosing = true;
            }
        }
        /// <summary>
        /// IsProjectClosed is set whenever any project closes. isPrimaryProjectClosing is cleared
        /// only if the closed handle still matches a primary project.
        /// </summary>
        private static void ObjectMgr_ProjectClosed(object sender, _3S.ElreVia.Core.Objects.ProjectClosedEventArgs e) {
            IsProjectClosed = true;
            int projectHandle = e.ProjectHandle;
            int? primaryHandle = AP.PrimaryProject?.Handle;
            if (projectHandle==(int)primaryHandle.GetValueOrDefault() & primaryHandle.HasValue)
             {
                isPrimaryProjectClosing = false;
            }
        }
        /// <summary>
        /// Enables import and export only for devices that have a meta object and at least one
        /// exportable binding. A new device adapter is built on each call and registered with every
        /// type the exportable-binding store lists. The device's bindings are then loaded, and the
        /// first whose runtime type carries DeviceExportableAttribute (inherited ones count) gives
        /// true.
        /// </summary>
        private static bool HasImportExportContextMenuEnabled(Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase deviceBase) {
            if ((object)deviceBase!=null && (object)deviceBase.Data.DeviceObject!=null && (object)((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject!=null)
             {
                int projectHandle = ((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject.ProjectHandle;
                System.Guid objectGuid = ((_3S.ElreVia.Core.Objects.IObject)deviceBase.Data.DeviceObject).MetaObject.ObjectGuid;
                ImportExport.IStoreExportableDeviceBinding exportableBinding = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ImportExport.IStoreExportableDeviceBinding>();
                DeviceBinding.IDeviceAdapter adapter = AP.Deps.DeviceAdapterFactory.Create();
                foreach (System.Type type in exportableBinding.GetTypes()) {
                    adapter.AddDeviceBindType(new System.Type[] {type});
                }
                foreach (CodeBase.DeviceBinding.IDeviceBinding binding in adapter.LoadDevices(projectHandle, objectGuid, false)) {
                    if (((object)binding).GetType().GetCustomAttributes(typeof(ImportExport.Attributes.DeviceExportableAttribute), true).Length!=0)
                     {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Scans the open diagram editor views for the one whose ObjectGuid equals targetId.
        /// Without a frame, or with no match, null is returned.
        /// </summary>
        private static DiagramEditorWrapper FindEditorByTargetId(System.Guid targetId) {
            _3S.ElreVia.Core.Views.IFrame frame = ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame;
            if ((object)frame==null)
             {
                return null;
            }
            foreach (_3S.ElreVia.Core.Views.IView view in frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid)) {
                DiagramEditorWrapper editor = view.Control as DiagramEditorWrapper;
                if (editor.ObjectGuid.Equals(targetId))
                 {
                    return editor;
                }
            }
            return null;
        }
        /// <summary>
        /// Redirects the opening of a bus device's editor to the diagram editor. Requests made
        /// during a project update, requests already cancelled and requests already aimed at a
        /// diagram editor are left alone.
        /// </summary>
        private static void OnDeviceEditorSelection(object sender, DeviceEditorSelectionEventArgs e) {
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }
            if (e.Cancel) {
                return;
            }
            if (e.Editor is DiagramEditorWrapper) {
                return;
            }
            if (AP.NextoSystem.Looks.Bus.IsDevice(e.Device.DeviceIdentification)) {
                e.OpenDifferentEditor(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid);
            }
        }
        /// <summary>
        /// When a rack is removed from the diagram, every device it held is disabled in the
        /// project. Empty slots are skipped, and a device is not disabled twice in a row. Example:
        /// [A, A, Empty, B, A] disables A, B and A, because lastDeviceId only catches adjacent
        /// repeats.
        /// </summary>
        private static void OnNonCoDeSysDeviceEvents(object sender, Evsatro.Devices.Verification.CommonObjectEventArgs e) {
            if (e.EventType==Evsatro.Devices.Verification.CommonEventType.DeviceRemoved && (object)e.Device is Evsatro.Devices.ShapeControllers.DevicesBase.RackBase)
             {
                Evsatro.Devices.DeviceData.DevicesBase.RackDataBase rackData = e.Device.Data as Evsatro.Devices.DeviceData.DevicesBase.RackDataBase;
                System.Guid lastDeviceId = System.Guid.Empty;
                foreach (System.Guid deviceId in rackData.GetDeviceList()) {
                    if (!deviceId.Equals(System.Guid.Empty) && !deviceId.Equals(lastDeviceId))
                     {
                        lastDeviceId = deviceId;
                        SetDisabledDevice(e.ProjectHandle, deviceId, true);
                    }
                }
            }
        }
        /// <summary>
        /// Any failure to start the process is rethrown as a general exception. Its message carries
        /// the URL and its inner exception is the original.
        /// </summary>
        private static void OpenUrl(string url) {
            try {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) {WindowStyle=System.Diagnostics.ProcessWindowStyle.Normal});
            }
            catch (System.Exception ex) {
                throw new System.Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error opening webpage of contact support.\nURL={0}", url), ex);
            }
        }
        /// <summary>
        /// With an empty typeToRemove, only NevronActionWrapper entries are kept; otherwise every
        /// entry whose type's full name differs is kept. With checkForNevron set, the list is left
        /// unchanged when nothing would be kept. Example: [Nevron N, other X] with an empty type
        /// becomes [N], while [X] alone with checkForNevron stays [X].
        /// </summary>
        private static void UndoManager_AfterEndCompoundAction_CleanList(_3S.ElreVia.Utilities.LList<_3S.ElreVia.Core.Objects.IUndoableAction> list, string typeToRemove, bool checkForNevron) {
            _3S.ElreVia.Utilities.LList<_3S.ElreVia.Core.Objects.IUndoableAction> kept = new _3S.ElreVia.Utilities.LList<_3S.ElreVia.Core.Objects.IUndoableAction>();
            for (int index = 0; index < list.Count; index++) {
                if (string.IsNullOrEmpty(typeToRemove))
                 {
                    if (list[index] is NevronActionWrapper)
                     {
                        kept.Add(list[index]);
                    }
                }
                else {
                    if (!list[index].GetType().FullName.Equals(typeToRemove))
                     {
                        kept.Add(list[index]);
                    }
                }
            }
            if (!checkForNevron || kept.Count>0)
             {
                list.Clear();
                list.AddRange(kept);
            }
        }
        /// <summary>
        /// Blocks the two I/O library bands when the target has no CPU, or when the CPU's I/O
        /// module limit is reached. Reaching the limit also shows a message naming the CPU.
        /// Example: limit 10 with 10 modules blocks and informs; 9 modules unblocks; no CPU blocks
        /// silently. Without a library instance nothing changes.
        /// </summary>
        private void UpdateLibraryBrowser() {
            if (LibraryBrowserWrapper.InstanciaLib!=null)
             {
                _3S.ElreVia.Core.Objects.IMetaObjectStub cpuStub = Evsatro.Devices.NextoDeviceHelper.GetNextoCpuDeviceFrom(CodeObject.Stubber.ToStub(_projectHandle, _objectGuid));
                bool hasCpu = (object)cpuStub!=null;
                int totalModules = TotalOfIOModules();
                int limit = Evsatro.Devices.CoDeSysDeviceHelper.GetLimitOfIOModulesFrom(cpuStub);
                bool limitReached = hasCpu && !(totalModules < limit);
                bool block = !hasCpu | limitReached;
                if (limitReached)
                 {
                    ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Information(string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Strings.DiagramEditorWrapper_NumMaximoIOModules, cpuStub.Name));
                }
                LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(block, new int[] {41200, 41100});
            }
        }
        /// <summary>
        /// Refuses to close this editor's view unless a close, new, open or recent-project command
        /// is running, the primary project is closing, the target is a compact PLC, or a script is
        /// executing. Closing requests for other views are not touched.
        /// </summary>
        private void ViewClosing(object sender, _3S.ElreVia.Core.Views.ViewCancelEventArgs e) {
            if ((object)e.View==(object)this)
             {
                _3S.ElreVia.Core.Objects.IMetaObjectStub stub = CodeObject.Stubber.ToStub(_projectHandle, _objectGuid);
                bool isCompactPlc = Evsatro.Devices.CompactPlcHelper.CompactPlc.IsDevice(stub);
                bool isScriptExecuting = AP.Deps.CommandMonitor.IsCommandExecuting(CodeBase.Guids.CommandGuids.ExecuteScriptCommand);
                if (!(Evsatro.DiagramEditor.Commands.CustomizedCloseCommand.IsClose || Evsatro.DiagramEditor.Commands.CustomizedNewCommand.CreatingNew || Evsatro.DiagramEditor.Commands.CustomizedOpenCommand.OpenProject || Evsatro.DiagramEditor.Commands.CustomizedFilePickCommand.RecentProjects || isPrimaryProjectClosing || isCompactPlc) && !isScriptExecuting)
                 {
                    ((System.ComponentModel.CancelEventArgs)e).Cancel = true;
                }
            }
        }
        /// <summary>
        /// Runs after each compound action ends, with the last undo entry read through reflection.
        /// Diagram wrappers and non-compound actions (no _undoableActionList field) are left alone.
        /// A drag-and-drop compound keeps only its diagram wrappers, or stays whole if it has none.
        /// An empty compound, or one ending while a paste from stream is in progress, is popped off
        /// the undo stack.
        /// </summary>
        private void UndoManager_AfterEndCompoundAction(object sender, System.EventArgs e) {
            _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction> undoStack = new DiagramEditorWrapper.UndoManagerHelper(this).UndoStack;
            if (undoStack.Count==0)
             {
                return;
            }
            _3S.ElreVia.Core.Objects.IUndoableAction lastAction = undoStack.Peek();
            if ((object)lastAction==null || (object)lastAction is NevronActionWrapper)
             {
                return;
            }
            else {
                System.Reflection.FieldInfo field = lastAction.GetType().GetField("_undoableActionList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field==(System.Reflection.FieldInfo)null)
                 {
                    return;
                }
                else {
                    _3S.ElreVia.Utilities.LList<_3S.ElreVia.Core.Objects.IUndoableAction> actions = field.GetValue(lastAction) as _3S.ElreVia.Utilities.LList<_3S.ElreVia.Core.Objects.IUndoableAction>;
                    if (lastAction.Description.Equals("Drag and drop", System.StringComparison.Ordinal))
                     {
                        UndoManager_AfterEndCompoundAction_CleanList(actions, string.Empty, true);
                    }
                    else if (actions.Count==0 || _ignorePasteFromStreamAction)
                     {
                        undoStack.Pop();
                    }
                }
            }
        }
        /// <summary>
        /// For every command-enable query while ShouldDisableCommands holds, the command is marked
        /// as disabled, whichever command it is.
        /// </summary>
        private void DisableCommands(object sender, _3S.ElreVia.Core.QueryCommandEnabledEventArgs e) {
            if (ShouldDisableCommands)
             {
                e.SetWillBeDisabled();
            }
        }
        /// <summary>
        /// A non-null node turns the cable tool on with that node as the selected cable, even when
        /// it is not a routable connector and the cast gives null. A null node clears the cable and
        /// turns the tool off.
        /// </summary>
        private void CableNodeSelected(Nevron.Dom.NNodeEventArgs args) {
            if ((object)args.Node!=null)
             {
                SelectedCable = args.Node as Nevron.Diagram.NRoutableConnector;
                EnableCablesTool(true);
                return;
            }
            SelectedCable = null;
            EnableCablesTool(false);
        }
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramEditorWrapper));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            Name = "DiagramEditorWrapper";
            ResumeLayout(false);
        }
        /// <summary>
        /// Vetoes removing a device from the project while it is in this editor's configuration,
        /// when its attribute bit 1 is set, or when the device may not be deleted or copied and the
        /// navigator is the active view. Example: attributes 3 give 3 &amp; 1 == 1, so the removal
        /// is cancelled with an InvalidOperationException. Nothing is vetoed during suspension or a
        /// project update.
        /// </summary>
        private void ObjectMgr_ObjectRemoving(object sender, _3S.ElreVia.Core.Objects.ObjectCancelEventArgs e) {
            if (isSuspended) {
                return;
            }
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }
            Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase deviceData = Configuration.GetDevice(e.ObjectGuid);
            if ((object)deviceData!=null)
             {
                bool isProtected = false;
                if (!Evsatro.DiagramEditor.Commands.UniqueDevices.CanDeleteOrCopyDevice(deviceData.DeviceObject))
                 {
                    isProtected = (object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.ActiveView is _3S.ElreVia.NavigatorControl.INavigatorControl;
                }
                if (((int)deviceData.Attributes & 1)==1 | isProtected)
                 {
                    e.Cancel(new System.InvalidOperationException(Evsatro.Resources.Strings.DiagramEditorWrapper_CantRemoveDevice));
                }
            }
        }
        /// <summary>
        /// Serializes the configuration and shape positions into the auxiliary file named after the
        /// object guid, using the wizard mode flag in the wizard. The stream is rewound after
        /// writing so that PutAuxiliaryFileEntry reads it from the start. Skipped while the guard
        /// is set.
        /// </summary>
        private void SaveConfigurationAndPositions() {
            if (_isUpdatingGUI)
             {
                return;
            }
            string fileName = Evsatro.Devices.DeviceData.Configuration.GetAuxiliaryFileName(_objectGuid);
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                if (BehavioralHooks.Singleton.IsWizard)
                 {
                    SaveToStream(stream, true);
                }
                else {
                    SaveToStream(stream, false);
                }
                stream.Seek(0L, System.IO.SeekOrigin.Begin);
                ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).PutAuxiliaryFileEntry(_projectHandle, fileName, stream);
            }
        }
        /// <summary>
        /// Reads the layout back only when the auxiliary entry exists; otherwise the current
        /// configuration stays as it is. After loading, the configuration is rebound to this
        /// editor's handle and object, and each shape is renamed to the name stored in its data.
        /// </summary>
        private void LoadConfigurationAndPositions() {
            if (_isUpdatingGUI)
             {
                return;
            }
            string fileName = Evsatro.Devices.DeviceData.Configuration.GetAuxiliaryFileName(_objectGuid);
            if (((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ExistsAuxiliaryFileEntry(_projectHandle, fileName))
             {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                    ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetAuxiliaryFileEntry(_projectHandle, fileName, stream);
                    stream.Seek(0L, System.IO.SeekOrigin.Begin);
                    LoadFromStream(_projectHandle, stream);
                    Configuration.SetProjectHandleAndTargetId(ProjectHandle, _objectGuid);
                    foreach (Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase deviceData in (System.Collections.Generic.IEnumerable<Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase>)Configuration) {
                        RenameDevice(deviceData.UniqueId, deviceData.DeviceName);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors a shape dropped, pasted or undone into the diagram as a project object. Shapes
        /// without a device id exist only in the diagram: they mark the project dirty and raise the
        /// local device event. The guard blocks both reentry and the ObjectAdded echo.
        /// </summary>
        private void DiagramEditorWrapper_DeviceInserted(object sender, Evsatro.DiagramEditor.Base.DeviceEventArgs e) {
            if (_isUpdatingGUI)
             {
                return;
            }
            if (string.IsNullOrEmpty(e.Device.DeviceId))
             {
                SetDirty();
                NonCoDeSysDeviceEvents(this, new Evsatro.Devices.Verification.CommonObjectEventArgs(Evsatro.Devices.Verification.CommonEventType.DeviceInserted, _projectHandle, e.Device));
                return;
            }
            _isUpdatingGUI = true;
            _3S.ElreVia.Core.IEngine5 engine = AP.Deps.Engine as _3S.ElreVia.Core.IEngine5;
            // A duplicate name (ObjectNameNotUniqueException) ends the insert silently, with no
            // rollback or message. The other failures below roll the shape back and report the
            // error.
            try {
                if ((object)engine!=null)
                 {
                    // Language-model updates are suspended for the insert and resumed in the
                    // finally block, whatever happens.
                    engine.BeginSuppressUpdateLanguageModel();
                }
                // A pasted shape whose source object still exists is copied through the structured
                // view, so the copy keeps the source's settings. If the source is gone, a saved
                // copy is used when present, else a fresh device is created from type, id and version.
                if (e.IsDeviceFromPaste && !e.IsDeviceFromUndo)
                 {
                    System.Guid originalId = e.OriginalUniqueId;
                    // The source counts as gone when the shape carries no original id, or when the
                    // object manager no longer has that object.
                    if (originalId.Equals(System.Guid.Empty) || !((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ExistsObject(ProjectHandle, e.OriginalUniqueId))
                     {
                        // A paste from another configuration may have left the saved copy on that
                        // configuration's data for the same unique id. The first copy found is
                        // moved here and cleared there, so it is used only once.
                        if ((object)e.Device.Data.SavedMetaObjectCopy==null)
                         {
                            foreach (Evsatro.Devices.DeviceData.Configuration configuration in Evsatro.Devices.DeviceData.Configuration.FindConfigurationsForDevice(e.Device.Data, false)) {
                                Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase otherData = configuration.GetDevice(e.Device.Data.UniqueId, false);
                                if ((object)otherData.SavedMetaObjectCopy!=null)
                                 {
                                    e.Device.Data.SavedMetaObjectCopy = otherData.SavedMetaObjectCopy;
                                    otherData.SavedMetaObjectCopy = (_3S.ElreVia.Core.Objects.IMetaObject)null;
                                    break;
                                }
                            }
                        }
                        if ((object)e.Device.Data.SavedMetaObjectCopy!=null)
                         {
                            // The saved copy supplies the device object, so its settings are
                            // kept, and the copy is then cleared.
                            _3S.ElreVia.DeviceObject.IDeviceObject copiedDeviceObject = e.Device.Data.SavedMetaObjectCopy.Object as _3S.ElreVia.DeviceObject.IDeviceObject;
                            e.Device.Data.SavedMetaObjectCopy = (_3S.ElreVia.Core.Objects.IMetaObject)null;
                            AddDeviceToProject(copiedDeviceObject, e.Device.Data);
                        }
                        else {
                            // Without a saved copy, a fresh device object is created from the
                            // shape's type, id and version, so the source's settings are lost.
                            _3S.ElreVia.DeviceObject.IDeviceObject createdDeviceObject = AP.Deps.DeviceHelper.CreateDevice(e.Device.DeviceType, e.Device.DeviceId, e.Device.DeviceVersion);
                            AddDeviceToProject(createdDeviceObject, e.Device.Data);
                        }
                    }
                    else {
                        // The source node is copied into a stream and pasted under ParentDeviceId,
                        // so the project assigns the copy's new object.
                        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                            _3S.ElreVia.Core.Objects.IStructuredView structuredView = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetStructuredView(ProjectHandle, e.OriginalUniqueId);
                            structuredView.CopyToStream(new _3S.ElreVia.Core.Objects.ISVNode
                            [] {structuredView.GetNode(e.OriginalUniqueId)
                         }
                            , stream, false);
                            // Both ids start empty. During PasteFromStream, the conflict callback
                            // records the new guid when the pasted object clashes. Because the
                            // guard is set, ObjectAddedHandler only stores the added id in
                            // _addedObjectId. If neither fires, the paste failed and
                            // UnableToPasteObjectException rolls the insert back.
                            _addedObjectId = originalId = System.Guid.Empty;
                            System.Guid newDeviceId = originalId;
                            // The flag makes UndoManager_AfterEndCompoundAction drop the paste's
                            // compound action. The finally block clears it even when the paste
                            // throws.
                            _ignorePasteFromStreamAction = true;
                            try {
                            stream.Seek(0L, System.IO.SeekOrigin.Begin);
                            structuredView.PasteFromStream(structuredView.GetNode(ParentDeviceId), stream, null, (object s, _3S.ElreVia.Core.Objects.StructuredViewPasteConflictEventArgs args)=> {
                                newDeviceId = args.Conflicts[0].NewObjectGuid;
                                return;
                            })
                            ;
                            }
                            finally {
                                _ignorePasteFromStreamAction = false;
                            }
                            if (newDeviceId.Equals(System.Guid.Empty))
                             {
                                if (_addedObjectId.Equals(System.Guid.Empty))
                                 {
                                    throw new Evsatro.DiagramEditor.Exceptions.UnableToPasteObjectException();
                                }
                                newDeviceId = _addedObjectId;
                            }
                            // The shape takes the new object's id, and the new object is disabled
                            // like any other device added through the diagram.
                            UpdateElementId(e.Device, newDeviceId);
                            RenameDevice(e.Device.Data.UniqueId, null);
                            SetDisabledDevice(ProjectHandle, newDeviceId, true);
                        }
                    }
                }
                else {
                    _3S.ElreVia.DeviceObject.IDeviceObject deviceObject;
                    // Re-inserting by undo needs the copy saved when the shape was removed, by
                    // DiagramEditorWrapper_DeviceRemoved or ObjectRemovedHandler. Without one, the
                    // insert fails with an inner InvalidOperationException, and the catch below
                    // rolls back without the paste flag.
                    if (e.IsDeviceFromUndo)
                     {
                        if ((object)e.Device.Data.SavedMetaObjectCopy!=null)
                         {
                            deviceObject = e.Device.Data.SavedMetaObjectCopy.Object as _3S.ElreVia.DeviceObject.IDeviceObject;
                            e.Device.Data.SavedMetaObjectCopy = (_3S.ElreVia.Core.Objects.IMetaObject)null;
                        }
                        else {
                            throw new Evsatro.DiagramEditor.Exceptions.UnableToInsertOrRemoveDeviceException(new System.InvalidOperationException("No Saved copy for device: " + e.Device.Data.ToString()), e.Device.Data.UniqueId);
                        }
                    }
                    else {
                        deviceObject = AP.Deps.DeviceHelper.CreateDevice(e.Device.DeviceType, e.Device.DeviceId, e.Device.DeviceVersion);
                    }
                    AddDeviceToProject(deviceObject, e.Device.Data);
                }
            }
            catch (_3S.ElreVia.Core.Objects.ObjectNameNotUniqueException) {
            }
            catch (Evsatro.DiagramEditor.Exceptions.UnableToPasteObjectException) {
                // A failed stream paste is always rolled back as a paste.
                RollBackInsertAction(true);
            }
            catch (Evsatro.DiagramEditor.Exceptions.UnableToInsertOrRemoveDeviceException insertException) {
                // Rollback is treated as a paste only for pastes whose inner failure is not an
                // InvalidOperationException. Example: an undo with no saved copy gives false,
                // while a paste whose AddDeviceToProject hit an IOException gives true.
                RollBackInsertAction(e.IsDeviceFromPaste && !(insertException.InnerException is System.InvalidOperationException));
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Error(insertException.InnerException.Message);
            }
            catch (System.Exception ex) {
                RollBackInsertAction(e.IsDeviceFromPaste);
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Error(ex.Message);
            }
            finally {
                if ((object)engine!=null)
                 {
                    engine.EndSuppressUpdateLanguageModel();
                }
                _isUpdatingGUI = false;
            }
            Evsatro.Devices.DeviceCategories.GetCategoryAncestors(e.Device.Categories[0]);
            // The library bands are recomputed after every insert that took the project path,
            // whether it succeeded or not.
            UpdateLibraryBrowser();
        }
        /// <summary>
        /// Mirrors removing a shape by removing its project object. The library bands are updated
        /// first, unlike inserts. Shapes with no device id only mark the project dirty and raise
        /// the local device event.
        /// </summary>
        private void DiagramEditorWrapper_DeviceRemoved(object sender, Evsatro.DiagramEditor.Base.DeviceEventArgs e) {
            if (_isUpdatingGUI)
             {
                return;
            }
            UpdateLibraryBrowser();
            if (string.IsNullOrEmpty(e.Device.DeviceId))
             {
                SetDirty();
                NonCoDeSysDeviceEvents(this, new Evsatro.Devices.Verification.CommonObjectEventArgs(Evsatro.Devices.Verification.CommonEventType.DeviceRemoved, _projectHandle, e.Device));
                return;
            }
            _isUpdatingGUI = true;
            bool resetUpdating = true;
            _3S.ElreVia.Core.IEngine5 engine = AP.Deps.Engine as _3S.ElreVia.Core.IEngine5;
            try {
                if ((object)engine!=null)
                 {
                    engine.BeginSuppressUpdateLanguageModel();
                }
                if ((object)e.Device.Data.MetaObject!=null)
                 {
                    // The live meta object is kept as the device data's saved copy before removal,
                    // so a later undo can re-insert it with its settings.
                    SaveCopyOfMetaObject(e.Device.Data.UniqueId, null);
                    try {
                        // The object is removed only if it still exists and no project update is
                        // running; removals that started in the project already have no object
                        // here.
                        if (((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).ExistsObject(ProjectHandle, e.Device.Data.UniqueId) && !Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
                         {
                            ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).RemoveObject(ProjectHandle, e.Device.Data.UniqueId);
                        }
                    }
                    catch (System.Exception ex) {
                        // Any failure in the removal is wrapped with an empty id, so the catch
                        // below reports it.
                        throw new Evsatro.DiagramEditor.Exceptions.UnableToInsertOrRemoveDeviceException(ex, System.Guid.Empty);
                    }
                }
            }
            catch (Evsatro.DiagramEditor.Exceptions.UnableToInsertOrRemoveDeviceException removeException) {
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService.Error(removeException.InnerException.Message);
                // After a reported removal failure the guard stays set, and the exception goes on
                // to the caller; ResetUpdatingGui is what clears it.
                resetUpdating = false;
                throw;
            }
            catch {
                // Any other failure ends the removal quietly; the finally block still ends the
                // suppression and clears the guard.
                return;
            }
            finally {
                if ((object)engine!=null)
                 {
                    engine.EndSuppressUpdateLanguageModel();
                }
                if (resetUpdating)
                 {
                    _isUpdatingGUI = false;
                }
            }
        }
        private void DiagramEditorWrapper_DeviceShapeMoved(object sender, Evsatro.DiagramEditor.Base.DeviceEventArgs e) {
            // Moving a shape changes only the layout, so the project is only marked dirty; the
            // layout itself is written on commit or on a later Reload.
            SetDirty();
        }
        /// <summary>
        /// Opens the default editor view for the device behind a shape. For a device with category
        /// 43000, when the CPU has a redundancy parameter and reports NxosRedundancy, the primary
        /// CPU's editor is opened instead. Shapes with no device id, or whose object has no stub,
        /// open nothing.
        /// </summary>
        private void DiagramEditorWrapper_DeviceEdit(object sender, Evsatro.DiagramEditor.Base.DeviceEventArgs e) {
            if (string.IsNullOrEmpty(e.Device.DeviceId))
             {
                return;
            }
            _3S.ElreVia.Core.Objects.IMetaObjectStub stub = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetMetaObjectStub(ProjectHandle, e.Device.Data.UniqueId);
            if ((object)stub!=null)
             {
                _3S.ElreVia.DeviceObject.IDeviceObject deviceObject = Evsatro.Devices.CoDeSysDeviceHelper.GetDevice(stub.ProjectHandle, stub.ObjectGuid);
                _3S.ElreVia.DeviceObject.IDeviceObject cpuDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(stub.ProjectHandle);
                int cpuProjectHandle = ((_3S.ElreVia.Core.Objects.IObject)cpuDevice).MetaObject.ProjectHandle;
                bool hasRedundancy = Evsatro.Devices.Configurations.Helpers.RedundancyHelper.HasCpuRedundancyParameter(((_3S.ElreVia.Core.Objects.IObject)cpuDevice).MetaObject);
                if (((object)deviceObject!=null && Evsatro.Devices.DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43000)) & hasRedundancy && Evsatro.Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfo(cpuProjectHandle)==CodeBase.Enuns.RedundancyInfoEnum.NxosRedundancy)
                 {
                    stub = Evsatro.Devices.Configurations.Helpers.RedundancyHelper.GetPrimaryCpu(stub.ProjectHandle);
                }
                System.Guid factoryGuid = ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.ViewFactoryManager.GetDefaultEditorViewFactory(stub.ObjectType, stub.EmbeddedObjectTypes);
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Frame.OpenEditorView(stub, factoryGuid, null);
            }
        }
        /// <summary>
        /// Runs the reset command in batch mode with the project handle (invariant culture) and the
        /// device's unique id. Shapes with no device id have no object to reset.
        /// </summary>
        private void DiagramEditorWrapper_DeviceReset(object sender, Evsatro.DiagramEditor.Base.DeviceEventArgs e) {
            if (string.IsNullOrEmpty(e.Device.DeviceId))
             {
                return;
            }
            ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).CommandManager.GetCommand(ResetToDefaultsCommandGuid).ExecuteBatch(new string[] {ProjectHandle.ToString(System.Globalization.CultureInfo.InvariantCulture), e.Device.Data.UniqueId.ToString()});
        }
        /// <summary>
        /// Selecting a shape selects its node in the project tree, provided the project still
        /// exists and the node is found in the target's structured view. Deselecting does not touch
        /// the tree.
        /// </summary>
        private void DiagramEditorWrapper_DeviceSelection(object sender, Evsatro.DiagramEditor.Base.DeviceEventArgs e) {
            if ((object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.GetProjectByHandle(ProjectHandle)!=null)
             {
                _3S.ElreVia.Core.Objects.ISVNode node = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetStructuredView(ProjectHandle, Configuration.TargetId).GetNode(e.Device.Data.UniqueId);
                if ((object)node!=null && e.Selected)
                 {
                    ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.PrimaryProject.SelectSVNode(node, false);
                }
            }
        }
        /// <summary>
        /// Creates a shape for a project object added outside the diagram. While the guard is set,
        /// the add is this editor's own paste echo, so only its id is recorded for the paste path.
        /// Only devices of type 40065 or 32 from a listed vendor get a shape, and those objects are
        /// then disabled.
        /// </summary>
        private void ObjectAddedHandler(System.Guid objectId) {
            if (_isUpdatingGUI)
             {
                _addedObjectId = objectId;
                return;
            }
            _isUpdatingGUI = true;
            _3S.ElreVia.DeviceObject.IDeviceObject deviceObject = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(ProjectHandle, objectId).Object as _3S.ElreVia.DeviceObject.IDeviceObject;
            if ((object)deviceObject!=null)
             {
                if (deviceObject.DeviceIdentification.Type.Equals(40065) || deviceObject.DeviceIdentification.Type.Equals(32)) {
                    if (System.Array.IndexOf(Evsatro.Devices.Configurations.Helpers.DeviceHelper.Vendors, deviceObject.DeviceInfo.Vendor)>=0)
                     {
                        CreateNewDevice(deviceObject.DeviceInfo.Name, objectId);
                        SetDisabledDevice(((_3S.ElreVia.Core.Objects.IObject)deviceObject).MetaObject.ProjectHandle, ((_3S.ElreVia.Core.Objects.IObject)deviceObject).MetaObject.ObjectGuid, true);
                        // the library's bands follow the modules as for a device dropped from it (a CPU added unblocks the I/O bands)
                        UpdateLibraryBrowser();
                    }
                }
            }
            _isUpdatingGUI = false;
        }
        /// <summary>
        /// Keeps the removed object's meta object as the shape's saved copy before removing the
        /// shape, so undo can re-insert it. The guard stops DiagramEditorWrapper_DeviceRemoved from
        /// removing the object a second time.
        /// </summary>
        private void ObjectRemovedHandler(_3S.ElreVia.Core.Objects.IMetaObject metaObject) {
            if (!_isUpdatingGUI)
             {
                _isUpdatingGUI = true;
                SaveCopyOfMetaObject(metaObject.ObjectGuid, metaObject);
                RemoveDevice(metaObject.ObjectGuid);
                _isUpdatingGUI = false;
            }
        }
        /// <summary>
        /// Renames the shape and reloads an open, focusable CPU bus event page so it shows the new
        /// name.
        /// </summary>
        private void ObjectRenamedHandler(System.Guid objectId, string newName) {
            RenameDevice(objectId, newName);
            if (Evsatro.Forms.ModulePages.CPU.CpuBusEventConfigurationControl.IsInstantiated())
             {
                Evsatro.Forms.ModulePages.CPU.CpuBusEventConfigurationControl control = Evsatro.Forms.ModulePages.CPU.CpuBusEventConfigurationControl.GetInstance;
                if (((System.Windows.Forms.Control)control).CanFocus)
                 {
                    control.Reload();
                }
            }
        }
        /// <summary>
        /// Only the primary project is marked dirty; edits in an editor bound to another project
        /// mark nothing.
        /// </summary>
        private void SetDirty() {
            if ((object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.PrimaryProject!=null && ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.PrimaryProject.Handle==ProjectHandle)
             {
                ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.GetProjectByHandle(ProjectHandle).SetDirty();
            }
        }
        /// <summary>
        /// Stores the given meta object as the device data's saved copy, or the data's own meta
        /// object when none is given. Unknown ids are ignored.
        /// </summary>
        private void SaveCopyOfMetaObject(System.Guid objectId, _3S.ElreVia.Core.Objects.IMetaObject metaObject) {
            Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase deviceData = Configuration.GetDevice(objectId, false);
            if ((object)deviceData!=null)
             {
                deviceData.SavedMetaObjectCopy = (object)metaObject!=null ? metaObject : deviceData.MetaObject;
            }
        }
        /// <summary>
        /// Adds a device object to the project, disabled. During a project update, it goes under
        /// the update's configuration object with the device info's name. Otherwise it goes under
        /// ParentDeviceId with the diagram's name. The name the project returns is applied to the
        /// shape. Any failure is wrapped with the device's unique id for the insert handler's
        /// catch.
        /// </summary>
        private void AddDeviceToProject(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject, Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase deviceData) {
            try {
                deviceObject.Disable = true;
                string name;
                if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
                 {
                    name = Evsatro.Devices.CoDeSysDeviceHelper.AddDeviceToProject(ProjectHandle, Evsatro.Devices.ProjectUpdate.ProjectUpdate.ConfigGuid, deviceData.UniqueId, deviceObject.DeviceInfo.Name, deviceObject, -1);
                }
                else {
                    name = Evsatro.Devices.CoDeSysDeviceHelper.AddDeviceToProject(ProjectHandle, ParentDeviceId, deviceData.UniqueId, deviceData.DeviceName, deviceObject, -1);
                }
                RenameDevice(deviceData.UniqueId, name);
            }
            catch (System.Exception ex) {
                throw new Evsatro.DiagramEditor.Exceptions.UnableToInsertOrRemoveDeviceException(ex, deviceData.UniqueId);
            }
        }
        /// <summary>
        /// While a view whose control is named DiffView opens, this editor's diagram view is
        /// disabled; ViewClosedHandler re-enables it. When this editor's own view opens, each
        /// display option stored as off gets its context-menu command run, and the stored zoom is
        /// applied.
        /// </summary>
        private void ViewOpenedHandler(object sender, _3S.ElreVia.Core.Views.ViewCancelEventArgs e) {
            if (e.View.Control.Name.Equals("DiffView"))
             {
                ((System.Windows.Forms.Control)View).Enabled = false;
            }
            if ((object)e.View==(object)this)
             {
                Evsatro.Utilities.CompareDiffHelper.LookingForCompareDiffView();
                if (!DiagramEditorOptionsStorageHelper.ShowGrid)
                 {
                    ExecuteContextMenuCommand(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Grid, null);
                }
                if (!DiagramEditorOptionsStorageHelper.ShowPorts)
                 {
                    ExecuteContextMenuCommand(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Ports, null);
                }
                if (!DiagramEditorOptionsStorageHelper.ShowArrowheads)
                 {
                    ExecuteContextMenuCommand(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Arrowheads, null);
                }
                if (!DiagramEditorOptionsStorageHelper.ShowRulers)
                 {
                    ExecuteContextMenuCommand(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Rulers, null);
                }
                if (!DiagramEditorOptionsStorageHelper.ShowShadows)
                 {
                    ExecuteContextMenuCommand(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Shadows, null);
                }
                if (!DiagramEditorOptionsStorageHelper.SnapToGrid)
                 {
                    ExecuteContextMenuCommand(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.SnapToGrid, null);
                }
                // SetZoomLevel with null reads the current zoom; the stored zoom is applied only
                // when it differs.
                if (!SetZoomLevel(default(float?)).Equals(DiagramEditorOptionsStorageHelper.ZoomLevel))
                 {
                    SetZoomLevel(DiagramEditorOptionsStorageHelper.ZoomLevel);
                }
            }
        }
        /// <summary>
        /// When this editor's own view closes, its display options and current zoom are stored for
        /// the next opening.
        /// </summary>
        private void ViewClosedHandler(object sender, _3S.ElreVia.Core.Views.ViewEventArgs e) {
            if (e.View.Control.Name.Equals("DiffView"))
             {
                ((System.Windows.Forms.Control)View).Enabled = true;
            }
            if ((object)e.View==(object)this)
             {
                DiagramEditorOptionsStorageHelper.ShowGrid = GetContextMenuCommandState(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Grid);
                DiagramEditorOptionsStorageHelper.ShowPorts = GetContextMenuCommandState(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Ports);
                DiagramEditorOptionsStorageHelper.ShowArrowheads = GetContextMenuCommandState(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Arrowheads);
                DiagramEditorOptionsStorageHelper.ShowRulers = GetContextMenuCommandState(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Rulers);
                DiagramEditorOptionsStorageHelper.ShowShadows = GetContextMenuCommandState(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.Shadows);
                DiagramEditorOptionsStorageHelper.SnapToGrid = GetContextMenuCommandState(Evsatro.DiagramEditor.Base.ContextMenu.ContextMenuCommand.SnapToGrid);
                DiagramEditorOptionsStorageHelper.ZoomLevel = SetZoomLevel(default(float?));
                // If the project is still open, this document's diagram actions are removed from
                // the undo and redo stacks, and the primary project's undo manager is then
                // cleared.
                if ((object)((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.GetProjectByHandle(_projectHandle)!=null)
                 {
                    new DiagramEditorWrapper.UndoManagerHelper(this).CleanUndoRedo(Document);
                    ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetUndoManager(((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).Projects.PrimaryProject.Handle).Clear();
                }
            }
        }
        /// <summary>
        /// Short-lived handle on one project's undo manager. The manager and its handle are static,
        /// so every helper, whichever editor created it, uses the manager for the last project
        /// handle it was created with. The undo and redo stacks are read through the manager's
        /// private fields by reflection, so they depend on those field names in its runtime type.
        /// </summary>
        internal class UndoManagerHelper {
            private static _3S.ElreVia.Core.Objects.IUndoManager2 _mgr;
            public UndoManagerHelper(DiagramEditorWrapper wrapper) : this(wrapper, wrapper._projectHandle) {
            }
            public UndoManagerHelper(int projectHandle) {
                SetUndoManager(projectHandle);
            }
            /// <summary>
            /// Selects the manager for projectHandle. Only when the wrapper is still unbound (-1)
            /// does it subscribe the wrapper's compound-action handler and store the handle, so
            /// each wrapper subscribes once.
            /// </summary>
            public UndoManagerHelper(DiagramEditorWrapper wrapper, int projectHandle) {
                SetUndoManager(projectHandle);
                if (wrapper._projectHandle==-1)
                 {
                    UndoManager.AfterEndCompoundAction += new System.EventHandler(wrapper.UndoManager_AfterEndCompoundAction);
                    wrapper._projectHandle = projectHandle;
                }
            }
            /// <summary>
            /// Reads and replaces the manager's private undo stack through reflection;
            /// CleanUndoRedo uses the setter to install a filtered stack.
            /// </summary>
            public _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction> UndoStack {
                get {
                    return UndoActionStack.GetValue(UndoManager) as _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction>;
                }
                set {
                    UndoActionStack.SetValue(UndoManager, value);
                }
            }
            public _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction> RedoStack {
                get {
                    return RedoActionStack.GetValue(UndoManager) as _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction>;
                }
                set {
                    RedoActionStack.SetValue(UndoManager, value);
                }
            }
            public bool IsUndoingOrRedoing {
                get {
                    return ((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).InUndo || ((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).InRedo;
                }
            }
            private _3S.ElreVia.Core.Objects.IUndoManager2 UndoManager {
                get {
                    return _mgr;
                }
                set {
                    _mgr = value;
                }
            }
            private System.Reflection.FieldInfo UndoActionStack {
                get {
                    return UndoManager.GetType().GetField("_undoActionStack", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                }
            }
            private System.Reflection.FieldInfo RedoActionStack {
                get {
                    return UndoManager.GetType().GetField("_redoActionStack", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                }
            }
            /// <summary>
            /// Removes the handler from the current static manager only; if no manager has been
            /// selected yet, nothing is removed.
            /// </summary>
            public static void RemoveEventHandler(System.EventHandler handler) {
                if ((object)_mgr!=null)
                 {
                    _mgr.AfterEndCompoundAction -= handler;
                }
            }
            public void Undo() {
                Undo(false);
            }
            /// <summary>
            /// Does nothing when the manager cannot undo. With noRedo, the action the undo pushed
            /// onto the redo stack is popped again.
            /// </summary>
            public void Undo(bool noRedo) {
                if (((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).CanUndo)
                 {
                    ((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).Undo();
                    if (noRedo)
                     {
                        RedoStack.Pop();
                    }
                    if (UndoStack.Count>0)
                     {
                        UndoStack.Clear();
                    }
                }
            }
            public void Redo() {
                Redo(false);
            }
            public void Redo(bool noUndo) {
                if (((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).CanRedo)
                 {
                    ((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).Redo();
                }
                if (noUndo)
                 {
                    UndoStack.Pop();
                }
                if (RedoStack.Count>0)
                 {
                    RedoStack.Clear();
                }
            }
            public void AddNevronAction(NevronActionWrapper action) {
                ((_3S.ElreVia.Core.Objects.IUndoManager)UndoManager).AddAction(action);
            }
            /// <summary>
            /// Removes every diagram action that belongs to the given document from both stacks and
            /// keeps all other actions. Each stack is copied into a list, filtered, reversed and
            /// rebuilt as a new stack.
            /// </summary>
            public void CleanUndoRedo(Nevron.Diagram.NDrawingDocument document) {
                System.Collections.Generic.List<_3S.ElreVia.Core.Objects.IUndoableAction> actions = new System.Collections.Generic.List<_3S.ElreVia.Core.Objects.IUndoableAction>();
                foreach (_3S.ElreVia.Core.Objects.IUndoableAction item in UndoStack) {
                    actions.Add(item);
                }
                actions.RemoveAll(new System.Predicate<_3S.ElreVia.Core.Objects.IUndoableAction>((_3S.ElreVia.Core.Objects.IUndoableAction action)=> {
                    NevronActionWrapper nevronAction = (object)action as NevronActionWrapper;
                    if (nevronAction!=null && nevronAction.BelongsToDocument(document))
                     {
                        return true;
                    }
                    return false;
                })
                );
                actions.Reverse();
                UndoStack = new _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction>(actions);
                actions = new System.Collections.Generic.List<_3S.ElreVia.Core.Objects.IUndoableAction>();
                foreach (_3S.ElreVia.Core.Objects.IUndoableAction item in RedoStack) {
                    actions.Add(item);
                }
                actions.RemoveAll(new System.Predicate<_3S.ElreVia.Core.Objects.IUndoableAction>((_3S.ElreVia.Core.Objects.IUndoableAction action)=> {
                    NevronActionWrapper nevronAction = (object)action as NevronActionWrapper;
                    if (nevronAction!=null && nevronAction.BelongsToDocument(document))
                     {
                        return true;
                    }
                    return false;
                })
                );
                actions.Reverse();
                RedoStack = new _3S.ElreVia.Utilities.LStack<_3S.ElreVia.Core.Objects.IUndoableAction>(actions);
            }
            public void CleanUndoRedo() {
                UndoStack.Clear();
                RedoStack.Clear();
            }
            /// <summary>
            /// Moves the top redo action onto the undo stack without running it.
            /// </summary>
            public void MoveLastActionFromRedoToUndo() {
                UndoStack.Push(RedoStack.Pop());
            }
            /// <summary>
            /// Fetches a manager only when the handle differs from the static one last used, and
            /// reports whether it switched.
            /// </summary>
            private bool SetUndoManager(int projectHandle) {
                if (_projectHandle!=projectHandle)
                 {
                    UndoManager = ((_3S.ElreVia.Core.Objects.IObjectManager)AP.Deps.ObjectMgr).GetUndoManager(projectHandle) as _3S.ElreVia.Core.Objects.IUndoManager2;
                    _projectHandle = projectHandle;
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Starts at -1, so the first helper created for a real project handle always fetches a
            /// manager.
            /// </summary>
            private static int _projectHandle = -1;
        }
        /// <summary>
        /// Immutable pair of an enabled test and an action, both taking the editor they act on, so
        /// one static table serves every editor instance.
        /// </summary>
        private class CommandAction {
            public CommandAction(System.Func<DiagramEditorWrapper, bool> canExecute, System.Action<DiagramEditorWrapper> execute) {
                CanExecute = canExecute;
                Execute = execute;
            }
            public System.Func<DiagramEditorWrapper, bool> CanExecute {
                get;
                private set;
            }
            public System.Action<DiagramEditorWrapper> Execute {
                get;
                private set;
            }
        }

        /// <summary>
        /// Set when a project has been closed; the new, open and recent-project commands clear it
        /// once they have opened the editor again.
        /// </summary>
        public static bool IsProjectClosed { get; set; }
    }
}
