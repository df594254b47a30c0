/*
 * Hosts the graphical device-configuration diagram as an editor view in the engine frame and keeps
 * the diagram's device configuration in step with the project's object tree, in both directions.
 * Static handlers on the object manager send added, removed and renamed project objects to the
 * open wrapper whose target matches, or else to the CPU device's wrapper. Instance handlers for
 * shapes that are inserted, removed, moved, edited or reset push each change back into the
 * project, and the _isUpdatingGUI flag stops each direction from echoing into the other. Layout
 * and configuration are kept in a per-object auxiliary file entry, which is written on a
 * committing Save and read on Reload. The nested UndoManagerHelper reaches the project undo
 * manager's private stacks by reflection, so diagram operations and compound project actions can
 * share and filter one history.
 */
using Nevron.Diagram;
using Nevron.Collections;
using Nevron.Dom;

using System;
using System.IO;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.Utilities;

using Evsatro.DiagramEditor.ContextMenu;
using Message = Evsatro.Utilities.VeltebexMessageBox;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.DiagramEditor.Plugin.DiagnosticsExplorer;
using Evsatro.DiagramEditor.Plugin.Exceptions;
using Evsatro.DiagramEditor.Plugin.Wizard;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Utilities;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.DiagramEditor.Plugin.ViewReflections;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.DeviceData;
using ImportExport.Attributes;
using ImportExport;
using MasterToolOEMCustomization;
using CodeBase.DeviceBinding;
using CodeBase.Extensions;
using CodeBase.Guids;

namespace Evsatro.DiagramEditor.Plugin
{
    using System.Globalization;
    using System.Security.Permissions;
    using Resources = Evsatro.Resources.Strings;
    using DeviceCategories = Evsatro.Devices.DeviceCategories;
    /// <summary>
    /// Editor view over the base diagram control. Equality and hashing use only the project handle
    /// and the object GUID, so two wrappers bound to the same object compare equal.
    /// </summary>
    [TypeGuid("{CAC8E456-5137-4060-83BD-A402DC4C84F1}")]
    public class DiagramEditorWrapper : Controls.DiagramEditor, IEditorView, IView, IEditor, IPrintable, IPrintPainter, INotifyOnVisibilityChanged, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Maps each supported standard command GUID to its enablement test and its action.
        /// CanExecuteStandardCommand and ExecuteStandardCommand look commands up here, so a GUID
        /// that is absent reports false and executes nothing.
        /// </summary>
        private static readonly IReadOnlyDictionary<Guid, CommandAction> StandardCommands;

        /// <summary>
        /// Command run by the DeviceReset handler, with the project handle and the device's unique
        /// id as batch arguments.
        /// </summary>
        private static readonly Guid ResetToDefaultsCommandGuid = new Guid("{e1401603-add3-4257-947f-38e35d35e5a8}");

        /// <summary>
        /// Same value as the frame's edit-redo GUID, exposed internally so other types can compare
        /// against it.
        /// </summary>
        internal static readonly Guid RedoCommandGuid = CommandGuids.EditRedoCommandGuid;
        /// <summary>
        /// Command executed by ExecutePropertiesCommandForCurrentSelectedObject through the command
        /// manager's standard-command path.
        /// </summary>
        private static readonly Guid PropertiesCommandGuid = new Guid("{748e63e2-68e6-4364-b7dc-8c09a4891a15}");

        /// <summary>
        /// Command run in the device-replacement follow-up, with five string arguments: project
        /// handle, type, id, version and bus device id.
        /// </summary>
        private static readonly Guid ReplaceDeviceCmdGuid = new Guid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}");

        /// <summary>
        /// Whether the diagram editor is suspended.
        /// </summary>
        private static bool isSuspended;

        /// <summary>
        /// Set only while DeviceInserted pastes a copied project node. While it is set,
        /// UndoManager_AfterEndCompoundAction pops whatever compound action ends. It is static, so
        /// the flag affects every wrapper's handler, not just the one that is pasting.
        /// </summary>
        private static bool _ignorePasteFromStreamAction;

        /// <summary>
        /// True between ProjectClosing and ProjectClosed. While it is true, ViewClosing lets this
        /// view close instead of cancelling the close.
        /// </summary>
        private static bool _isClosingApplication = false;
        /// <summary>
        /// Set when a project has closed and exposed through IsProjectClosed. Only that property's
        /// setter clears it again.
        /// </summary>
        private static bool _isProjectClosed = false;
        /// <summary>
        /// Lazily cached wrapper returned by DiagramEditorWrapperInstance. Dispose clears it only
        /// when the cached wrapper is the one being disposed.
        /// </summary>
        private static DiagramEditorWrapper diagramEditorWrapperInstance;

        /// <summary>
        /// Stays -1 until the first UndoManagerHelper is built for this wrapper. That constructor
        /// sets the handle and hooks the undo manager event exactly once, because it checks for -1.
        /// </summary>
        private int _projectHandle;
        private Guid _objectGuid;
        /// <summary>
        /// Cleared by SetObject and set after the first Reload completes. Reload saves a dirty
        /// configuration only once this flag is set.
        /// </summary>
        private bool _isAlreadyRunReloadOnce;
        /// <summary>
        /// Object id that ObjectAddedHandler records while a GUI update is running. After a paste,
        /// DeviceInserted uses it as the new id when the paste-conflict callback supplied none.
        /// </summary>
        private Guid _addedObjectId;
        /// <summary>
        /// Cached project object shared by GetObjectToRead, GetObjectToModify and Save. Save drops
        /// it after committing a modifiable copy, so the next access fetches the object again.
        /// </summary>
        private IMetaObject _metaObject;
        /// <summary>
        /// Re-entrancy guard. While it is true, object-manager notifications and shape events
        /// caused by this wrapper's own changes are ignored, or in the case of added objects only
        /// recorded.
        /// </summary>
        private bool _isUpdatingGUI;
        /// <summary>
        /// Last visibility reported through OnVisibilityChanged.
        /// </summary>
        private bool _isVisible;
        /// <summary>
        /// Selection saved by DeselectAllObjects and consumed and cleared by RestoreSelection.
        /// </summary>
        private readonly NNodeList _nodeList = new NNodeList();
        /// <summary>
        /// Frame status bar found by control name in the constructor. OnApplicationIdle resizes its
        /// panels.
        /// </summary>
        private StatusBar _statusBar;

        /// <summary>
        /// Runs once per application domain. It builds the command table and subscribes the static
        /// routing handlers, which are never unsubscribed in this class. The object-manager events
        /// are hooked only if the object manager already exists when the type is first used.
        /// </summary>
        static DiagramEditorWrapper()
        {
            // \
            // \   Associate Commands
            // \
            StandardCommands = new Dictionary<Guid, CommandAction>
            {
                [CommandGuids.EditUndoCommandGuid] = new CommandAction(d => d.CanUndo(), d => d.ExecuteEditorUndo()),
                [CommandGuids.EditRedoCommandGuid] = new CommandAction(d => d.CanRedo(), d => d.ExecuteEditorRedo()),
                [CommandGuids.EditCopyCommandGuid] = new CommandAction(d => d.CanCopy(), d => d.ExecuteEditorCopy()),
                [CommandGuids.EditCutCommandGuid] = new CommandAction(d => d.CanCut(), d => d.ExecuteEditorCut()),
                [CommandGuids.DeleteCommandGuid] = new CommandAction(d => d.CanDelete(), d => d.ExecuteEditorDelete()),
                [CommandGuids.PasteCommandGuid] = new CommandAction(d => d.CanPaste(), d => d.ExecuteEditorPaste())
            };

            // \
            // \   Associate Events
            // \
            if (SystemInstances.ObjectMgr != null)
            {
                SystemInstances.ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
                SystemInstances.ObjectMgr.ObjectRenamed += ObjectMgr_ObjectRenamed;
                SystemInstances.ObjectMgr.ProjectClosing += ObjectMgr_ProjectClosing;
                SystemInstances.ObjectMgr.ProjectClosed += ObjectMgr_ProjectClosed;
            }

            // Lets editor selection for bus-master devices be redirected to the diagram editor
            // factory.
            BehavioralHooks.DeviceEditorSelection += OnDeviceEditorSelection;
            // Subscribes to its own static event, so a rack shape removed from any wrapper
            // disables the rack's modules in the project.
            NonCoDeSysDeviceEvents += OnNonCoDeSysDeviceEvents;
        }

        /// <summary>
        /// Starts unbound with an empty configuration and wires the shape events to project
        /// updates. The frame view events are hooked only when the engine frame exists. The
        /// subscriptions after that block run without such a check, so constructing the wrapper
        /// needs the object manager and the engine frame to be present.
        /// </summary>
        public DiagramEditorWrapper()
        {
            // -1 is the marker UndoManagerHelper checks before it binds the handle and hooks
            // AfterEndCompoundAction.
            _projectHandle = -1;  // by default, we have invalid project handle                   
            Configuration = Evsatro.Devices.DeviceData.Configuration.CreateEmpty();

            #region Associate events handlers
            DeviceInserted += DiagramEditorWrapper_DeviceInserted;
            DeviceRemoved += DiagramEditorWrapper_DeviceRemoved;
            DeviceShapeMoved += DiagramEditorWrapper_DeviceShapeMoved;
            DeviceEdit += DiagramEditorWrapper_DeviceEdit;
            DeviceReset += DiagramEditorWrapper_DeviceReset;
            DeviceSelection += DiagramEditorWrapper_DeviceSelection;

            if (SystemInstances.Engine != null &&
                SystemInstances.Engine.Frame != null)
            {
                SystemInstances.Engine.Frame.ViewOpening += ViewOpenedHandler;
                ((IFrame4)SystemInstances.Engine.Frame).ViewClosing += ViewClosing;
                SystemInstances.Engine.Frame.ViewClosed += ViewClosedHandler;
            }
            #endregion


            SystemInstances.ObjectMgr.ObjectRemoving += ObjectMgr_ObjectRemoving;
            // The status bar is looked up once by control name and kept for the idle handler.
            _statusBar = Util.FindControlByName(SystemInstances.Engine.Frame.Form, "_statusBar") as StatusBar;
            // Idle handler that refits the status bar panels. Dispose removes it.
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
        }

        /// <summary>
        /// Gets diagram editor wrapper instance.
        /// </summary>
        /// <value>
        /// The diagram editor wrapper instance.
        /// </value>
        public static DiagramEditorWrapper DiagramEditorWrapperInstance
        {
            // The frame is scanned only when a UI exists and nothing is cached. The first view
            // from the diagram editor factory that is a wrapper becomes the cached instance. In
            // no-UI mode the cached value, possibly null, is returned unchanged.
            get
            {
                if (!CoDeSysDeviceHelper.IsNoUI && diagramEditorWrapperInstance == null)
                {
                    foreach (var view in SystemInstances.Engine.Frame.GetViews(ObjectGuids.DiagramEditorFactoryGuid))
                    {
                        diagramEditorWrapperInstance = view as DiagramEditorWrapper;
                        if (diagramEditorWrapperInstance != null)
                            break;
                    }
                }

                return diagramEditorWrapperInstance;
            }
        }

        public _3S.ElreVia.Core.Objects.IEditor Editor => this;

        public static bool IsProjectClosed
        {
            get => _isProjectClosed;
            set => _isProjectClosed = value;
        }
        public bool IsVisible => _isVisible;

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        public System.Windows.Forms.Control Control => this;

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // Takes the name of the first project device of type 40064, or an empty string
                // when there is none, and formats it into the configuration caption resource.
                string deviceName = ObjectManagerExtension.GetAllDevices((IObjectManager)AP.ObjectManager, ProjectHandle, 40064).FirstOrDefault()?.DeviceInfo.Name ?? string.Empty;

                return string.Format(Resources.ConfigurationNextoBus,
                    deviceName);
            }
        }

        /// <summary>
        /// Gets the default docking position.
        /// </summary>
        /// <value>
        /// The default docking position.
        /// </value>
        public DockingPosition DefaultDockingPosition => DockingPosition.Float;

        /// <summary>
        /// Gets the possible docking positions.
        /// </summary>
        public DockingPosition PossibleDockingPositions => DockingPosition.Float;

        /// <summary>
        /// Descrição da instancia configurator.
        /// </summary>
        public string Description => Caption;

        /// <summary>
        /// Reutiliza o icone do recurso do desenvolvimento.
        /// </summary>
        public Icon LargeIcon => Properties.Resources.DiagramEditor;

        public Icon SmallIcon => Properties.Resources.DiagramEditor;

        public Control[] Panes => null;

        public Guid ObjectGuid => _objectGuid;
        public int ProjectHandle => _projectHandle;

        /// <summary>
        /// Gets the identifier of the parent device.
        /// </summary>
        private Guid ParentDeviceId
        {
            // Walks the configuration and returns the unique id of the first device that
            // qualifies, or an empty GUID when none does. While a new project is being created,
            // only devices of type 40064 whose device id is in BusMastersIds qualify, and the
            // category test is skipped. Otherwise the first device with category 43000 qualifies.
            get
            {
                foreach (DeviceDataBase device in Configuration)
                {
                    // Data that cannot be turned into a device object is skipped rather than
                    // failing the lookup.
                    var devBase = DeviceBuilder.CreateDeviceFromData(device);
                    if (devBase == null)
                    {
                        continue;
                    }

                    if (CustomizedNewCommand.CreatingNew)
                    {
                        if ((devBase.DeviceType != 40064) ||
                                (!Configuration.BusMastersIds.Contains(devBase.DeviceId)))
                            continue;
                        return device.UniqueId;
                    }

                    if (DeviceCategories.HasCategory(devBase.Categories, 43000))
                    {
                        return device.UniqueId;
                    }
                }

                return default(Guid);
            }
        }

        /// <summary>
        /// A helper is built on each read, but the undo manager it queries is static and shared.
        /// </summary>
        public override bool IsUndoingOrRedoing => new UndoManagerHelper(this).IsUndoingOrRedoing;

        public static event EventHandler VisibilityChanged;

        public static event EventHandler<Evsatro.Devices.Verification.CommonObjectEventArgs> NonCoDeSysDeviceEvents;

        public event EventHandler SavedConfigurationAndPositions;

        /// <summary>
        /// Changes a project device's Disable flag and commits the change immediately with
        /// SetObject. Nothing happens when the object does not exist or already has the requested
        /// state.
        /// </summary>
        public static void SetDisabledDevice(int projectHandle, Guid deviceId, bool disabled)
        {
            if (!SystemInstances.ObjectMgr.ExistsObject(projectHandle, deviceId))
            {
                return;
            }

            var device = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, deviceId);
            // Reading first avoids taking a modifiable copy, and then committing, when nothing
            // would change.
            if (((IDeviceObject)device.Object).Disable == disabled)
            {
                return;
            }

            // The modifiable copy is what SetObject commits. Setting the flag on the read copy
            // would not be persisted.
            var deviceObject = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, deviceId).Object as IDeviceObject;
            deviceObject.Disable = disabled;
            SystemInstances.ObjectMgr.SetObject(deviceObject.MetaObject, true, null);
        }

        /// <summary>
        /// Set the value in the corresponding property
        /// </summary>
        /// <param name="deviceData">The Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase whose attributes are to be modified.</param>
        /// <param name="disabled">true to disabled.</param>
        public static void SetDisabledDevice(DeviceDataBase deviceData, bool disabled)
        {
            // Sets the flag on the data's modifiable copy but does not commit it.
            // NotifyModuleConnection calls moduleData.Save() afterwards for that.
            if (deviceData.DeviceObject.Disable != disabled)
            {
                ((IDeviceObject)deviceData.GetModifyableCopy().Object).Disable = disabled;
            }
        }

        /// <summary>
        /// Find the instance of the editor(graphic configurator or
        /// code configurator)
        /// </summary>
        /// <param name="metaObject">IMetaObject of the device.</param>
        /// <returns>
        /// The found correct editor, if any; otherwise null.
        /// </returns>
        public static DiagramEditorWrapper FindCorrectEditor(IMetaObject metaObject)
        {
            // A null meta object yields null instead of an exception.
            return metaObject != null ? FindCorrectEditor(metaObject.ProjectHandle, metaObject.ObjectGuid) : null;
        }

        /// <summary>
        /// Find the instance of the editor(graphic configurator or
        /// code configurator)
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="objectId">The target id.</param>
        /// <returns>
        /// The found correct editor, if any; otherwise null.
        /// </returns>
        public static DiagramEditorWrapper FindCorrectEditor(int projectHandle, Guid objectId)
        {
            // Resolves the open wrapper responsible for a project object. Empty ids, unknown
            // projects and non-device objects return null. Otherwise the object's target device is
            // found and the wrapper whose ObjectGuid equals that target is returned. Example: a
            // module under target T gives the wrapper bound to T, or null if T's diagram is not
            // open.
            if (objectId.Equals(Guid.Empty))
            {
                return null;
            }

            if (SystemInstances.Engine.Projects.GetProjectByHandle(projectHandle) == null)
            {
                return null;
            }

            IMetaObjectStub objectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);

            // Only device objects belong to a diagram. Other object types are rejected before the
            // more costly target lookup.
            if (!(typeof(IDeviceObject)).IsAssignableFrom(objectStub.ObjectType))
            {
                return null;
            }

            IMetaObjectStub target = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, objectId);

            if (target != null)
            {
                DiagramEditorWrapper editor = FindEditorByTargetId(target.ObjectGuid);

                if (editor != null)
                {
                    return editor;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the standard properties command through the command manager, so it acts on whatever
        /// is currently selected.
        /// </summary>
        public static void ExecutePropertiesCommandForCurrentSelectedObject()
        {
            (SystemInstances.Engine.CommandManager as ICommandManager2).ExecuteStandardCommand(PropertiesCommandGuid, true);
        }

        /// <summary>
        /// The flag is static, so suspending one wrapper makes every static object-manager handler
        /// return early. Disabling the control blocks user input to this wrapper only.
        /// </summary>
        public void SuspendDiagramEditor()
        {
            isSuspended = true;
            Enabled = false;
        }

        /// <summary>
        /// Re-enables input before clearing the static flag, which is the reverse of the suspend
        /// order.
        /// </summary>
        public void ResumeDiagramEditor()
        {
            Enabled = true;
            isSuspended = false;
        }

        /// <summary>
        /// Gets online help keyword.
        /// </summary>
        /// <returns>
        /// The online help keyword.
        /// </returns>
        public string GetOnlineHelpKeyword()
        {
            // No keyword is supplied, so help is resolved through GetOnlineHelpUrl.
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            // Uses the help file of the device behind the selection's anchor shape, and falls back
            // to the general help topic when that file is empty.
            string helpFile = GetDevice(View.Selection.AnchorNode as NShape).HelpFile;

            return !string.IsNullOrEmpty(helpFile) ? helpFile : "Veltebex.GraphicConfigurator.chm::/Graphic Configurator/Graphic_Configurator.htm";
        }

        /// <summary>
        /// Compare positions.
        /// </summary>
        /// <param name="position1">The first position.</param>
        /// <param name="position2">The second position.</param>
        /// <returns>
        /// Zero if they are equal.
        /// </returns>
        public int ComparePositions(long position1, long position2)
        {
            // The diagram has no linear positions, so every pair of positions is reported as
            // equal.
            return 0;
        }

        /// <summary>
        /// Gets the selection.
        /// </summary>
        /// <param name="position">[out] The position.</param>
        /// <param name="length">[out] The length.</param>
        public void GetSelection(out long position, out int length)
        {
            // -1 and 0 are the same values CreatePrintPainter accepts as meaning the whole
            // diagram.
            position = -1;
            length = 0;
        }

        /// <summary>
        /// Marks.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="length">The length.</param>
        /// <param name="tag">The tag.</param>
        public void Mark(long position, int length, object tag)
        {
        }

        /// <summary>
        /// Selects.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="length">The length.</param>
        public void Select(long position, int length) { }

        /// <summary>
        /// Unmark all.
        /// </summary>
        /// <param name="tag">The tag.</param>
        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// Query if this object can execute standard command.
        /// </summary>
        /// <param name="commandGuid">The command unique id.</param>
        /// <returns>
        /// true if we can execute standard command, false if not.
        /// </returns>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            // Se o command existir e o comando recebe uma determinada função.exec()
            return
              StandardCommands.ContainsKey(commandGuid) && StandardCommands[commandGuid].CanExecute.Invoke(this);
        }

        /// <summary>
        /// Executes the editor undo action.
        /// </summary>
        public void ExecuteEditorUndo()
        {
            // Saves and clears the selection before the undo, then reselects only the saved shapes
            // that are still in the active layer once the undo is done.
            UndoManagerHelper helper = new UndoManagerHelper(this);
            DeselectAllObjects();
            helper.Undo();
            RestoreSelection();
        }

        /// <summary>
        /// Executes the editor redo action.
        /// </summary>
        public void ExecuteEditorRedo()
        {
            // Unlike undo, redo leaves the current selection untouched.
            UndoManagerHelper helper = new UndoManagerHelper(this);
            helper.Redo();
        }

        /// <summary>
        /// Executes the standard command described by the commandGuid mapping function that executes the standard diagram.
        /// </summary>
        /// <param name="commandGuid">The command unique id.</param>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            CommandAction action = null;

            // Unknown command GUIDs are ignored silently.
            if (StandardCommands.TryGetValue(commandGuid, out action))
            {
                action.Execute.Invoke(this);
            }
        }

        /// <summary>Gets the object to modify. </summary>
        ///
        /// <returns> The meta object to modify. </returns>
        public IMetaObject GetObjectToModify()
        {
            // A cached read-only object is replaced by a modifiable one. A cached object that is
            // already modifiable is returned as it is.
            if (_metaObject == null || !_metaObject.IsToModify)
            {
                _metaObject = SystemInstances.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);
            }

            return _metaObject;
        }

        /// <summary>
        /// Gets the object to read.
        /// </summary>
        public IMetaObject GetObjectToRead()
        {
            // Any cached object is returned, including a modifiable one taken earlier.
            if (_metaObject == null)
            {
                _metaObject = SystemInstances.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);
            }

            return _metaObject;
        }

        /// <summary>
        /// Reloads this object.
        /// </summary>
        public void Reload()
        {
            // When changing from one configator
            // graphic to another, many events
            // are called, making the settings
            // overwrite the saved state with the
            // default state.
            // Hence the need to save before the first reload.
            if ((Configuration.IsDirty) && _isAlreadyRunReloadOnce)
            {
                SaveConfigurationAndPositions();
            }

            // Loads the object only if nothing is cached yet.
            GetObjectToRead(); // keep base.Editor.MetaObject synchronized
            // Replaces the diagram with the stored layout and configuration, if an auxiliary entry
            // exists.
            LoadConfigurationAndPositions();
            _isAlreadyRunReloadOnce = true;
        }

        /// <summary>
        /// Save this object.
        /// </summary>
        /// <param name="isCommit">keep false if you call SetObject multiple times
        /// and true before the last SetObject call</param>
        public void Save(bool isCommit)
        {
            // Does nothing when no object is cached, and in that case even a commit does not write
            // the layout.
            if (_metaObject != null)
            {
                // Commits a modifiable copy and drops the cache, so later reads fetch the stored
                // object.
                if (_metaObject.IsToModify)
                {
                    SystemInstances.ObjectMgr.SetObject(_metaObject, isCommit, this);
                    _metaObject = null;
                }
                // The auxiliary file entry is written only on the committing call, so a sequence
                // of non-committing saves writes it once at the end.
                if (isCommit)
                {
                    SaveConfigurationAndPositions();
                }
            }
        }

        /// <summary>
        /// Sets a project handle and an object GUID.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="objectGuid">The object unique id.</param>
        public void SetObject(int projectHandle, Guid objectGuid)
        {
            // Rebinds the wrapper. The reload flag is cleared so the first Reload for the new
            // object loads without saving first.
            _isAlreadyRunReloadOnce = false;
            // Built for its constructor's side effects. It switches the shared undo manager to
            // this handle and, on the first bind, sets _projectHandle and hooks the
            // compound-action handler.
            UndoManagerHelper helper = new UndoManagerHelper(this, projectHandle);
            _metaObject = null;
            _objectGuid = objectGuid;

            // The configuration gets the same handle and target id that the wrapper now uses.
            Configuration.SetProjectHandleAndTargetId(projectHandle, objectGuid);
        }

        /// <summary>
        /// Deselect all objects.
        /// </summary>
        public void DeselectAllObjects()
        {
            // Appends to whatever is already saved. RestoreSelection is what clears the list.
            _nodeList.AddRange(View.Selection.Nodes);
            View.Selection.DeselectAll();
        }

        /// <summary>
        /// Restore selection.
        /// </summary>
        public void RestoreSelection()
        {
            // Reselects only the saved shapes that the active layer still holds by unique id, then
            // empties the saved list. Example: A and B were selected and undo removed B, so only A
            // is selected again.
            if (_nodeList.Count > 0)
            {
                NNodeList selection = new NNodeList();

                for (int i = 0; i < _nodeList.Count; i++)
                {
                    NShape tmp = _nodeList[i] as NShape;

                    if (Document.ActiveLayer.GetChildFromUniqueId(tmp.UniqueId) != null)
                    {
                        selection.Add(_nodeList[i]);
                    }
                }

                // All surviving nodes are selected in one call instead of one at a time.
                View.Selection.MultiSelect(selection);
                _nodeList.Clear();
            }
        }

        public void EnableVisibilityChangeNotification()
        {
        }

        /// <summary>
        /// Records the state, refreshes the library browser's visibility, and raises the static
        /// VisibilityChanged event only when the view becomes visible.
        /// </summary>
        public void OnVisibilityChanged(bool isVisible)
        {
            _isVisible = isVisible;
            LibraryBrowserWrapper.UpdateVisibility();

            if (VisibilityChanged != null
                & isVisible)
            {
                VisibilityChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Determines whether the given object is an editor of the same
        /// project and object.
        /// </summary>
        /// <param name="obj">The object compared to the object in the diagram</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Matches on project handle and target object id only. Any other type, or null, is
            // unequal.
            DiagramEditorWrapper editor = obj as DiagramEditorWrapper;

            return editor != null && ProjectHandle == editor.ProjectHandle && ObjectGuid == editor.ObjectGuid;
        }

        /// <summary>
        /// XOR of the same two fields Equals compares, so equal wrappers hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return ProjectHandle.GetHashCode() ^ ObjectGuid.GetHashCode();
        }

        /// <summary>
        /// Cria um objeto em canvas que prepara uma área do print para ser impressã
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        public IPrintPainter CreatePrintPainter(long position, int length)
        {
            // Only the whole-diagram request, position -1 and length 0, is accepted. Anything else
            // throws ArgumentException.
            if ((position != -1) || (length != 0))
            {
                throw new ArgumentException("Only printing of the entire diagram is supported", "position");
            }

            return this;
        }

        [SecurityPermissionAttribute(SecurityAction.Demand,
                 Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool PrintPage(Graphics g, Rectangle pageRect, out int consumedHeight)
        {
            // Draws the whole diagram into the page rectangle, reports the full page height as
            // used, and returns false so no further page is requested.
            Print(g, pageRect);
            consumedHeight = pageRect.Height;
            return false;
        }

        /// <summary>
        /// Handles an object being added to the project.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">This contains the object's globally unique id and
        /// the project handle.</param>
        internal static void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            // Sends a newly added project object to the wrapper that owns it. When no wrapper owns
            // it, only a Profibus device or the device with the NX5000 identification is sent on,
            // to the editor of the primary project's CPU device. Everything is skipped while
            // editors are suspended.
            if (isSuspended)
            {
                return;
            }

            var editor = FindCorrectEditor(e.ProjectHandle, e.ObjectGuid);
            if (editor != null)
            {
                editor.ObjectAddedHandler(e.ObjectGuid);
            }
            else
            {
                // Non-device objects stop here before they are read.
                var device = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                if (!(typeof(IDeviceObject)).IsAssignableFrom(device.ObjectType))
                {
                    return;
                }

                var deviceObject = SystemInstances.ObjectMgr.GetObjectToRead(device.ProjectHandle, device.ObjectGuid).Object as IDeviceObject;
                // Any device that is neither Profibus nor the NX5000 identification is dropped
                // when no owning editor was found.
                if (!ProfibusHelper.IsProfibus(deviceObject.DeviceInfo.Categories)
                    && deviceObject.DeviceIdentification.Id != NX5000.DeviceIdentificationId)
                {
                    return;
                }

                // The fallback always uses the primary project, whatever project handle the event
                // carried.
                var project = SystemInstances.Engine.Projects.PrimaryProject;
                editor = FindCorrectEditor(project.Handle, CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject.ObjectGuid);

                if (editor == null)
                {
                    return;
                }

                editor.ObjectAddedHandler(e.ObjectGuid);
            }
        }

        /// <summary>
        /// Binds the specified diagram editor to toolbox control
        /// </summary>
        /// <param name="release">if set to <c>true</c> [release].</param>
        internal void BindToLibraryBrowser(bool release)
        {
            // Hooks or unhooks the toolbox's cable selection. Nothing happens when no toolbox is
            // active.
            if (LibraryBrowserWrapper.ActiveToolbox == null)
            {
                return;
            }

            if (release)
            {
                LibraryBrowserWrapper.ActiveToolbox.CableNodeSelected -= CableNodeSelected;
            }
            else
            {
                LibraryBrowserWrapper.ActiveToolbox.CableNodeSelected += CableNodeSelected;
            }
        }

        /// <summary>
        /// Opens the properties of the current selection, then resets the diagram selection.
        /// </summary>
        protected override void ExecutePropertiesCommand()
        {
            ExecutePropertiesCommandForCurrentSelectedObject();
            ResetSelection();
        }

        /// <summary>
        /// Stores the module's diagnostic message, opens the diagnostics explorer object's editor
        /// view through its factory type GUID, and selects that message there.
        /// </summary>
        protected override void ExecuteDiagnosticsCommand(Guid deviceId)
        {
            // Produces the message id and instance that the opened diagnostics view selects
            // further down.
            MessageStore.StoreMessageObject(Configuration.GetDevice(deviceId) as ModuleDataBase, out var msgId, out var msgInstance);
            var diag = ObjectMgrHelper.FindObjectByStub<DiagnosticsExplorerObject>(_projectHandle, null);
            var metaObjectStub = ObjectMgrHelper.GetMetaObjectStub(diag.MetaObject);
            var typeGuid = TypeGuidAttribute.FromObject(new DiagnosticsExplorerEditorFactory()).Guid;
            var diagManager = SystemInstances.Engine.Frame.OpenEditorView(metaObjectStub, typeGuid);

            diagManager.Select(msgId, msgInstance);
        }

        /// <summary>
        /// Builds the product-query URL for the device name and opens it, or warns when the device
        /// name is empty.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void ExecuteSiteSearchCommand(string deviceName)
        {
            string url = Options.GetUrlProductQuery(deviceName);

            if (!String.IsNullOrEmpty(deviceName))
            {
                OpenUrl(url);
            }
            else
                Message.ShowWarning("The document is not avaliable.");
        }

        /// <summary>
        /// Visibility of the CSV import and export entries comes from the command manager's
        /// context-menu commands and does not depend on the device.
        /// </summary>
        protected override bool HasImportFromCsv(DeviceBase deviceBase)
        {
            return ((ICommandManager3)SystemInstances.Engine.CommandManager).IsCommandVisible(ImportExport.Guids.CommandGuids.ImportContextMenuCommandGuid, true);
        }

        protected override bool HasExportToCsv(DeviceBase deviceBase)
        {
            return ((ICommandManager3)SystemInstances.Engine.CommandManager).IsCommandVisible(ImportExport.Guids.CommandGuids.ExportContextMenuCommandGuid, true);
        }
        /// <summary>
        /// Import and export are enabled only for devices that HasImportExportContextMenuEnabled
        /// finds exportable.
        /// </summary>
        protected override bool IsImportFromCsvEnabled(DeviceBase deviceBase)
        {
            return HasImportExportContextMenuEnabled(deviceBase);
        }
        protected override bool IsExportToCsvEnabled(DeviceBase deviceBase)
        {
            return HasImportExportContextMenuEnabled(deviceBase);
        }
        /// <summary>
        /// Runs the import command in batch mode for a device that has a project object. Nothing
        /// runs if the command is missing or returns no base arguments. IOException is shown as an
        /// error, and other exceptions propagate.
        /// </summary>
        protected override void ExecuteImportFromCsvCommand(DeviceBase deviceBase)
        {
            if (deviceBase.Data != null && deviceBase.Data.DeviceObject != null && deviceBase.Data.DeviceObject.MetaObject != null)
            {
                var command = SystemInstances.Engine.CommandManager.GetCommand(new Guid("{7151012c-f5f8-4b6c-8d2f-51485eb85c05}")) as IStandardCommand;
                if (command != null)
                {
                    try
                    {
                        var batchArguments = command.CreateBatchArguments();
                        if (batchArguments != null && batchArguments.Length != 0)
                        {
                            // Appends the project handle and the object GUID to the command's base
                            // arguments. Example: two base arguments give a four-slot array, with
                            // the handle at index 2 and the GUID at index 3.
                            var arguments = new string[batchArguments.Length + 2];
                            batchArguments.CopyTo(arguments, 0);
                            arguments[batchArguments.Length] = deviceBase.Data.DeviceObject.MetaObject.ProjectHandle.ToString(CultureInfo.InvariantCulture);
                            arguments[batchArguments.Length + 1] = deviceBase.Data.DeviceObject.MetaObject.ObjectGuid.ToString();
                            command.ExecuteBatch(arguments);
                        }
                    }
                    catch (IOException exception)
                    {
                        Message.ShowError(exception.Message, Resources.Program_Error);
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the import, using the export command, and the same two arguments are
        /// appended.
        /// </summary>
        protected override void ExecuteExportToCsvCommand(DeviceBase deviceBase)
        {
            if (deviceBase.Data != null && deviceBase.Data.DeviceObject != null && deviceBase.Data.DeviceObject.MetaObject != null)
            {
                var command = SystemInstances.Engine.CommandManager.GetCommand(new Guid("{444ee3df-e25a-487d-9052-c9a900399c1f}")) as IStandardCommand;
                if (command != null)
                {
                    try
                    {
                        var batchArguments = command.CreateBatchArguments();
                        if (batchArguments != null && batchArguments.Length != 0)
                        {
                            var arguments = new string[batchArguments.Length + 2];
                            batchArguments.CopyTo(arguments, 0);
                            arguments[batchArguments.Length] = deviceBase.Data.DeviceObject.MetaObject.ProjectHandle.ToString(CultureInfo.InvariantCulture);
                            arguments[batchArguments.Length + 1] = deviceBase.Data.DeviceObject.MetaObject.ObjectGuid.ToString();
                            command.ExecuteBatch(arguments);
                        }
                    }
                    catch (IOException exception)
                    {
                        Message.ShowError(exception.Message, Resources.Program_Error);
                    }
                }
            }
        }
        /// <summary>
        /// After the base load, binds the toolbox, then blocks or unblocks library bands 41200 and
        /// 41100 depending on whether the I/O module count has reached the limit for the stored PLC
        /// identification.
        /// </summary>
        protected override void DiagramEditor_Load(object sender, EventArgs e)
        {
            base.DiagramEditor_Load(sender, e);
            BindToLibraryBrowser(false);
            if (LibraryBrowserWrapper.InstanciaLib != null)
            {
                // The limit is reached when the count equals or exceeds it. Example: limit 10 with
                // 10 modules blocks the bands.
                if (TotalOfIOModules() >= CoDeSysDeviceHelper.NumberLimitOfIOModules(StorageHelper.RestoreWizardOptions(false).PlcIdentification))
                {
                    Message.ShowMessage(string.Format(CultureInfo.InvariantCulture, Resources.DiagramEditorWrapper_NumMaximoIOModules, MasterToolOEMCustomization.Options.ProductName));
                    LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(new int[] { 41200, 41100 }, true);
                }
                else
                {
                    LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(new int[] { 41200, 41100 }, false);
                }
            }
        }
        /// <summary>
        /// Calls the base first, then undoes the instance subscriptions. The static subscriptions
        /// from the type constructor stay in place.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                SystemInstances.Engine.Frame.ViewOpening -= ViewOpenedHandler;
                ((IFrame4)SystemInstances.Engine.Frame).ViewClosing -= ViewClosing;
                SystemInstances.Engine.Frame.ViewClosed -= ViewClosedHandler;
                SystemInstances.ObjectMgr.ObjectRemoving -= ObjectMgr_ObjectRemoving;
                System.Windows.Forms.Application.Idle -= OnApplicationIdle;
                // The cache is cleared only if it refers to this wrapper, so another live
                // wrapper's cached instance is kept.
                if (ReferenceEquals(diagramEditorWrapperInstance, this))
                {
                    diagramEditorWrapperInstance = null;
                }
                // The undo manager is static, so removing the handler affects the shared manager.
                UndoManagerHelper.RemoveEventHandler(UndoManager_AfterEndCompoundAction);
                BindToLibraryBrowser(true);
            }
        }

        /// <summary>
        /// Adiciona uma ação a pilhas de restauração.
        /// </summary>
        /// <param name="operation">The operation.</param>
        protected override void OnCompletedOperation(NOperation operation)
        {
            // Each completed diagram operation is wrapped and pushed onto the project undo
            // manager, so diagram edits and project changes share one undo history.
            new UndoManagerHelper(this).AddNevronAction(new NevronActionWrapper(operation, Document.HistoryService));
        }

        /// <summary>
        /// Resets the updating gui.
        /// </summary>
        protected override void ResetUpdatingGui()
        {
            // Lets the base reopen the two-way sync guard.
            _isUpdatingGUI = false;
        }

        /// <summary>
        /// Save copy of meta object.
        /// </summary>
        /// <param name="target">Target for the.</param>
        /// <param name="source">The source.</param>
        protected override void SaveCopyOfMetaObject(DeviceDataBase target, DeviceDataBase source)
        {
            // The copy takes the source's live object, or the source's own saved copy when it has
            // none, so a saved project object passes along a chain of pastes.
            IMetaObject metaObject = source.MetaObject;
            target.SavedMetaObjectCopy = metaObject != null ? metaObject : source.SavedMetaObjectCopy;
        }

        /// <summary>
        /// Clears the toolbox item selection only when a toolbox is active.
        /// </summary>
        protected override void DeselectCurrentLibraryItem()
        {
            if (LibraryBrowserWrapper.ActiveToolbox != null)
            {
                LibraryBrowserWrapper.ActiveToolbox.DeselectCurrentItem();
            }
        }

        /// <summary>
        /// Notify physical bus multi point connection.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="connected">true to connected.</param>
        protected override void NotifyModuleConnection(DeviceBase module, bool connected)
        {
            // Mirrors a bus connection change into the project. A disconnected module is disabled,
            // its EtherCAT address is updated and saved, and the CPU bus-event page is reloaded if
            // it exists and can take focus.
            if (NameUpdateDisabled)
            {
                return;
            }

            // Only module data that already has a project object is synchronized.
            if (!(module.Data is ModuleDataBase moduleData) || moduleData.MetaObject == null)
            {
                return;
            }

            // An Editor is constructed for the module's project object and is not kept.
            new Editor(moduleData.MetaObject);
            // The Disable flag is set on a modifiable copy, and moduleData.Save() below persists
            // it.
            SetDisabledDevice(moduleData, !connected);

            moduleData.UpdateEthercatAddress();
            moduleData.Save();

            // Check for the CPU configuration page event bus configuration
            if (!CpuBusEventConfigurationControl.IsInstantiated())
            {
                return;
            }
            CpuBusEventConfigurationControl pageGeneric = CpuBusEventConfigurationControl.GetInstance;

            if (pageGeneric.CanFocus)
            {
                pageGeneric.Reload();
            }
        }
        /// <summary>
        /// Remove objects.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The removed object.</param>
        private static void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Sends a removed project device to the wrapper that owns its parent. Nothing is done
            // while suspended, during a project update, or for non-device objects.
            if (isSuspended)
            {
                return;
            }

            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            if (!(e.MetaObject.Object is IDeviceObject))
            {
                return;
            }

            // The lookup uses the parent's id, because the removed object itself no longer exists
            // in the project.
            var editor = FindCorrectEditor(e.MetaObject.ProjectHandle, e.MetaObject.ParentObjectGuid);
            if (editor != null)
            {
                editor.ObjectRemovedHandler(e.MetaObject);
            }
            else
            {
                // Modbus devices with no owning wrapper are not sent to the CPU editor.
                if (ModbusHelper.IsModbus(e.MetaObject.Object as IDeviceObject))
                {
                    return;
                }

                // Null-conditional access gives a null meta object when no CPU device exists, and
                // FindCorrectEditor turns that into null.
                editor = FindCorrectEditor(CoDeSysDeviceHelper.GetCpuDevice(e.MetaObject.ProjectHandle)?.MetaObject);

                if (editor != null)
                {
                    editor.ObjectRemovedHandler(e.MetaObject);
                }
            }
        }

        /// <summary>
        /// Rename objects.
        /// </summary>
        /// <param name="sender">Renames an object in a specification or project</param>
        /// <param name="e">The Metaobjectstub and new name</param>
        private static void ObjectMgr_ObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            if (isSuspended)
            {
                return;
            }

            // The object is read before the check because the check needs the device's categories.
            var metaObject = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

            // During a project update, device renames are ignored unless the device has category
            // 43000. Non-device renames continue.
            if (ProjectUpdate.IsUpdating
                && metaObject.Object is IDeviceObject
                && !DeviceCategories.HasCategory((metaObject.Object as IDeviceObject).DeviceInfo.Categories, 43000))
            {
                return;
            }

            var editor = FindCorrectEditor(e.ProjectHandle, e.ObjectGuid);

            if (editor != null)
            {
                editor.ObjectRenamedHandler(e.ObjectGuid, e.NewName);
            }
        }

        /// <summary>
        /// Project is being closed.
        /// </summary>
        /// <param name="sender">Specifies the project to close. </param>
        /// <param name="e"> Cancel if you wish.</param>
        private static void ObjectMgr_ProjectClosing(object sender, ProjectClosingEventArgs e)
        {
            // Resets the online variable export list and marks the application as closing, so
            // ViewClosing allows this view to close.
            ExportOnlineVarsHelper.OnlineVarExportList = new OnlineVarExportList<OnlineVarExportType>();
            _isClosingApplication = true;
        }

        /// <summary>
        /// Project has been closed.
        /// </summary>
        /// <param name="sender">Specifies the project that was closed. </param>
        /// <param name="e"> The event arguments.</param>
        private static void ObjectMgr_ProjectClosed(object sender, ProjectClosedEventArgs e)
        {
            // Closing is finished, so the closing flag is cleared and the closed flag is set.
            _isProjectClosed = true;
            _isClosingApplication = false;
        }

        /// <summary>
        /// Query if this object has import export context menu enabled.
        /// </summary>
        /// <param name="deviceBase">The deviceBase.</param>
        /// <returns>
        /// true if import export context menu enabled, false if not.
        /// </returns>
        private static bool HasImportExportContextMenuEnabled(DeviceBase deviceBase)
        {
            // Loads every exportable binding type, asks the adapter for the devices bound to this
            // object, and returns true when any loaded instance's type carries
            // DeviceExportableAttribute, inherited attributes included. Returns false when there
            // is no project object.
            if (deviceBase != null && deviceBase.Data.DeviceObject != null && deviceBase.Data.DeviceObject.MetaObject != null)
            {
                int projectHandle = deviceBase.Data.DeviceObject.MetaObject.ProjectHandle;
                Guid objectGuid = deviceBase.Data.DeviceObject.MetaObject.ObjectGuid;
                IStoreExportableDeviceBinding importExportDevices = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
                DeviceAdapter deviceAdapter = new DeviceAdapter();

                // The adapter can only load bindings for the types registered here.
                foreach (Type type in importExportDevices.GetTypes())
                {
                    deviceAdapter.AddDeviceBindType(type);
                }

                // Stops at the first exportable instance.
                foreach (var deviceInstance in deviceAdapter.LoadDevices(projectHandle, objectGuid, false))
                {
                    if (deviceInstance.GetType().GetCustomAttributes(typeof(DeviceExportableAttribute), true).Length != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Find editor by target identifier.
        /// </summary>
        /// <param name="targetId">Identifier for the target.</param>
        /// <returns>
        /// The found editor by target identifier.
        /// </returns>
        private static DiagramEditorWrapper FindEditorByTargetId(Guid targetId)
        {
            // Scans open diagram-editor views and returns the first one whose bound object id
            // equals targetId, or null.
            foreach (var editor in SystemInstances.Engine.Frame.GetViews(ObjectGuids.DiagramEditorFactoryGuid))
            {
                DiagramEditorWrapper wrapper = editor.Control as DiagramEditorWrapper;

                if (wrapper.ObjectGuid.Equals(targetId))
                {
                    return wrapper;
                }
            }

            return null;
        }

        /// <summary>
        /// Executes the device editor selection action.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private static void OnDeviceEditorSelection(object sender, DeviceEditorSelectionEventArgs e)
        {
            // Redirects opening of a bus-master device to the diagram editor factory. Nothing is
            // done during a project update, when the request is cancelled, or when the editor is
            // already a diagram wrapper.
            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            if (e.Cancel)
            {
                return;
            }

            if (e.Editor is DiagramEditorWrapper)
            {
                return;
            }

            // Membership is checked against the device's identification id.
            if (Configuration.BusMastersIds.Contains(e.Device.DeviceIdentification.Id))
            {
                e.OpenDifferentEditor(ObjectGuids.DiagramEditorFactoryGuid);
            }
        }

        /// <summary>
        /// Executes the non- co de sys device events action.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e"> .</param>
        private static void OnNonCoDeSysDeviceEvents(object sender, CommonObjectEventArgs e)
        {
            // Handles only removal of rack shapes. Every module the rack lists is disabled in the
            // project.
            if (e.EventType != CommonEventType.Removed)
            {
                return;
            }

            if (!(e.Device is RackBase))
            {
                return;
            }
            RackDataBase rack = e.Device.Data as RackDataBase;

            // Only back-to-back repeats are skipped. Example: the list [A, A, empty, B, A]
            // disables A, B and then A again, and the second call for A changes nothing because A
            // is already disabled.
            Guid previousItem = Guid.Empty;

            foreach (var device in rack.GetDeviceList())
            {
                if (device.Equals(Guid.Empty)
                    || device.Equals(previousItem)) continue;
                previousItem = device;
                SetDisabledDevice(e.ProjectHandle, device, true);
            }
        }

        /// <summary>
        /// Open the URL.
        /// </summary>
        /// <param name="url">URL of the address.</param>
        private static void OpenUrl(string url)
        {
            // Lets the shell open the URL. Any failure is rethrown with the URL in the message and
            // the original as inner exception.
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    WindowStyle = ProcessWindowStyle.Normal
                });
            }
            catch (Exception ex)
            {
                throw new Exception(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error opening webpage of contact support."
                        + "\nURL={0}",
                        url),
                    ex);
            }
        }

        /// <summary>
        /// Filters a compound action's inner list in place. With an empty type name only
        /// diagram-operation wrappers are kept. Otherwise entries whose full type name equals
        /// typeToRemove are dropped.
        /// </summary>
        private static void UndoManager_AfterEndCompoundAction_CleanList(LList<IUndoableAction> list, string typeToRemove, bool checkForNevron)
        {
            LList<IUndoableAction> newList = new LList<IUndoableAction>();

            for (int i = 0; i < list.Count; i++)
            {
                if (String.IsNullOrEmpty(typeToRemove))
                {
                    if (list[i] is NevronActionWrapper)
                        newList.Add(list[i]);
                }
                else
                {
                    if (!list[i].GetType().FullName.Equals(typeToRemove))
                        newList.Add(list[i]);
                }
            }

            // With checkForNevron set, the list is replaced only if something survives. Example:
            // [wrapper, X, wrapper] becomes [wrapper, wrapper], but [X] stays unchanged.
            if (!checkForNevron || newList.Count > 0)
            {
                list.Clear();
                list.AddRange(newList);
            }
        }

        /// <summary>
        /// Event handler. Called by Application for idle events.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event information.</param>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Refits every panel except the first to its content, but never lets a panel get
            // narrower than it was, so panels can grow and do not shrink.
            for (int i = 1; i < _statusBar.Panels.Count; i++)
            {
                int minPanelWidth = _statusBar.Panels[i].Width;
                int minPanelWidthDefault = _statusBar.Panels[i].MinWidth;

                // Content sizing is tried first, then undone below if it shrank the panel.
                _statusBar.Panels[i].AutoSize = StatusBarPanelAutoSize.Contents;

                // Example: width 120 with content needing 80 goes back to fixed width 120 with the
                // original MinWidth.
                if (_statusBar.Panels[i].Width < minPanelWidth)
                {
                    _statusBar.Panels[i].AutoSize = StatusBarPanelAutoSize.None;
                    _statusBar.Panels[i].MinWidth = minPanelWidthDefault;
                    _statusBar.Panels[i].Width = minPanelWidth;
                }
            }
        }

        /// <summary>
        /// Vetoes closing this view unless a project close, new, open or recent-project command is
        /// running, or the application is closing.
        /// </summary>
        private void ViewClosing(object sender, ViewCancelEventArgs e)
        {
            if (e.View == this)
            {
                if (!(CustomizedCloseCommand.IsClose
                    || CustomizedNewCommand.CreatingNew
                    || CustomizedOpenCommand.OpenProject
                    || CustomizedFilePickCommand.RecentProjects
                    || _isClosingApplication))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs after each compound action on the shared undo manager and inspects the top of the
        /// undo stack through private reflection fields. Drag-and-drop keeps only its diagram
        /// parts, device replacement rebuilds the affected shapes, and empty compound actions, or
        /// those ended during a paste, are popped.
        /// </summary>
        private void UndoManager_AfterEndCompoundAction(object sender, EventArgs e)
        {
            var stack = new UndoManagerHelper(this).UndoStack;

            if (stack.Count == 0)
            {
                return;
            }

            var action = stack.Peek();
            if (action == null || action is NevronActionWrapper)
            {
                return;
            }

            // Diagram-operation wrappers were returned above. A top action without this private
            // list field is left alone.
            FieldInfo field = action.GetType().GetField("_undoableActionList", BindingFlags.NonPublic | BindingFlags.Instance);

            if (field == null)
            {
                return;
            }

            LList<IUndoableAction> list = field.GetValue(action) as LList<IUndoableAction>;

            // Descriptions are compared ordinally and exactly, so localized or renamed
            // descriptions fall through to the final branch.
            if (string.Compare(action.Description, "Drag and drop", StringComparison.Ordinal) == 0)
            {
                UndoManager_AfterEndCompoundAction_CleanList(list, string.Empty, true);
            }
            else if (string.Compare(action.Description, "Replace device", StringComparison.Ordinal) == 0)
            {
                // Only the first inner action is handed over as the replacement action.
                UndoManager_AfterEndCompoundAction_HandleDeviceUpdate(list[0]);
            }
            else if (list.Count == 0 || _ignorePasteFromStreamAction)
            {
                // Removes the just-ended compound action from the undo stack entirely.
                stack.Pop();
            }
        }
        /// <summary>
        /// Reads each replaced pair from the action's private fields. When the identification id
        /// changed, the device's shape is rebuilt under the same unique id, and a replaced device
        /// of type 4096 may trigger a follow-up replacement of the bus device or close this view.
        /// </summary>
        private void UndoManager_AfterEndCompoundAction_HandleDeviceUpdate(IUndoableAction replaceDeviceAction)
        {
            foreach (object _replacedDevice in ((IList)replaceDeviceAction.GetType().GetField("_replacedObjects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(replaceDeviceAction)))
            {
                IDeviceObject _oldObject = (IDeviceObject)_replacedDevice.GetType().GetField("_oldObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_replacedDevice);
                IDeviceObject _newObject = (IDeviceObject)_replacedDevice.GetType().GetField("_newObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_replacedDevice);
                Guid _guidObject = (Guid)_replacedDevice.GetType().GetField("_guidObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_replacedDevice);

                // Replacements that keep the same identification id leave the diagram untouched.
                if (!string.Equals(_oldObject.DeviceIdentification.Id, _newObject.DeviceIdentification.Id, StringComparison.Ordinal))
                {
                    // The project object keeps its GUID, so the old shape is found by that GUID
                    // anywhere in the layer.
                    NShape replacedShape = Document.ActiveLayer.GetDescendantFromUniqueId(_guidObject, -1) as NShape;

                    if (replacedShape != null)
                    {
                        DeviceBase replacedDevice = GetDevice(replacedShape);
                        NPort port = null;

                        // The upstream port is captured before the old shape is removed, so the
                        // new shape can be plugged into the same connection.
                        if (replacedDevice.Shape.ConnectedOutwardPort != null)
                        {
                            port = replacedDevice.Shape.ConnectedOutwardPort.InwardPort;
                        }

                        // The shape and its configuration entry are removed before the new device
                        // is created with the same GUID.
                        Document.ActiveLayer.RemoveChild(replacedDevice.Shape);
                        Configuration.PurgeDevice(_guidObject);

                        DeviceBase newDevice = DeviceBuilder.CreateDeviceFromId(_newObject.DeviceIdentification.Id, _guidObject, Configuration);
                        Document.ActiveLayer.AddChild(newDevice.Shape);

                        // Shapes with category 43000 are protected from deletion, except during a
                        // project update.
                        if (DeviceCategories.HasCategory(newDevice.DeviceCategory, 43000) && !ProjectUpdate.IsUpdating)
                        {
                            DeviceBuilder.ProtectFromDelete(newDevice);
                        }

                        // The new shape's first port is connected to the saved upstream port, or,
                        // if there was none, the new shape is placed at the old location.
                        if (null != port)
                        {
                            ((newDevice.Shape.Ports.GetChildAt(0) as NPort)).Connect(port);
                        }
                        else
                        {
                            ((NModel)newDevice.Shape).Location = replacedDevice.Shape.Location;
                        }
                    }

                    // For a replaced device of type 4096, a new vendor outside
                    // DeviceHelper.Vendors closes this view. Otherwise the target is marked for
                    // replacement and the matching bus device replacement is started.
                    if (_oldObject.DeviceIdentification.Type == 4096)
                    {
                        if (Array.IndexOf(DeviceHelper.Vendors, _newObject.DeviceInfo.Vendor) < 0)
                        {
                            SystemInstances.Engine.Frame.CloseView(this);
                        }
                        else
                        {
                            // Sets the Replace attribute bit on the target without clearing the
                            // bits already set.
                            Configuration.Target.Attributes |= DeviceAttributes.Replace;
                            DeviceDataBase busDevice = Configuration.GetDevicesByCategory(43000)[0];
                            DeviceBase replacement = null;

                            foreach (DeviceBase candidate in DeviceBuilder.GetDevicesByCategory(43000))
                            {
                                // The candidate id must equal the new id with every "AA" replaced
                                // by "30". Example: "12AA34" matches only "123034".
                                if (candidate.DeviceId.Equals(_newObject.DeviceIdentification.Id.Replace("AA", "30"), StringComparison.Ordinal))
                                {
                                    replacement = candidate;
                                    break;
                                }
                            }

                            if (replacement != null)
                            {
                                // Arguments: project handle, replacement type, id and version,
                                // then the unique id of the configuration's first category-43000
                                // device.
                                var replaceCommand = SystemInstances.Engine.CommandManager.GetCommand(ReplaceDeviceCmdGuid);
                                replaceCommand.ExecuteBatch(new string[]
                                {
                                    ProjectHandle.ToString(CultureInfo.InvariantCulture),
                                    replacement.DeviceType.ToString(CultureInfo.InvariantCulture),
                                    replacement.DeviceId,
                                    replacement.DeviceVersion,
                                    busDevice.UniqueId.ToString()
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selection of physical line to connection module ethernet.
        /// </summary>
        /// <param name="args">Information on the event.</param>
        private void CableNodeSelected(NNodeEventArgs args)
        {
            // Keeps the cable chosen in the toolbox and enables the cable tool. A null node clears
            // the cable and disables the tool.
            if (args.Node != null)
            {
                SelectedCable = args.Node as NRoutableConnector;
                EnableCablesTool(true);
            }
            else
            {
                SelectedCable = null;
                EnableCablesTool(false);
            }
        }

        #region Designer-generated code
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DiagramEditorWrapper));
            SuspendLayout();
            //
            // DiagramEditorWrapper
            //
            resources.ApplyResources(this, "$this");
            Name = "DiagramEditorWrapper";
            ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// Vetoes removing a project object that belongs to this configuration when its Delete
        /// attribute is set, or when UniqueDevices forbids deleting it and the request comes from
        /// the navigator view.
        /// </summary>
        private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            if (isSuspended)
            {
                return;
            }

            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            var deviceData = Configuration.GetDevice(e.ObjectGuid);

            if (deviceData != null)
            {
                bool forceCancel = false;
                // The uniqueness rule vetoes the removal only when the active view is the
                // navigator.
                if (!UniqueDevices.CanDeleteOrCopyDevice(deviceData.DeviceObject))
                {
                    forceCancel = SystemInstances.Engine.Frame.ActiveView is INavigatorControl;
                }

                // Cancels with an InvalidOperationException that carries the localized reason.
                if ((deviceData.Attributes & DeviceAttributes.Delete) == DeviceAttributes.Delete
                    || forceCancel)
                {
                    e.Cancel(new InvalidOperationException(Resources
                        .DiagramEditorWrapper_CantRemoveDevice));
                }
            }
        }

        /// <summary>
        /// Save the configurations and positions.
        /// </summary>
        private void SaveConfigurationAndPositions()
        {
            // Serializes the diagram into the object's auxiliary file entry and raises
            // SavedConfigurationAndPositions. Skipped while a GUI update is in progress.
            if (_isUpdatingGUI)
            {
                return;
            }

            string auxFile = Evsatro.Devices.DeviceData.Configuration.GetAuxiliaryFileName(_objectGuid);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The wizard flag is passed on to SaveToStream.
                if (BehavioralHooks.Singleton.IsWizard)
                {
                    SaveToStream(memoryStream, true);
                }
                else
                {
                    SaveToStream(memoryStream, false);
                }

                // Rewinds the stream so the object manager reads it from the start rather than
                // from the end of what was written.
                memoryStream.Seek(0, SeekOrigin.Begin);
                SystemInstances.ObjectMgr.PutAuxiliaryFileEntry(_projectHandle, auxFile, memoryStream);
            }

            // Raised only after the entry has been stored.
            SavedConfigurationAndPositions?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Restores the layout from the object's auxiliary file entry if one exists. Skipped during
        /// a GUI update.
        /// </summary>
        private void LoadConfigurationAndPositions()
        {
            if (_isUpdatingGUI)
            {
                return;
            }

            string auxFile = Evsatro.Devices.DeviceData.Configuration.GetAuxiliaryFileName(_objectGuid);

            // Without a stored entry, the current diagram is left as it is.
            if (SystemInstances.ObjectMgr.ExistsAuxiliaryFileEntry(_projectHandle, auxFile))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    SystemInstances.ObjectMgr.GetAuxiliaryFileEntry(_projectHandle, auxFile, memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    LoadFromStream(_projectHandle, memoryStream);

                    // The handle and target id are applied again after loading from the stream.
                    Configuration.SetProjectHandleAndTargetId(ProjectHandle, _objectGuid);

                    // Each device is renamed to its stored DeviceName so the shapes show it.
                    foreach (DeviceDataBase device in Configuration)
                    {
                        RenameDevice(device.UniqueId, device.DeviceName);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the project object for a newly inserted shape. Shapes without a device id only
        /// mark the project dirty and raise the static Added event. Otherwise the guard is raised,
        /// so ObjectAddedHandler only records ids, and language-model updates are suppressed until
        /// the finally block.
        /// </summary>
        private void DiagramEditorWrapper_DeviceInserted(object sender, DeviceEventArgs e)
        {
            if (_isUpdatingGUI)
            {
                return;
            }

            // Shapes with no device id have no project object, so nothing is added to the project
            // for them.
            if (string.IsNullOrEmpty(e.Device.DeviceId))
            {
                SetDirty();
                NonCoDeSysDeviceEvents(this, new CommonObjectEventArgs(CommonEventType.Added, _projectHandle, e.Device));
                return;
            }
            else
            {
                _isUpdatingGUI = true;
                var engineExperience = SystemInstances.Engine as IEngine5;
                try
                {
                    // Suppression is ended in the finally block, so it is balanced even when an
                    // exception is thrown.
                    engineExperience?.BeginSuppressUpdateLanguageModel();
                    // A paste made by the user, not an undo, either reuses a saved project copy or
                    // clones the original object. Undo and plain inserts take the else branch.
                    if (e.IsDeviceFromPaste && !e.IsDeviceFromUndo)
                    {
                        Guid originalGuid = e.OriginalUniqueId;

                        // Clones the original node only if it still exists. Otherwise the object
                        // is rebuilt from a saved copy or created fresh.
                        if (originalGuid.Equals(Guid.Empty) || !SystemInstances.ObjectMgr.ExistsObject(ProjectHandle, e.OriginalUniqueId))
                        {
                            // When this data has no saved copy, one is taken from another
                            // configuration that holds the same device and removed there, so it is
                            // used only once.
                            if (e.Device.Data.SavedMetaObjectCopy == null)
                            {
                                foreach (var source in Evsatro.Devices.DeviceData.Configuration.FindConfigurationsForDevice(e.Device.Data, false))
                                {
                                    var deviceData = source.GetDevice(e.Device.Data.UniqueId, false);
                                    if (deviceData.SavedMetaObjectCopy != null)
                                    {
                                        e.Device.Data.SavedMetaObjectCopy = deviceData.SavedMetaObjectCopy;
                                        deviceData.SavedMetaObjectCopy = null;
                                        break;
                                    }
                                }
                            }

                            // The saved copy is cleared as soon as it is used, so it is not added
                            // twice.
                            if (e.Device.Data.SavedMetaObjectCopy != null)
                            {
                                IDeviceObject deviceObject = (e.Device.Data.SavedMetaObjectCopy.Object as IDeviceObject);
                                e.Device.Data.SavedMetaObjectCopy = null;
                                AddDeviceToProject(deviceObject, e.Device.Data);
                            }
                            else
                            {
                                IDeviceObject deviceObject = CoDeSysDeviceHelper.CreateDevice(e.Device.DeviceType.ToString(CultureInfo.InvariantCulture), e.Device.DeviceId, e.Device.DeviceVersion);
                                AddDeviceToProject(deviceObject, e.Device.Data);
                            }
                        }
                        else
                        {
                            using (var memoryStream = new MemoryStream())
                            {
                                // Copies the original node into a stream and pastes it under
                                // ParentDeviceId, which lets the object manager assign the new id.
                                var sourceView = SystemInstances.ObjectMgr.GetStructuredView(ProjectHandle, e.OriginalUniqueId);
                                sourceView.CopyToStream(new[] { sourceView.GetNode(e.OriginalUniqueId) }, memoryStream, false);

                                // Both ids start empty so stale values cannot be taken for this
                                // paste's result.
                                _addedObjectId = originalGuid = Guid.Empty;
                                Guid newDeviceId = originalGuid;
                                // Set before PasteFromStream so the compound undo action that the
                                // paste produces is popped by UndoManager_AfterEndCompoundAction
                                // instead of being left on the undo stack; it is cleared when
                                // the paste returns or throws.
                                _ignorePasteFromStreamAction = true;
                                try
                                {
                                memoryStream.Seek(0, SeekOrigin.Begin);

                                sourceView.PasteFromStream(
                                    sourceView.GetNode(ParentDeviceId),
                                    memoryStream,
                                    null,
                                    new StructuredViewPasteConflictEventHandler(delegate (object s, StructuredViewPasteConflictEventArgs args) { newDeviceId = args.Conflicts[0].NewObjectGuid; })
                                );
                                }
                                finally
                                {
                                    _ignorePasteFromStreamAction = false;
                                }

                                // Falls back to the id ObjectAddedHandler recorded during the
                                // paste. If neither was set, the paste counts as failed, and that
                                // failure leads to a rollback.
                                if (newDeviceId.Equals(Guid.Empty))
                                {
                                    if (_addedObjectId.Equals(Guid.Empty))
                                    {
                                        throw new UnableToPasteObjectException();
                                    }

                                    newDeviceId = _addedObjectId;
                                }

                                // Rebinds the shape to the new project object, takes the project's
                                // name, and disables the object.
                                UpdateElementId(e.Device, newDeviceId);

                                RenameDevice(e.Device.Data.UniqueId, null);
                                SetDisabledDevice(ProjectHandle, newDeviceId, true);
                            }
                        }
                    }
                    else
                    {
                        IDeviceObject deviceObject;
                        // An insert caused by undo must restore the object saved when the shape
                        // was removed. Without a saved copy the insert fails with an inner
                        // InvalidOperationException.
                        if (e.IsDeviceFromUndo)
                        {
                            if (e.Device.Data.SavedMetaObjectCopy != null)
                            {
                                deviceObject = (e.Device.Data.SavedMetaObjectCopy.Object as IDeviceObject);
                                e.Device.Data.SavedMetaObjectCopy = null;
                            }
                            else
                            {
                                throw new UnableToInsertOrRemoveDeviceException(new InvalidOperationException("No Saved copy for device: " + e.Device.Data.ToString()), e.Device.Data.UniqueId);
                            }
                        }
                        else
                        {
                            deviceObject = CoDeSysDeviceHelper.CreateDevice(e.Device.DeviceType.ToString(CultureInfo.InvariantCulture), e.Device.DeviceId, e.Device.DeviceVersion);
                        }
                        AddDeviceToProject(deviceObject, e.Device.Data);
                    }
                }
                catch (ObjectNameNotUniqueException)
                {
                }
                catch (UnableToPasteObjectException)
                {
                    // A failed paste is always rolled back as a paste.
                    RollBackInsertAction(true);
                }
                catch (UnableToInsertOrRemoveDeviceException ex)
                {
                    // Rolled back as a paste only for paste failures whose inner cause is not an
                    // InvalidOperationException. Example: an undo without a saved copy passes
                    // false.
                    RollBackInsertAction(e.IsDeviceFromPaste && !(ex.InnerException is InvalidOperationException));
                    Message.ShowError(ex.InnerException.Message);
                }
                catch (Exception exception)
                {
                    // Any other failure is rolled back, with the paste mode taken from the event,
                    // and its message is shown.
                    RollBackInsertAction(e.IsDeviceFromPaste);
                    Message.ShowError(exception.Message);
                }
                finally
                {
                    // The guard is always reopened here, whichever path was taken.
                    engineExperience?.EndSuppressUpdateLanguageModel();
                    _isUpdatingGUI = false;
                }
            }

            // After an insert, if the count has reached the I/O module limit and the device's
            // category ancestry includes 41000, the user is told and library bands 41200 and 41100
            // are blocked.
            int[] categories = DeviceCategories.GetCategoryAncestors(e.Device.Categories[0]);
            if (TotalOfIOModules() >= CoDeSysDeviceHelper.NumberLimitOfIOModules()
                && DeviceCategories.HasCategory(categories, 41000))
            {
                Message.ShowMessage(string.Format(CultureInfo.InvariantCulture, Resources.DiagramEditorWrapper_NumMaximoIOModules, MasterToolOEMCustomization.Options.ProductName));
                LibraryBrowserWrapper.InstanciaLib?.BlockLibraryBands(new int[] { 41200, 41100 }, true);
            }
        }

        /// <summary>
        /// Removes the project object behind a removed shape, keeping a copy for undo, and unblocks
        /// the I/O bands once the count drops below the limit. Shapes without a device id only mark
        /// the project dirty and raise the static Removed event.
        /// </summary>
        private void DiagramEditorWrapper_DeviceRemoved(object sender, DeviceEventArgs e)
        {
            if (_isUpdatingGUI)
            {
                return;
            }

            // Runs before the guard is checked for shapes, so the bands are unblocked whichever
            // kind of shape was removed.
            if (TotalOfIOModules() < CoDeSysDeviceHelper.NumberLimitOfIOModules() && LibraryBrowserWrapper.InstanciaLib != null)
            {
                LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(new int[] { 41200, 41100 }, false);
            }

            if (string.IsNullOrEmpty(e.Device.DeviceId))
            {
                SetDirty();
                NonCoDeSysDeviceEvents(this, new CommonObjectEventArgs(CommonEventType.Removed, _projectHandle, e.Device));
            }
            else
            {
                // hold decides whether the finally block reopens the guard. A rethrown removal
                // failure leaves _isUpdatingGUI set.
                _isUpdatingGUI = true;
                bool hold = true;
                var stub = SystemInstances.Engine as IEngine5;
                try
                {
                    stub?.BeginSuppressUpdateLanguageModel();
                    if (e.Device.Data.MetaObject != null)
                    {
                        // Keeps the data's live object as its saved copy, which an undo insert
                        // later reads back in DeviceInserted.
                        SaveCopyOfMetaObject(e.Device.Data.UniqueId, null);
                        try
                        {
                            // During a project update, or when the object is already gone, only
                            // the copy is kept and nothing is removed from the project.
                            if (SystemInstances.ObjectMgr.ExistsObject(ProjectHandle, e.Device.Data.UniqueId) && !ProjectUpdate.IsUpdating)
                            {
                                SystemInstances.ObjectMgr.RemoveObject(ProjectHandle, e.Device.Data.UniqueId);
                            }
                        }
                        catch (Exception exception)
                        {
                            throw new UnableToInsertOrRemoveDeviceException(exception, Guid.Empty);
                        }
                    }
                }
                catch (UnableToInsertOrRemoveDeviceException ex)
                {
                    // Shows the inner failure, then rethrows it to the caller.
                    Message.ShowError(ex.InnerException.Message);
                    hold = false;
                    throw;
                }
                catch
                {
                    // Any other failure ends the handler silently. The finally block still runs.
                    return;
                }
                finally
                {
                    stub?.EndSuppressUpdateLanguageModel();
                    if (hold)
                    {
                        _isUpdatingGUI = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moving a shape changes only the stored layout, so it just marks the project dirty.
        /// </summary>
        private void DiagramEditorWrapper_DeviceShapeMoved(object sender, DeviceEventArgs e)
        {
            SetDirty();
        }

        /// <summary>
        /// Opens the default project editor for the device behind the shape. Shapes without a
        /// device id are ignored.
        /// </summary>
        private void DiagramEditorWrapper_DeviceEdit(object sender, DeviceEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Device.DeviceId))
            {
                return;
            }

            IMetaObjectStub projectMetaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(ProjectHandle, e.Device.Data.UniqueId);
            if (projectMetaObjectStub != null)
            {
                var deviceObject = CoDeSysDeviceHelper.GetDevice(projectMetaObjectStub.ProjectHandle, projectMetaObjectStub.ObjectGuid);

                // Checks whether the project's CPU carries the redundancy parameter, which is used
                // for the redirect below.
                var isRedundancyPSposition = RedundancyHelper.HasCpuRedundancyParameter(CoDeSysDeviceHelper.GetCpuDevice(projectMetaObjectStub.ProjectHandle).MetaObject);

                // A category-43000 device on a redundant CPU whose redundancy info is PS_Secondary
                // opens the primary CPU's object instead.
                if (deviceObject != null && DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43000) && isRedundancyPSposition && RedundancyHelper.GetRedundancyInfo(projectMetaObjectStub.ProjectHandle) == CodeBase.Enuns.RedundancyInfoEnum.PS_Secondary)
                {
                    projectMetaObjectStub = RedundancyHelper.GetPrimaryCpu(projectMetaObjectStub.ProjectHandle);
                }
                // The editor factory is chosen from the object type and its embedded types.
                var defaultEditorViewFactory = SystemInstances.Engine.Frame.ViewFactoryManager.GetDefaultEditorViewFactory(projectMetaObjectStub.ObjectType, projectMetaObjectStub.EmbeddedObjectTypes);
                SystemInstances.Engine.Frame.OpenEditorView(projectMetaObjectStub, defaultEditorViewFactory);
            }
        }

        /// <summary>
        /// Runs the reset-to-defaults command on the device's project object. Shapes without a
        /// device id are ignored.
        /// </summary>
        private void DiagramEditorWrapper_DeviceReset(object sender, DeviceEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Device.DeviceId))
            {
                return;
            }

            SystemInstances.Engine.CommandManager.GetCommand(ResetToDefaultsCommandGuid).ExecuteBatch(ProjectHandle.ToString(CultureInfo.InvariantCulture), e.Device.Data.UniqueId.ToString());
        }

        /// <summary>
        /// Selecting an item in the above case will display the
        /// device's current configurations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The selected object.</param>
        private void DiagramEditorWrapper_DeviceSelection(object sender, DeviceEventArgs e)
        {
            // When the project is still open and the shape is being selected, the matching node is
            // selected in the project tree. Deselection does nothing.
            if (SystemInstances.Engine.Projects.GetProjectByHandle(ProjectHandle) != null)
            {
                var node = SystemInstances.ObjectMgr.GetStructuredView(ProjectHandle, Configuration.TargetId).GetNode(e.Device.Data.UniqueId);

                if (node != null && e.Selected)
                {
                    SystemInstances.Engine.Projects.PrimaryProject.SelectSVNode(node, false);
                }
            }
        }

        /// <summary>
        /// Object added handler.
        /// </summary>
        /// <param name="objectId">Identifier for the object.</param>
        private void ObjectAddedHandler(Guid objectId)
        {
            // Objects added during the wrapper's own GUI update are only recorded, so
            // DeviceInserted can pick up the new id after a paste.
            if (_isUpdatingGUI)
            {
                _addedObjectId = objectId;
                return;
            }

            // Raises the guard so the shape created below does not start DeviceInserted's
            // project-side work.
            _isUpdatingGUI = true;

            var deviceObject = SystemInstances.ObjectMgr.GetObjectToRead(ProjectHandle, objectId).Object as IDeviceObject;

            if (deviceObject != null)
            {
                // Only device types 40065 and 32 from vendors in DeviceHelper.Vendors get a shape,
                // and their project objects are then disabled.
                if (deviceObject.DeviceIdentification.Type == 40065 ||
                    deviceObject.DeviceIdentification.Type == 32)
                {
                    if (Array.IndexOf(DeviceHelper.Vendors, deviceObject.DeviceInfo.Vendor) >= 0)
                    {
                        CreateNewDevice(deviceObject.DeviceInfo.Name, objectId);
                        SetDisabledDevice(deviceObject.MetaObject.ProjectHandle, deviceObject.MetaObject.ObjectGuid, true);
                    }
                }
            }

            _isUpdatingGUI = false;
        }

        /// <summary>
        /// Notification of meta object.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        private void ObjectRemovedHandler(IMetaObject metaObject)
        {
            // Stores the removed object as the data's saved copy, then removes the shape. The
            // guard keeps the shape removal from trying to delete the project object again.
            if (!_isUpdatingGUI)
            {
                _isUpdatingGUI = true;
                SaveCopyOfMetaObject(metaObject.ObjectGuid, metaObject);
                RemoveDevice(metaObject.ObjectGuid);
                _isUpdatingGUI = false;
            }
        }
        /// <summary>
        /// Applies a project rename to the shape, then reloads the CPU bus-event page if it exists
        /// and can take focus.
        /// </summary>
        private void ObjectRenamedHandler(Guid objectId, string newName)
        {
            RenameDevice(objectId, newName);

            // Check for the CPU configuration page event bus configuration
            if (!CpuBusEventConfigurationControl.IsInstantiated())
            {
                return;
            }
            CpuBusEventConfigurationControl pageGeneral = CpuBusEventConfigurationControl.GetInstance;

            if (pageGeneral.CanFocus)
            {
                pageGeneral.Reload();
            }
        }

        /// <summary>
        /// Set the dirty flag if necessary.
        /// </summary>
        private void SetDirty()
        {
            // Marks the project dirty only when this wrapper belongs to the primary project.
            if (SystemInstances.Engine.Projects.PrimaryProject != null
                && SystemInstances.Engine.Projects.PrimaryProject.Handle == ProjectHandle)
            {
                SystemInstances.Engine.Projects.GetProjectByHandle(ProjectHandle).SetDirty();
            }
        }

        /// <summary>
        /// Save the copy of meta object.
        /// </summary>
        /// <param name="objectId">Meta object identifier.</param>
        /// <param name="metaObject">The meta object.</param>
        private void SaveCopyOfMetaObject(Guid objectId, IMetaObject metaObject)
        {
            // The device is looked up with false as the second argument, and unknown ids are
            // ignored.
            var item = Configuration.GetDevice(objectId, false);

            if (item != null)
            {
                // A null meta object stores the data's current live object as the copy.
                item.SavedMetaObjectCopy = metaObject != null ? metaObject : item.MetaObject;
            }
        }

        /// <summary>
        /// Add the device.
        /// </summary>
        /// <param name="deviceObject">Device object to work.</param>
        /// <param name="deviceData">Information describing the device.</param>
        private void AddDeviceToProject(IDeviceObject deviceObject, DeviceDataBase deviceData)
        {
            // Adds the device object to the project under the correct parent and renames the shape
            // to the name the project assigned. Any failure is rethrown as
            // UnableToInsertOrRemoveDeviceException with the data's unique id.
            try
            {
                // Generic data records the identification id of the object it represents.
                GenericDeviceData deviceDataCasted = deviceData as GenericDeviceData;

                if (deviceDataCasted != null)
                {
                    deviceDataCasted.TypeId = deviceObject.DeviceIdentification.Id;
                }

                // Every device is added to the project disabled.
                deviceObject.Disable = true;
                string deviceName;
                // During a project update, the device goes under ProjectUpdate.ConfigGuid with its
                // device-info name. Otherwise it goes under ParentDeviceId with the shape's name.
                if (ProjectUpdate.IsUpdating)
                {
                    deviceName = CoDeSysDeviceHelper.AddDeviceToProject(ProjectHandle, ProjectUpdate.ConfigGuid, deviceData.UniqueId, deviceObject.DeviceInfo.Name, deviceObject);
                }
                else
                {
                    deviceName = CoDeSysDeviceHelper.AddDeviceToProject(ProjectHandle, ParentDeviceId, deviceData.UniqueId, deviceData.DeviceName, deviceObject);
                }

                // The project may return a different name than the one requested, so the shape
                // takes the returned name.
                RenameDevice(deviceData.UniqueId, deviceName);
            }
            catch (Exception exception)
            {
                throw new UnableToInsertOrRemoveDeviceException(exception, deviceData.UniqueId);
            }
        }

        /// <summary>
        /// Applies the stored editor options when this view is opened.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewOpenedHandler(object sender, ViewCancelEventArgs e)
        {
            // Opening a diff view disables this diagram, which ViewClosedHandler reverses. For
            // this view's own opening, the stored display options and zoom are applied.
            if (e.View.Control.Name.Equals("DiffView"))
            {
                View.Enabled = false;
            }

            // Every other view's opening ends here.
            if (e.View != this)
            {
                return;
            }

            CompareDiffHelper.LookingForCompareDiffView();

            // A context-menu command is executed only when the stored option is off, so each
            // command acts as a toggle away from the view's starting state.
            if (!DiagramEditorOptionsStorageHelper.ShowGrid)
            {
                ExecuteContextMenuCommand(ContextMenuCommand.ShowGrid, null);
            }

            if (!DiagramEditorOptionsStorageHelper.ShowPorts)
            {
                ExecuteContextMenuCommand(ContextMenuCommand.ShowPorts, null);
            }

            if (!DiagramEditorOptionsStorageHelper.ShowArrowheads)
            {
                ExecuteContextMenuCommand(ContextMenuCommand.ShowCableArrowheads, null);
            }

            if (!DiagramEditorOptionsStorageHelper.ShowRulers)
            {
                ExecuteContextMenuCommand(ContextMenuCommand.ShowRulers, null);
            }

            if (!DiagramEditorOptionsStorageHelper.ShowShadows)
            {
                ExecuteContextMenuCommand(ContextMenuCommand.ShowShadows, null);
            }

            if (!DiagramEditorOptionsStorageHelper.SnapToGrid)
            {
                ExecuteContextMenuCommand(ContextMenuCommand.SnapToGrid, null);
            }

            // SetZoomLevel with null reads the current zoom, and the stored zoom is applied only
            // when it differs.
            if (!SetZoomLevel(null).Equals(DiagramEditorOptionsStorageHelper.ZoomLevel))
            {
                SetZoomLevel(DiagramEditorOptionsStorageHelper.ZoomLevel);
            }
        }

        /// <summary>
        /// Stores the editor options when this view is closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The closed view.</param>
        private void ViewClosedHandler(object sender, ViewEventArgs e)
        {
            // Closing a diff view re-enables this diagram. When this view closes, its display
            // options and zoom are stored and its undo history is purged.
            if (e.View.Control.Name.Equals("DiffView"))
            {
                View.Enabled = true;
            }

            if (e.View != this)
            {
                return;
            }

            // These stored values are what ViewOpenedHandler applies the next time the view opens.
            DiagramEditorOptionsStorageHelper.ShowGrid = GetContextMenuCommandState(ContextMenuCommand.ShowGrid);
            DiagramEditorOptionsStorageHelper.ShowPorts = GetContextMenuCommandState(ContextMenuCommand.ShowPorts);
            DiagramEditorOptionsStorageHelper.ShowArrowheads = GetContextMenuCommandState(ContextMenuCommand.ShowCableArrowheads);
            DiagramEditorOptionsStorageHelper.ShowRulers = GetContextMenuCommandState(ContextMenuCommand.ShowRulers);
            DiagramEditorOptionsStorageHelper.ShowShadows = GetContextMenuCommandState(ContextMenuCommand.ShowShadows);
            DiagramEditorOptionsStorageHelper.SnapToGrid = GetContextMenuCommandState(ContextMenuCommand.SnapToGrid);
            DiagramEditorOptionsStorageHelper.ZoomLevel = SetZoomLevel(null);

            // While the project is open, this document's diagram actions are first removed from
            // both stacks, and then the primary project's undo manager is cleared entirely.
            if (SystemInstances.Engine.Projects.GetProjectByHandle(_projectHandle) != null)
            {
                new UndoManagerHelper(this).CleanUndoRedo(Configuration.TargetId, Document);
                SystemInstances.ObjectMgr.GetUndoManager(SystemInstances.Engine.Projects.PrimaryProject.Handle).Clear();
            }
        }

        /// <summary>
        /// Undo manager helper.
        /// </summary>
        internal class UndoManagerHelper
        {
            /// <summary>
            /// The manager and its handle are static, so every helper and every wrapper share one
            /// undo manager, switched only when a different handle is requested.
            /// </summary>
            private static IUndoManager2 _mgr;

            /// <summary>
            /// Gets a value indicating whether this object is undoing or redoing.
            /// </summary>
            /// <value>
            /// true when this object is undoing or redoing, false when not.
            /// </value>
            public bool IsUndoingOrRedoing => _mgr.InUndo || _mgr.InRedo;

            /// <summary>
            /// Handle of the manager held in _mgr. -1 forces the first lookup.
            /// </summary>
            private static int _projectHandle = -1;

            /// <summary>
            /// Initializes a new instance of the UndoManagerHelper class.
            /// </summary>
            /// <param name="wrapper">The wrapper.</param>
            public UndoManagerHelper(DiagramEditorWrapper wrapper) : this(wrapper, wrapper._projectHandle) { }

            /// <summary>
            /// Initializes a new instance of the UndoManagerHelper class.
            /// </summary>
            /// <param name="projectHandle">Handle for the project.</param>
            public UndoManagerHelper(int projectHandle) => SetUndoManager(projectHandle);

            /// <summary>
            /// Initializes a new instance of the UndoManagerHelper class.
            /// </summary>
            /// <param name="wrapper">The wrapper.</param>
            /// <param name="projectHandle">Handle for the project.</param>
            public UndoManagerHelper(DiagramEditorWrapper wrapper, int projectHandle)
            {
                // Switches the shared manager to this handle if needed.
                SetUndoManager(projectHandle);

                // Only a wrapper that is still unbound gets the compound-action handler and the
                // handle, so the handler is attached at most once per wrapper.
                if (wrapper._projectHandle == -1)
                {
                    UndoManager.AfterEndCompoundAction += wrapper.UndoManager_AfterEndCompoundAction;
                    wrapper._projectHandle = projectHandle;
                }
            }

            /// <summary>
            /// Gets or sets the undo stack.
            /// </summary>
            /// <value>
            /// The undo stack.
            /// </value>
            public LStack<IUndoableAction> UndoStack
            {
                // Reads and replaces the manager's private stack fields through reflection.
                get => UndoActionStack.GetValue(UndoManager) as LStack<IUndoableAction>;
                set => UndoActionStack.SetValue(UndoManager, value);
            }

            /// <summary>
            /// Gets or sets the redo stack.
            /// </summary>
            /// <value>
            /// The redo stack.
            /// </value>
            public LStack<IUndoableAction> RedoStack
            {
                get => RedoActionStack.GetValue(UndoManager) as LStack<IUndoableAction>;
                set => RedoActionStack.SetValue(UndoManager, value);
            }

            /// <summary>
            /// Gets or sets the undo manager.
            /// </summary>
            /// <value>
            /// The undo manager.
            /// </value>
            private IUndoManager2 UndoManager
            {
                get => _mgr;
                set => _mgr = value;
            }

            /// <summary>
            /// Gets the undo action stack field.
            /// </summary>
            /// <value>
            /// The undo action.
            /// </value>
            private FieldInfo UndoActionStack => UndoManager.GetType().GetField("_undoActionStack", BindingFlags.NonPublic | BindingFlags.Instance);

            /// <summary>
            /// Gets the redo action.
            /// </summary>
            /// <value>
            /// The redo action.
            /// </value>
            private FieldInfo RedoActionStack => UndoManager.GetType().GetField("_redoActionStack", BindingFlags.NonPublic | BindingFlags.Instance);

            /// <summary>
            /// Remove the event handler described by handler.
            /// </summary>
            /// <param name="handler">The.</param>
            public static void RemoveEventHandler(EventHandler handler)
            {
                if (_mgr != null)
                {
                    _mgr.AfterEndCompoundAction -= handler;
                }
            }

            /// <summary>
            /// Undo changes 
            /// </summary>
            public void Undo()
            {
                Undo(false);
            }

            /// <summary>
            /// Undo some changes on wrapper.
            /// </summary>
            /// <param name="noRedo">true to nó redo, false to make all changes to wrapper.</param>
            public void Undo(bool noRedo)
            {
                // Undoes one action, optionally drops the action it pushed onto the redo stack,
                // and then clears the whole undo stack. Nothing happens when no undo is possible.
                if (UndoManager.CanUndo)
                {
                    UndoManager.Undo();

                    if (noRedo)
                    {
                        RedoStack.Pop();
                    }

                    if (UndoStack.Count > 0)
                    {
                        UndoStack.Clear();
                    }
                }
            }

            /// <summary>
            /// Redo alraedy done changes
            /// </summary>
            public void Redo()
            {
                Redo(false);
            }

            /// <summary>
            /// Redoes some changes on wrapper.
            /// </summary>
            /// <param name="noUndo">true to nó undo, false to undo.</param>
            public void Redo(bool noUndo)
            {
                // Redoes when possible. noUndo pops the undo stack even when nothing was redone,
                // and the redo stack is cleared either way.
                if (UndoManager.CanRedo)
                {
                    UndoManager.Redo();
                }

                if (noUndo)
                {
                    UndoStack.Pop();
                }

                if (RedoStack.Count > 0)
                {
                    RedoStack.Clear();
                }
            }

            /// <summary>
            /// Add a nevron action.
            /// </summary>
            /// <param name="action">The action.</param>
            public void AddNevronAction(NevronActionWrapper action)
            {
                // Pushes the wrapper straight onto the manager's undo history.
                UndoManager.AddAction(action);
            }

            /// <summary>
            /// Removes the actions that belong to the given document from the undo and redo stacks.
            /// </summary>
            /// <param name="targetId">Identifier for the target.</param>
            /// <param name="document">The document.</param>
            public void CleanUndoRedo(Guid targetId, NDrawingDocument document)
            {
                // Rebuilds both stacks without the diagram-operation wrappers that belong to the
                // given document. All other actions are kept.
                List<IUndoableAction> actions = new List<IUndoableAction>();

                foreach (IUndoableAction action in UndoStack)
                {
                    actions.Add(action);
                }

                actions.RemoveAll(delegate (IUndoableAction action)
                {
                    NevronActionWrapper object_ = action as NevronActionWrapper;

                    if (object_ != null && object_.BelongsToDocument(document))
                    {
                        return true;
                    }

                    return false;
                });

                // The filtered list is reversed before the new stack is built from it.
                actions.Reverse();
                UndoStack = new LStack<IUndoableAction>(actions);

                actions = new List<IUndoableAction>();

                foreach (IUndoableAction action in RedoStack)
                {
                    actions.Add(action);
                }

                actions.RemoveAll(delegate (IUndoableAction action)
                {
                    NevronActionWrapper object_ = action as NevronActionWrapper;

                    if (object_ != null && object_.BelongsToDocument(document))
                    {
                        return true;
                    }

                    return false;
                });

                actions.Reverse();

                RedoStack = new LStack<IUndoableAction>(actions);
            }

            /// <summary>
            /// Empties both stacks of the shared manager.
            /// </summary>
            public void CleanUndoRedo()
            {
                UndoStack.Clear();
                RedoStack.Clear();
            }

            /// <summary>
            /// Moves the last action from the redo stack to the undo stack.
            /// </summary>
            public void MoveLastActionFromRedoToUndo()
            {
                // Throws if the redo stack is empty, because Pop is called on it unchecked.
                UndoStack.Push(RedoStack.Pop());
            }

            /// <summary>
            /// Sets an undo manager.
            /// </summary>
            /// <param name="projectHandle">Handle for the project.</param>
            /// <returns>
            /// true if it succeeds, false if it fails.
            /// </returns>
            private bool SetUndoManager(int projectHandle)
            {
                // Fetches a manager only when the handle changes, and returns whether it switched.
                // Example: the first call with handle 3 fetches and returns true, and a second
                // call with 3 returns false.
                if (_projectHandle != projectHandle)
                {
                    UndoManager = SystemInstances.ObjectMgr.GetUndoManager(projectHandle) as IUndoManager2;
                    _projectHandle = projectHandle;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Pairs the enablement test of one standard command with its action. Both receive the
        /// wrapper the command runs on.
        /// </summary>
        private class CommandAction
        {
            public CommandAction(Func<DiagramEditorWrapper, bool> canExecute, Action<DiagramEditorWrapper> execute)
            {
                CanExecute = canExecute;
                Execute = execute;
            }

            public Func<DiagramEditorWrapper, bool> CanExecute { get; private set; }

            public Action<DiagramEditorWrapper> Execute { get; private set; }
        }
    }
}
