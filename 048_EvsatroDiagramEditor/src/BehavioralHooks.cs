/*
 * Hooks the diagram editor plugin into the host's object manager, engine, online manager,
 * breakpoint manager and device repository. Each set of handlers is attached either at
 * construction or when the matching system instance is created later. The handlers validate and
 * default new or modified objects, guard saves, renames, breakpoints and view openings, and hide
 * some device editor pages. Before compilation, VerifyBeforeCompile builds diagnostic and tag XML
 * documents and an encrypted configuration into a binary file list, then writes the list's size
 * and tag into CPU device parameters. Static handlers reach shared state through the last
 * constructed instance. Per-device snapshots are taken when a modification is requested and
 * compared once it is done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CodeObject;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Guids;
using CodeBase.Messages;
using License.OccurrenceRegistry;
using Protocols.PreventModification;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Configurations.Helpers;
using CdsObjectsHelper.Devices.Values;
using CdsObjectsHelper.Editors;
using OEMCustomizations;
using Evsatro.DiagramEditor.Commands;
using Evsatro.DiagramEditor.Communication;
using Evsatro.DiagramEditor.DiagnosticsExplorer;
using Evsatro.DiagramEditor.Specials.Redundancy;
using Evsatro.DiagramEditor.Specials.SpecialVariables;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.BillMaterials;
using Evsatro.DiagramEditor.ConfigAndConsumption;
using Evsatro.DiagramEditor.Wizard;
using Evsatro.Resources;
using Evsatro.Utilities;
using _3S.ElreVia.Breakpoints;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.ApplicationObject;
using Strings = Evsatro.Resources.Strings;
using IDeviceRepository = _3S.ElreVia.Core.Device.IDeviceRepository;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// The constructor stores each new instance in a static field that static handlers and the
    /// Singleton property read, so the most recently constructed instance is the one they use.
    /// </summary>
    [TypeGuid("{2CCE1EAA-77AC-4c84-8911-955DB7A276E5}")]
    [SystemInterface("Evsatro.DiagramEditor.IBehavioralHooks")]
    public class BehavioralHooks : IBehavioralHooks, ISystemInstanceRequiresInitialization
    {
        #region Events

        /// <summary>
        /// Raised by SendProjectUpdated with this instance as sender and the stub passed in;
        /// nothing is raised when no handler is attached.
        /// </summary>
        public event EventHandler<IMetaObjectStub> ProjectUpdated;

        /// <summary>
        /// Raised from HandleDeviceEditorSelection with a null sender whenever a device editor view
        /// is about to open. A handler that sets Cancel makes the device's parent open instead,
        /// with the editor factory the handler puts in the arguments.
        /// </summary>
        public static event EventHandler<DeviceEditorSelectionEventArgs> DeviceEditorSelection;

        /// <summary>
        /// Raised inside ObjectMgr_ObjectAdded after the diagram editor, Modbus, Profibus and
        /// global diagnostics handlers, but before task defaults, Profibus identification and bus
        /// rack numbering.
        /// </summary>
        public static event EventHandler<ObjectEventArgs> LowPriorityObjectAdded;

        #endregion

        /// <summary>
        /// OnBreakpointSet allows at most this many breakpoints in the active application and
        /// removes the one that would go past it.
        /// </summary>
        public const int MaximumBreakpoints = 30;

        /// <summary>
        /// Root element name of the diagnostics document built in UpdateProjectObjects; the tags
        /// document uses TagsRootNodeName, which holds the same text.
        /// </summary>
        private const string DiagRootNodeName = "nexto";
        private const string TagsRootNodeName = "nexto";
        /// <summary>
        /// Only additional-file keys of a device that start with this text, compared ordinally and
        /// case-sensitively, are read as diagnostic XML in UpdateDiagnosticStrings.
        /// </summary>
        private const string DiagnosticsKeyName = "DSS";
        /// <summary>
        /// Names under which the diagnostics, tags and configuration data are appended to the
        /// binary file list in UpdateProjectObjects.
        /// </summary>
        private const string DiagnosticsXmlName = "/codesys/NextoOEM/DSS.xml";
        private const string TagsXmlName = "/codesys/NextoOEM/DTD.xml";
        private const string TagsMcfName = "/codesys/NextoApp/Nexto.mcf";
        /// <summary>
        /// Connector id whose I/O mapping page OnPageAppearance hides for Profibus masters and
        /// special modules.
        /// </summary>
        private const int ProfibusConnectorId = 0x00000002;
        private const int RedundancyConnectorId = 0x00000002;
        /// <summary>
        /// Casting -1 to the flag enum sets every bit, so OR-ing it with NONE leaves both fields
        /// with all channels selected until a setter narrows them.
        /// </summary>
        private static NetChannelEnum _selectedNetToLogOnCheck = NetChannelEnum.NONE | unchecked((NetChannelEnum)(-1));
        private static NetChannelEnum _selectedNetToDiagExplorer = NetChannelEnum.NONE | unchecked((NetChannelEnum)(-1));
        private static bool _cancelProjectLoad;
        private static BehavioralHooks _singleInstance;

        /// <summary>
        /// Both lists are created lazily by their properties; assigning null through a setter makes
        /// the next get return a fresh empty list.
        /// </summary>
        private static List<INonRedundantArea> _requestNonRedundant = null;
        private static List<INonRedundantArea> _modifiedNonRedundant = null;

        /// <summary>
        /// Set in AttachToDeviceRepository once the repository instance exists.
        /// </summary>
        private IDeviceRepository7 _deviceRepository;

        /// <summary>
        /// I/O mapping rows per device name, taken by OnObjectModificationRequested before an edit
        /// and updated row by row in ObjectMgr_ObjectModified; emptied in
        /// OnBeforePrimaryProjectSwitched so entries from the old project are never compared with
        /// the new one.
        /// </summary>
        private Dictionary<string, List<string[]>> _ioMappingList = new Dictionary<string, List<string[]>>();

        /// <summary>
        /// Description per device name, filled, compared and cleared the same way as
        /// _ioMappingList.
        /// </summary>
        private Dictionary<string, string> _deviceDescriptionList = new Dictionary<string, string>();

        /// <summary>
        /// Instanciates the plugin and attaches hooks methods to CoDeSys components.
        /// </summary>
        public BehavioralHooks()
        {
            // Stored before any attach call, because handlers attached below, such as
            // SetDefaultValuesForNewTasks through ObjectAdded, read _singleInstance.
            _singleInstance = this;

            // Aguardando componente ser carregado para recuperar ObjectManager
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IObjectManager).FullName))
            {
                AttachToObjectManager();
            }
            else
            {
                // When the instance does not exist yet, the handler rechecks availability on each
                // creation event and detaches itself before attaching. On either path,
                // AttachToObjectManager runs once per constructed instance, and the blocks below
                // follow the same pattern.
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    OnSystemInstanceCreated_ObjMgr;
            }

            // Aguardando componente ser carregado para recuperar Engine
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IEngine).FullName))
            {
                AttachToEngine();
            }
            else
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    OnSystemInstanceCreated_Engine;
            }

            // Aguardando componente ser carregado para recuperar OnlineManager
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IOnlineManager).FullName))
            {
                AttachToOnlineManager();
            }
            else
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    OnSystemInstanceCreated_OnlineMgr;
            }

            // Aguardando componente ser carregado para recuperar a instancia do OptionStorage
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IOptionStorage).FullName))
            {
                AttachToOptionStorage();
            }
            else
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    OnSystemInstanceCreated_OptionStorage;
            }

            // Aguardando componente ser carregado para recuperar a instancia do Breakpoint
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IBPManager).FullName))
            {
                AttachToBreakpoint();
            }
            else
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    OnSystemInstanceCreated_Breakpoint;
            }

            // Aguardando componente ser carregado para recuperar DeviceRepository
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IDeviceRepository).FullName))
            {
                AttachToDeviceRepository();
            }
            else
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    OnSystemInstanceCreated_DeviceRepository;
            }

            // These two hooks are attached directly in the constructor, without the
            // wait-for-instance pattern used above.
            AP.Deps.OnlineMgr.AfterApplicationLogout += OnAfterApplicationLogout;
            MasterToolOEMCustomization.AllowOptionEditor += OnAllowOptionEditor;
        }

        private delegate IConnector GetConnector(bool isToModify);

        /// <summary>
        /// Indicates if Processer is not to be loaded.
        /// </summary>
        public static bool CancelProjectLoad
        {
            get
            {
                // Read-once flag: a true value is returned a single time and cleared by that read,
                // so any later read returns false until the field is set again.
                if (_cancelProjectLoad)
                {
                    _cancelProjectLoad = false;
                    return true;
                }
                else
                    return false;
            }
        }

        // Singleton instance.
        public static BehavioralHooks Singleton
        {
            get { return _singleInstance; }
        }

        /// <summary>
        /// Shared static list of non-redundant areas; the setter replaces the whole list for every
        /// reader.
        /// </summary>
        public static List<INonRedundantArea> RequestNonRedundant
        {
            get
            {
                if (_requestNonRedundant == null)
                {
                    _requestNonRedundant = new List<INonRedundantArea>();
                }

                return _requestNonRedundant;
            }

            set
            {
                _requestNonRedundant = value;
            }
        }

        public static List<INonRedundantArea> ModifiedNonRedundant
        {
            get
            {
                if (_modifiedNonRedundant == null)
                {
                    _modifiedNonRedundant = new List<INonRedundantArea>();
                }

                return _modifiedNonRedundant;
            }

            set
            {
                _modifiedNonRedundant = value;
            }
        }

        /// <summary>
        /// Static view of the same field that the instance property SelectedNetToLoginCheck reads
        /// and writes.
        /// </summary>
        public static NetChannelEnum SelectedNetLogOnCheck
        {
            get
            {
                return _selectedNetToLogOnCheck;
            }
        }

        public bool IsWizard
        {
            // True while the target wizard monitor has an XML provider;
            // SetDefaultValuesForNewTasks and ObjectMgr_ObjectAdded use it to treat projects being
            // created by the wizard differently.
            get
            { return AP.Deps.TargetWizardMonitor.WizardXmlProvider != null; }
        }

        public bool IsNoUI
        {
            // True when the engine has no main frame; OnCommandExecuting then skips saving
            // editors.
            get 
            { return AP.Deps.Engine.Frame == null; }
        }

        public NetChannelEnum SelectedNetToLoginCheck
        {
            get
            {
                return _selectedNetToLogOnCheck;
            }
            set
            {
                _selectedNetToLogOnCheck = value;
            }
        }

        public NetChannelEnum SelectedNetToDiagnosticsExplorer
        {
            get
            {
                return _selectedNetToDiagExplorer;
            }
            set
            {
                _selectedNetToDiagExplorer = value;
            }
        }

        /// <summary>
        /// Called through ISystemInstanceRequiresInitialization; the login hook is attached here
        /// rather than in the constructor, next to switching version compatibility into update-all
        /// mode.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            UpdateVersionUpdateFlags();
            AP.Deps.OnlineMgr.BeforeApplicationLogin += OnBeforeApplicationLogin;
        }

        /// <summary>
        /// Save all opened and dirty editors (OMDR-9458)
        /// </summary>
        public static void SaveAllOpendedEditors()
        {
                // Saves every editor view of the frame, passing true to each Save, and skips views
                // that are not editor views; Engine.Frame must be non-null here.
                foreach (IView view in AP.Deps.Engine.Frame.GetViews())
                {
                    IEditorView editorView = view as IEditorView;
                    if (editorView != null)
                    {
                        editorView.Editor.Save(true);
                    }
                }
        }

        /// <summary>
        /// Copies the defaults of the first matching task constraint onto task and reports whether
        /// anything changed. It returns false for a null task or when no constraint is found. Each
        /// field is written only when the constraint defines it and the current value differs, so
        /// callers can tell an untouched task apart.
        /// </summary>
        public static bool SetDefaultValuesInTask(ITaskObject task)
        {
            bool valueChanged = false;

            if (task == null)
            {
                return valueChanged;
            }

            // Lookup order: the named task for the task's target profile, then a constraint by
            // name alone, then the general default task.
            string guid = AP.Deps.GetTargetProfileNameFrom.Execute(CodeObject.Stubber.ToStub(task)); 
            BaseTask taskConst = 
                Oem.GetTask(guid, task.Name) 
                ?? Oem.GetTaskConstraint(task.Name) 
                ?? Oem.GetDefaultTask();
            
            if (taskConst == null)
            {
                return valueChanged;
            }

            string priority = string.Empty;
            string interval = string.Empty;
            string unity = string.Empty;

            NumericTaskValue taskInterval = taskConst.GetInterval();
            if (taskInterval.HasValue)
            {
                // The numeric default is split into interval text and unit text, and both are
                // compared as strings. A stored value written with another unit therefore counts
                // as a change even when it means the same time.
                CommonCode.GetIntervalAndUnit(taskInterval.DefaultValue, out interval, out unity);
                

                if (task.Interval != interval || task.IntervalUnit != unity)
                {
                    valueChanged = true;
                    task.Interval = interval;
                    task.IntervalUnit = unity;
                }
            }

            if (taskConst.WatchdogTime.HasValue)
            {
                // The same interval and unit split is reused for the watchdog time.
                CommonCode.GetIntervalAndUnit(taskConst.WatchdogTime.DefaultValue, out interval, out unity);
                

                if (task.Watchdog.Time != interval || task.Watchdog.TimeUnit != unity)
                {
                    valueChanged = true;
                    task.Watchdog.Time = interval;
                    task.Watchdog.TimeUnit = unity;
                }
            }

            if (taskConst.Priority.HasValue)
            {
                // Priority and sensitivity are formatted with the invariant culture and compared
                // as text with the task's current value.
                priority = taskConst.Priority.DefaultValue.ToString(CultureInfo.InvariantCulture);
          

                if (task.Priority != priority)
                {
                    valueChanged = true;
                    task.Priority = priority;
                }
            }

            if (taskConst.WatchdogSensitivity.HasValue)
            {
                // The priority variable is reused here to hold the watchdog sensitivity text.
                priority = taskConst.WatchdogSensitivity.DefaultValue.ToString(CultureInfo.InvariantCulture);                

                if (task.Watchdog.Sensitivity != priority)
                {
                    valueChanged = true;
                    task.Watchdog.Sensitivity = priority;
                }
            }

            // Task type and watchdog enable are compared as values, not text.
            if (taskConst.TaskType.HasValue &&
                task.KindOf != taskConst.TaskType.DefaultValue)
            {
                valueChanged = true;
                task.KindOf = taskConst.TaskType.DefaultValue;
            }

            if (taskConst.WatchdogEnable.HasValue &&
                task.Watchdog.Enabled != taskConst.WatchdogEnable.DefaultValue)
            {
                valueChanged = true;
                task.Watchdog.Enabled = taskConst.WatchdogEnable.DefaultValue;
            }

            return valueChanged;
        }

        /// <summary>
        /// Ordinal, case-sensitive match: the name must be exactly Configuration or start with one
        /// of the two prefixes. A null name passes CompareOrdinal as non-zero and then throws at
        /// StartsWith.
        /// </summary>
        public static bool IsSystemTask(string taskName)
        {
            return string.CompareOrdinal(taskName, "Configuration") == 0
                || taskName.StartsWith("ATModbus", StringComparison.Ordinal)
                || taskName.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
        }

        /// <summary>
        /// Runs the customized close command in batch mode with no arguments, handing it the host
        /// command registered under its OriginalCommandGuid.
        /// </summary>
        public static void ProjectClose()
        {
            CustomizedCloseCommand command = new CustomizedCloseCommand();
            var closeMasterCommand = AP.CommandManager.GetCommand(command.OriginalCommandGuid);
            command.ExecuteBatch(Array.Empty<string>(), closeMasterCommand);
        }

        /// <summary>
        /// Returns a flag that indicates if the passed gvl is a diagnostic gvl. 
        /// </summary>
        /// <param name="mos">
        /// Meta stub to be analyzed, which will determine if it is a diagnostic gvl.
        /// </param>
        /// <returns>
        /// True if it is a diagnostic gvl. False in otherwise.
        /// </returns>
        public static bool IsGvlDiagnosticVariable(IMetaObjectStub mos)
        {
            return AP.Deps.StoreDiagnosticVariable.IsGvlDiagnosticVariable(mos);
        }

        // Tip on how to call this method: If possible always use the value protectionModification.None. 
        // If some object modification is needed at a time when project modification is restricted, then add it to the null project,
        // get the object to modify, change what is necessary and set the modified object to the project, otherwise exception will be thrown.
        /// <summary>
        /// Set the specified protection type to the current project.
        /// </summary>
        [Obsolete("MULTI-TARGET. Don't use. A new method will be needed. (NÃO SERÁ RESOLVIDO AGORA)")]
        public static void SetPreventModifObjectToProject()
        {
            // Clears and reapplies the whole protection set built in
            // RestoreOriginalPreventModificationObject; OnPrimaryProjectSwitched calls this for
            // projects with a PLC device.
            RestoreOriginalPreventModificationObject();

            // NOTE: Useful information: Just one interesting note about the DiagnosticsExplorerObject and GVLObject types:
            //       Preventing modifications in the object itself does not prevent subelements from being modified.
            //  e.g. You cannot modify DiagObject but its subelements may be changed, changing also its parent object.
        }

        /// <summary>
        /// True when 44000 appears anywhere in the category list; OnPageAppearance uses it to hide
        /// a connector's I/O mapping page.
        /// </summary>
        public static bool IsSpecialModule(int[] categories)
        {
            return Array.IndexOf(categories, 44000) != -1;
        }

        /// <summary>
        /// Sends a project updated event
        /// </summary>
        /// <param name="referenceStub">
        /// Meta stub of the reference object (DiagramEditorObjectView).
        /// </param>
        public void SendProjectUpdated(IMetaObjectStub referenceStub)
        {
            if (ProjectUpdated != null)
            {
                ProjectUpdated(this, referenceStub);
            }
        }

        public void SuspendDiagramEditor()
        {
            // Both suspend and resume go to the static wrapper instance, which must already exist.
            DiagramEditorWrapper.DiagramEditorWrapperInstance.SuspendDiagramEditor();
        }

        public void ResumeDiagramEditor()
        {
            DiagramEditorWrapper.DiagramEditorWrapperInstance.ResumeDiagramEditor();
        }

        /// <summary>
        /// Occur when a verification has started.
        /// </summary>
        /// <param name="context">
        /// Contains all necessary objects for the verification.
        /// </param>
        public static void VerifyBeforeCompile(ILegacyVerifyContext context)
        {
            // Order: the embedded project files are rebuilt first, then the rack size parameter.
            // The special variables GVL interval comes last and is updated only when the
            // application has a GVL named Special_Variables.
            UpdateProjectObjects(context);
            UpdateRackSize(context);

            var refStub = context.ApplicationStub;
            if (CodeObject.Finder.ExistsGvlFrom(refStub, "Special_Variables"))
            {
                UpdateSpecialVariablesGvlMainTaskIntervalFrom(refStub);
            }
        }

        private static bool HasActiveApplication(IMetaObjectStub metaObjectStub)
        {
            // An object counts as having an active application when the engine still finds a
            // loaded project for its handle.
            IProject project = AP.Deps.Engine.Projects.GetProjectByHandle(metaObjectStub.ProjectHandle);
            return project != null;
        }

        private static bool IsAuxiliarObject<T>(IMetaObjectStub metaObjectStub, params string[] objectsNames)
        {
            // All three conditions must hold: the object type is T or derives from it, its project
            // is loaded, and its name is one of objectsNames ignoring case. For example, a GVL
            // named ioqualities in a loaded project matches the IOQualities rule.
            return typeof(T).IsAssignableFrom(metaObjectStub.ObjectType)
                && HasActiveApplication(metaObjectStub)
                && objectsNames.Contains(metaObjectStub.Name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// If all the following conditions are met, then default values for some task tool's attributes are set:
        ///     1) the project isn't being created by the configuration wizard;
        ///     2) the new task has been added into a PLC;
        ///     3) the task isn't a system task as "Configuration", "ATModbus..." or "ATPid-_...".
        /// </summary>
        private static void SetDefaultValuesForNewTasks(ObjectEventArgs e)
        {
            // Check if the project is being created by the configuration wizard.
            if (!_singleInstance.IsWizard)
            {
                // Get the new added object MetaObjectStub.
                IMetaObjectStub newObject = AP.ObjectManager.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

                // Is a plc device.
                if (NextoDeviceHelper.HasNextoPlcDevice(newObject) && 
                    typeof(ITaskObject).IsAssignableFrom(newObject.ObjectType) && 
                    !IsSystemTask(newObject.Name))
                {
                    // Change the object.
                    ITaskObject task =
                        (ITaskObject)AP.ObjectManager.GetObjectToModify(e.ProjectHandle, e.ObjectGuid).Object;

                    // Reads _singleInstance for IsWizard, so a constructed instance is required.
                    // The task is opened for modification, filled with defaults and always written
                    // back, with the second argument telling whether any default was applied.
                    bool objectModified = SetDefaultValuesInTask(task);

                    // Set the modified object.
                    AP.ObjectManager.SetObject(task.MetaObject, objectModified, null);
                }
            }
        }

        private static void HandleDeviceEditorSelection(ViewCancelEventArgs e)
        {
            // Stops when no handler is subscribed, when the opening view is not an editor view, or
            // when the edited object is not a device.
            if(DeviceEditorSelection == null)
                return;
            var editorView = e?.View as IEditorView;
            if (editorView == null)
                return;
            var meta = AP.ObjectManager.GetMetaObjectStub(
                editorView.Editor.ProjectHandle,
                editorView.Editor.ObjectGuid);
            if (!typeof(IDeviceObject).IsAssignableFrom(meta.ObjectType))
                return;
            var eventArgs = new DeviceEditorSelectionEventArgs(
                editorView,
                editorView.Editor.GetObjectToRead().Object as IDeviceObject);
            // Handlers run synchronously; afterwards the arguments carry their cancel decision and
            // the editor factory to use.
            DeviceEditorSelection(null, eventArgs);

            if (eventArgs.Cancel)
            {
                e.Cancel = true;
                // The requested view is cancelled, and the parent object of the device is opened
                // instead with the handler's factory.
                AP.Deps.Engine.Frame.OpenEditorView(
                    AP.ObjectManager.GetMetaObjectStub(meta.ProjectHandle, meta.ParentObjectGuid),
                    eventArgs.EditorFactory,
                    null);
            }
        }
                                  
        /// <summary>
        /// Appends a deep copy of the device's module channel node to the tags root. ImportNode
        /// creates the copy inside the tags document, which AppendChild needs for a node owned by
        /// another document.
        /// </summary>
        private static void UpdateTagsStrings(XmlDocument tagsXml, IDeviceObject device)
        {
            ModuleMappingChannels modules = new ModuleMappingChannels(device);

            tagsXml.DocumentElement.AppendChild(tagsXml.ImportNode(modules.GetModuleChannels, true));
        }

        private static void UpdateDiagnosticStrings(XmlDocument diagXml, IDeviceObject device)
        {
            // Each matching file is parsed as XML, and its top-level child nodes are the candidate
            // device entries.
            string[] keys =
                Array.FindAll(device.DeviceInfo.AdditionalFiles.FileRefKeys,
                              s => s.StartsWith(DiagnosticsKeyName, StringComparison.Ordinal));

            foreach (string key in keys)
            {
                try
                {
                    // A failure while reading one file, such as invalid XML or a node without a
                    // version attribute, is swallowed by the outer catch. It skips the rest of
                    // that file only, and the remaining keys are still read.
                    IRepositoryFileReference diagRef = device.DeviceInfo.AdditionalFiles[key];
                    if (diagRef == null)
                        continue;

                    using (Stream s = diagRef.OpenFileStream())
                    {
                        var data = new XmlDocument();
                        data.Load(s);

                        foreach (XmlNode node in data.DocumentElement.ChildNodes)
                        {
                            var xPath = String.Empty;
                            try
                            {
                                // A child without a type attribute throws here, and the empty
                                // catch leaves xPath empty, so only that node is skipped. A node
                                // of type X is looked up with //device[@type='X'] among the
                                // entries collected from earlier devices.
                                xPath = String.Format(CultureInfo.InvariantCulture,
                                                      "//device[@type='{0}']", node.Attributes["type"].Value);
                            }
                            catch { }
                            if (!string.IsNullOrEmpty(xPath))
                            {
                                var oldNode = diagXml.SelectSingleNode(xPath);
                                // A node is added when no entry of that type exists yet, or when
                                // its version differs from the first existing match. The older
                                // entry stays, so two versions of one type can both appear, while
                                // the same type and version from a second module is added once.
                                if (oldNode == null ||
                                    !node.Attributes["version"].Value.Equals(oldNode.Attributes["version"].Value,
                                                              StringComparison.Ordinal))
                                {
                                    var importedNode = diagXml.ImportNode(node, true);
                                    diagXml.DocumentElement.AppendChild(importedNode);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Serializes the document with indentation; a null encoding makes XmlTextWriter write
        /// UTF-8.
        /// </summary>
        private static byte[] GetXmlBytes(XmlDocument xml)
        {
            using (var s = new MemoryStream())
            {
                var writer = new XmlTextWriter(s, null) { Formatting = Formatting.Indented };
                xml.Save(writer);
                return s.ToArray();
            }
        }

        private static void ObjectMgr_ProjectSaving(object sender, ProjectSavingEventArgs e)
        {
            // Unless CanSaveProject allows it or a new project is being created, the save is
            // aborted by throwing. When the OEM customization reports the original login command
            // running, the handler instead returns without throwing and without the steps below.
            if (!CoDeSysDeviceHelper.CanSaveProject
                && !CustomizedNewCommand.CreatingNew)
            {
                if (!Convert.ToBoolean(AP.Deps.Engine.OEMCustomization.GetValue("IsCommandExecuting", "IsLoginOriginalCommandExecuting")))
                    throw new Exception(Strings.BehavioralHooks_NoSaving);
                else
                    return;
            }

            // Without an active application there is no PLC device to record and no login to
            // check, so the handler stops.
            var appId = AP.PrimaryProject.ActiveApplication;
            if (appId == Guid.Empty)
                return;

            RegisterSaveProjectOccurrence(e.ProjectHandle);             

            // While the application is logged in, the PLC device editor is opened when a GVL
            // editor is in front.
            if (AP.Deps.OnlineMgr.GetApplication(appId).IsLoggedIn)
                OpenDeviceEditorIfNeeded();
        }

        private static void RegisterSaveProjectOccurrence(int projectHandle)
        {
            Profile profile;
            string projectProfileName;
            // A save of the project under a different product is recorded as a ConvertToBaseType
            // occurrence. The profile name stored in the project is compared, ignoring case, with
            // the running product's profile. The occurrence names the PLC device by id, version
            // and object guid, and the registry is loaded or created for the project and saved
            // immediately.
            AP.Deps.ObjectMgr.GetProfile(projectHandle, out profile, out projectProfileName);

            bool IsSavingInDifferentProduct() => !projectProfileName.Equals(AP.Deps.ProfileName, StringComparison.OrdinalIgnoreCase);

            if (IsSavingInDifferentProduct())
            {
                IOccurrenceRegistry registry = AP.Deps.OccurrenceRegistryService.LoadOrCreate(projectHandle);

                var deviceStubRef = 
                    CodeObject.Finder.GetPlcDeviceFrom(CodeObject.Finder.GetActiveApplication(projectHandle));
                var identification = CodeObject.Devicer.GetDeviceIdentification(deviceStubRef);

                registry.AddOccurrence(
                    OccurrenceActionEnum.ConvertToBaseType,
                    AP.Deps.ProfileName,
                    identification.Id,
                    identification.Version,
                    deviceStubRef.ObjectGuid);

                AP.Deps.OccurrenceRegistryService.Save(projectHandle, registry);
            }
        }

        private static void OpenDeviceEditorIfNeeded()
        {
            // Acts only when the front editor is one of the GVL editor views; the active
            // application's PLC device editor is then opened with an empty factory guid.
            IEditorView viewInFront = AP.Deps.Engine.Frame.EditorViewInFront;
            if (viewInFront == null)
                return;

            IEnumerable<IView> gvlViews = AP.Deps.Engine.Frame.GetViews(CodesysGuids.GVLEditorFactory);
            if (gvlViews.Any(gvlView => gvlView == viewInFront))
            {
                IMetaObjectStub device =
                    CodeObject.Finder.GetPlcDeviceFrom(CodeObject.Finder.GetActiveApplication());

                if (device != null)
                {
                    AP.Deps.Engine.Frame.OpenEditorView(
                        device, Guid.Empty, null);
                }
            }
        }

        private static IEnumerable<IDeviceObject> GetDevicesSortedByName(IEnumerable<IDeviceObject> devices)
        {
            // Copies and sorts by object name with string.CompareTo, which is culture-sensitive;
            // this order fixes how Modbus entries are appended to the generated XML.
            List<IDeviceObject> deviceObjects = new List<IDeviceObject>(devices);
            deviceObjects.Sort(
                delegate(IDeviceObject x, IDeviceObject y) { return x.MetaObject.Name.CompareTo(y.MetaObject.Name); });
            return deviceObjects;
        }

        private static IEnumerable<ModbusMappingData> GetDevicesSortedByName(IEnumerable<ModbusMappingData> devices)
        {
            // Same name ordering for Modbus mapping entries.
            List<ModbusMappingData> deviceObjects = new List<ModbusMappingData>(devices);
            deviceObjects.Sort(delegate(ModbusMappingData x, ModbusMappingData y)
            { return x.MetaObject.Name.CompareTo(y.MetaObject.Name); });
            return deviceObjects;
        }

        private static void UpdateProjectObjects(ILegacyVerifyContext context)
        {
            Configuration config = Configuration.FindConfigurationForTarget(context.NextoPlcDeviceRef);

            // Without a configuration for the PLC, no files are generated and the embedded-file
            // parameters are left as they are.
            if (config == null)
                return;

            ITargetSettings nextoTargetConfig =
                AP.Deps.TargetSettingsManager.Settings.GetTargetSettingsById(context.NextoPlcIdentification);

            // The byte order of the binary list follows the boolean code generator byte order
            // setting read from this PLC's target settings.
            using (var files = new BinaryFileList(
            AP.TargetSettingsProvider.GetSetting("codegenerator\\Motorola Byte Order").GetBoolValue(nextoTargetConfig)))
            {

                // Both documents start with only a root element; each is appended to the file list
                // later only when at least one child was added.
                var diagDevices = new XmlDocument();
                var tagDevices = new XmlDocument();

                diagDevices.AppendChild(diagDevices.CreateElement(DiagRootNodeName));
                tagDevices.AppendChild(tagDevices.CreateElement(TagsRootNodeName));

                // The CPU's device data decides, through GetDevicesData, which devices contribute
                // entries.
                var cpuData = (ICpuDevice)config.GetDevice(context.NextoCpuDeviceRef.ObjectGuid);

                IEnumerable<DeviceDataBase> GetDevicesData()
                {
                    // A CPU that is not a rack module produces only its own files. Rack CPUs
                    // include every module placed in a rack, or every module in the configuration
                    // when disconnected modules are excluded from verification.
                    if (!(cpuData is ModuleDataBase))
                    {
                        return new[] { (DeviceDataBase)cpuData };
                    }
                    else if (!ConfigurationOptions.NotVerifyDisconnectedModules.Value)
                    {
                        return config.GetRacks().SelectMany(
                            rack => rack.GetModules(),
                            (rack, moduleData) => moduleData);
                    }
                    else
                    {
                        return config.OfType<ModuleDataBase>();
                    }
                };

                foreach (DeviceDataBase deviceData in GetDevicesData())
                {
                    // EtherCAT address and instance id are updated and saved on module data before
                    // that module's entries are generated.
                    var device = deviceData.DeviceObject;

                    (deviceData as ModuleDataBase)?.UpdateEthercatAddressAndSave();
                    (deviceData as ModuleDataBase)?.UpdateInstanceIdAndSave();

                    // Tags and diagnostics are generated per device in the same sequence, so both
                    // documents follow the same device order.
                    GenerateDtd(config, tagDevices, device, deviceData);
                    GenerateDss(config, diagDevices, device, deviceData);
                }

                // Empty documents are not written, so a configuration with no diagnostic or tag
                // entries adds no DSS or DTD file.
                if (diagDevices.DocumentElement.ChildNodes.Count > 0)
                    files.AppendFile(DiagnosticsXmlName, GetXmlBytes(diagDevices));
                if (tagDevices.DocumentElement.ChildNodes.Count > 0)
                    files.AppendFile(TagsXmlName, GetXmlBytes(tagDevices));

                // The configuration data is set up for this application, saved, and appended in
                // encrypted form even when both XML files were skipped.
                var sdcConfig = SdcConfiguration.Instance(context.ProjectHandle);// (Singleton)
                sdcConfig.SetupToAppication(context.ApplicationStub.ObjectGuid);
                sdcConfig.Save();
                files.AppendFile(TagsMcfName, sdcConfig.EncryptData());

                // The tag and byte count describe the finished list, so they are taken only after
                // every file is appended and are then written for the category 43000 devices.
                var tag = files.ToString();
                foreach (var devicesData in config.GetDevicesByCategory(43000))
                {
                    var cpuDevicesData = (ICpuDevice)devicesData;
                    CpuDeviceMethods.SetEmbeddedFilesParameter(context, files.ByteCount, tag);
                }
            }
        }

        private static void GenerateDtd(Configuration config, XmlDocument tagDevices, IDeviceObject device, DeviceDataBase deviceData)
        {
            // Adds the device's own tags. For a CPU, each Modbus device connected to it follows in
            // name order, first its mappings in name order and then the Modbus device itself.
            UpdateTagsStrings(tagDevices, device);
            if (deviceData is ICpuDevice)
            {
                foreach (IDeviceObject mbDevice in (GetDevicesSortedByName(ModbusHelper.GetCpuConnectedModbusDevices(device))))
                {
                    var mbData = config.GetDevice(mbDevice.MetaObject.ObjectGuid) as ModbusDataBase;
                    foreach (ModbusMappingData mapping in GetDevicesSortedByName(mbData.GetMappings(true)))
                        UpdateTagsStrings(tagDevices, mapping.DeviceObject);
                    UpdateTagsStrings(tagDevices, mbData.DeviceObject);
                }
            }
        }

        private static void GenerateDss(Configuration config, XmlDocument diagDevices, IDeviceObject device, DeviceDataBase deviceData)
        {
            // Mirrors GenerateDtd for diagnostic strings, visiting devices in the same order.
            UpdateDiagnosticStrings(diagDevices, device);
            if (deviceData is ICpuDevice)
            {
                foreach (IDeviceObject mbDevice in (GetDevicesSortedByName(ModbusHelper.GetCpuConnectedModbusDevices(device))))
                {
                    var mbData = config.GetDevice(mbDevice.MetaObject.ObjectGuid) as ModbusDataBase;
                    foreach (ModbusMappingData mapping in GetDevicesSortedByName(mbData.GetMappings(true)))
                        UpdateDiagnosticStrings(diagDevices, mapping.DeviceObject);
                    UpdateDiagnosticStrings(diagDevices, mbData.DeviceObject);
                }
            }
        }

        private static void UpdateRackSize(ILegacyVerifyContext context)
        {
            // Reads the CPU device through the verification context's editors and writes into
            // parameter 2147483766 of connector 3. The value is the rack's total slot count, or 0
            // when the CPU module has no rack. Nothing is written when the CPU is not module data.
            IEditorDevice editorRef = context.Editors.GetEditorDevice(context.NextoCpuDeviceRef);

            var plcData = Configuration.FindDevice(editorRef.GetObjectToRead()) as ModuleDataBase;
            if (plcData != null)
            {
                var totalSlots = plcData.Rack?.TotalSlots ?? 0;
                editorRef.CreateEditorConnector(3).TryUpdateValue(totalSlots, 2147483766L, null);
            }
        }

        private static void UpdateSpecialVariablesGvlMainTaskIntervalFrom(IMetaObjectStub referenceStub)
        {
            IMetaObjectStub nextoPlc = CodeObject.Finder.GetPlcDeviceFrom(referenceStub);
            // Only a PLC accepted by HasNextoPlcDevice has its main task interval copied into the
            // special variables GVL.
            if (NextoDeviceHelper.HasNextoPlcDevice(nextoPlc))
            {
                SpecialVariablesGvl.UpdateMainTaskInterval(nextoPlc);
            }
        }

        private static void SendDownloadHash(Guid applicationGuid)
        {
            var configuration = FromApplicationId(applicationGuid);
            // No hash is sent when the application's PLC has no configuration; otherwise the hash
            // comes from the first device of category 43000.
            if (configuration == null)
                    return;

            long hash = CpuDeviceMethods.GetDownloadHash(configuration.GetDevicesByCategory(43000)[0] as ICpuDevice);
            CommunicationServices.Instance.ExecuteService(new SetDownloadHashService(hash));
        }

        private static Configuration FromApplicationId(Guid applicationGuid)
        {
            // The application is looked up in the primary project only.
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            var applicationMos = AP.Deps.ObjectMgr.GetMetaObjectStub(project.Handle, applicationGuid);
            IMetaObjectStub plcMos = CodeObject.Finder.GetPlcDeviceFrom(applicationMos);

            return Configuration.FindConfigurationForTarget(plcMos.ProjectHandle, plcMos.ObjectGuid);
        }

        private static void OnlineManager_BeforeApplicationDownload(object sender, OnlineCancelEventArgs e)
        {
            // Runs before each application download so that the current download hash is sent
            // through the communication service.
            SendDownloadHash(e.ObjectGuid);
        }

        private static void OnBeforeApplicationLogout(object sender, OnlineCancelEventArgs e)
        {
            OpenDeviceEditorIfNeeded();
        }

        private static void OnOnlineScoutOperationDetected(object sender, OnlineEventArgs2 e)
        {
            // Every detected online operation is passed to RedundancyLoginConstraints, which
            // decides whether the download is prevented.
            RedundancyLoginConstraints.PreventDownload(e);
        }

        private static void RestoreOriginalPreventModificationObject()
        {
            // UserObject, DeviceRepository, IecTask and LibMan modifications are blocked for the
            // two GVL rules below.
            var option = ModificationOption.UserObject |
                           ModificationOption.DeviceRepository |
                           ModificationOption.IecTask |
                           ModificationOption.LibMan;
            IPreventObjectModification preventObject = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();
            // Clearing first means each call, such as one per project switch, rebuilds the same
            // set rather than stacking duplicate rules.
            preventObject.ResetAllProtections();


            // A null predicate applies a rule to every object of the type. The two IGVLObject
            // rules add predicates, so only diagnostic GVLs and a GVL named IOQualities in a
            // loaded project are protected.
            preventObject.Add(typeof(DiagnosticsExplorerObject), ModificationOption.All, null);
            preventObject.Add(typeof(BillMaterialsObject), ModificationOption.ObjectStructure, null);
            preventObject.Add(typeof(ConfigAndConsumptionObject), ModificationOption.All, null);
            preventObject.Add(typeof(IGVLObject), option, IsGvlDiagnosticVariable);
            preventObject.Add(typeof(IGVLObject), option, meta => IsAuxiliarObject<IGVLObject>(meta, "IOQualities"));

            // Redundancy, task configuration and library manager objects only have their object
            // structure protected.
            preventObject.Add(typeof(IRedundancyObject), ModificationOption.ObjectStructure, null);
            preventObject.Add(typeof(ITaskConfigObject), ModificationOption.ObjectStructure, null);
            preventObject.Add(typeof(ILibManObject2), ModificationOption.ObjectStructure, null);

            // Locked Object only for specific profiles
            if (!ConfigurationOptions.UnlockObjApplication.Value)
                preventObject.Add(typeof(IApplicationObject), ModificationOption.Implementation, null);
        }

        private static void BlockViews(ViewCancelEventArgs e)
        {
            // Cancels opening an editor for a device whose identification is a module
            // identification and whose id is one of the four listed ids. The |= keeps a cancel
            // already set earlier, for example by HandleDeviceEditorSelection.
            if(e.View is IEditorView)
            {
                IDeviceObject device = (e.View as IEditorView).Editor.GetObjectToRead().Object as IDeviceObject;
                if (device != null)
                {
                    bool isModuleIdentification = device.DeviceIdentification is IModuleIdentification;
                    string deviceIdId = device.DeviceIdentification.Id;
                    bool isDiagBigModule = deviceIdId == "1026 F002";
                    bool isDiagSmallModule = deviceIdId == "1026 F001";
                    bool isSecDiagBigModule = deviceIdId == "1026 F004";
                    bool isSecDiagSmallModule = deviceIdId == "1026 F003";
                    bool isDiagModule = isDiagBigModule ||
                                        isDiagSmallModule ||
                                        isSecDiagBigModule ||
                                        isSecDiagSmallModule;
                    e.Cancel |= isDiagModule && isModuleIdentification;
                }
            }
        }

        #region AttachTo X Methods

        /// <summary>
        /// Attaches methods to OnlineManager system instance.
        /// </summary>
        private static void AttachToOnlineManager()
        {
            // Download, online scout and logout hooks are attached together once the online
            // manager exists.
            AP.Deps.OnlineMgr.BeforeApplicationDownload += OnlineManager_BeforeApplicationDownload;
            AP.Deps.OnlineScout.OperationDetected += OnOnlineScoutOperationDetected;
            AP.Deps.OnlineMgr.BeforeApplicationLogout += OnBeforeApplicationLogout;
        }

        /// <summary>
        /// Attach methods to OptionStorage system instance.
        /// </summary>
        private static void AttachToOptionStorage()
        {
        }

        private static List<string[]> GetIoMappings(IDeviceObject deviceObject)
        {
            // Builds rows of [parameter id, first mapped variable or null, description]. A
            // parameter with sub-elements gives one row per sub-element, each carrying the parent
            // parameter id; otherwise the parameter gives one row. For example, parameter 7 with
            // three sub-elements yields three rows starting with 7, and a null device yields an
            // empty list.
            List<string[]> result = new List<string[]>();

            if (deviceObject != null)
            {
                foreach (IConnector connector in deviceObject.Connectors)
                {
                    foreach (IParameter parameter in connector.HostParameterSet)
                    {
                        if (parameter.SubElements.Count > 0)
                        {
                            foreach (IDataElement subelement in parameter.SubElements)
                            {
                                IVariableMappingCollection subelementIoMapping = subelement.IoMapping.VariableMappings;

                                // Only the first mapping's variable enters the row, so changes to
                                // further mappings of the same element do not show up in the
                                // comparison in ObjectMgr_ObjectModified.
                                string subelementVar = subelementIoMapping.Count > 0 ? subelementIoMapping[0].Variable : null;
                                string subelementDescription = subelement.Description;

                                result.Add(new[] { parameter.Id.ToString(CultureInfo.InvariantCulture), subelementVar, subelementDescription });
                            }
                        }
                        else
                        {
                            IVariableMappingCollection parameterIoMapping = parameter.IoMapping.VariableMappings;

                            string parameterVar = parameterIoMapping.Count > 0 ? parameterIoMapping[0].Variable : null;
                            string parameterDescription = parameter.Description;

                            result.Add(new[] { parameter.Id.ToString(CultureInfo.InvariantCulture), parameterVar, parameterDescription });
                        }
                    }
                }
            }

            return result;
        }

        private static string GetDeviceDescription(IDeviceObject deviceObject)
        {
            // A missing description becomes an empty string, so the cached descriptions are never
            // null.
            return AP.Deps.NextoModuleDescriptionService.GetDescription(deviceObject) ?? string.Empty;
        }

        #endregion

        /// <summary>
        /// Method binded to the OnlineMgr.BeforeApplicationLogin event in order to update mappings before login.
        /// </summary>
        /// <param name="sender">Method's sender.</param>
        /// <param name="e">Event's arguments.</param>
        private void OnBeforeApplicationLogin(object sender, OnlineCancelEventArgs e)
        {
            // The stub is built in the primary project from the application guid of the event, and
            // mappings are updated for it before login goes on.
            IMetaObjectStub applicationStub = CodeObject.Stubber.ToStub(AP.PrimaryProject.Handle, e.ObjectGuid);
            AP.Deps.CreateUpdateMappings().Execute(AP.Deps.DeviceAdapterFactory, applicationStub);
        }

        private void UpdateVersionUpdateFlags()
        {
            VersionCompatibilityManager.SetUpdateAllMode();
        }

        private void AttachToDeviceRepository()
        {
            // Newly installed device descriptions are passed on to the Profibus data handling.
            _deviceRepository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository7>();
            _deviceRepository.DescriptionInstalled += ProfibusDataBase.DescriptionInstalled;
        }

        private void OnAfterApplicationLogout(object sender, EventArgs e)
        {
            // After logout, the library bands of all device categories are unblocked by passing
            // false, and the diagram selection is cleared. Each step is skipped when its wrapper
            // instance does not exist.
            if (LibraryBrowserWrapper.InstanciaLib != null) 
            {
                LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(DeviceCategories.All.ToArray(), false);
            }

            if (DiagramEditorWrapper.DiagramEditorWrapperInstance != null)
            {
                DiagramEditorWrapper.DiagramEditorWrapperInstance.DeselectAllObjects();
            }
        }

        /// <summary>
        /// Used to catch the ObjectManager instance creation to attach its events.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Arguments of the event.
        /// </param>
        private void OnSystemInstanceCreated_ObjMgr(object sender, EventArgs e)
        {
            // SystemInstanceCreated fires for every instance, so availability is checked again;
            // unsubscribing before attaching keeps the attach from running twice.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IObjectManager).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_ObjMgr;
                AttachToObjectManager();
            }
        }

        /// <summary>
        /// Used to catch the Engine instance creation to attach its events.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Arguments of the event.
        /// </param>
        private void OnSystemInstanceCreated_Engine(object sender, EventArgs e)
        {
            // Same check-then-detach pattern for the engine.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IEngine).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_Engine;
                AttachToEngine();
            }
        }

        /// <summary>
        /// Used to catch the DeviceRepository instance creation to attach its events.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Arguments of the event.
        /// </param>
        private void OnSystemInstanceCreated_DeviceRepository(object sender, EventArgs e)
        {
            // Same pattern for the device repository.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IDeviceRepository).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_DeviceRepository;
                AttachToDeviceRepository();
            }
        }
    
        /// <summary>
        /// Used to catch the OnlineManager instance creation to attach its events.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Arguments of the event.
        /// </param>
        private void OnSystemInstanceCreated_OnlineMgr(object sender, EventArgs e)
        {
            // Same pattern for the online manager.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IOnlineManager).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_OnlineMgr;
                AttachToOnlineManager();
            }
        }

        /// <summary>
        /// Attaches methods to the object manager ObjectAdded and ObjectModified events.
        /// </summary>
        private void AttachToObjectManager()
        {
            // The added, modified, modification-requested, renaming and saving hooks need the
            // object manager, as do the Profibus, Modbus and Profinet slot hooks started after
            // them.
            AP.ObjectManager.ObjectAdded += ObjectMgr_ObjectAdded;
            AP.ObjectManager.ObjectModified += ObjectMgr_ObjectModified;
            AP.ObjectManager.ObjectModificationRequested += OnObjectModificationRequested;
            AP.ObjectManager.ObjectRenaming += ObjectMgr_ObjectRenaming;
            AP.ObjectManager.ProjectSaving += ObjectMgr_ProjectSaving;
            
            // Attaching events for switch active Configuration.
            AP.Deps.Engine.Projects.BeforePrimaryProjectSwitched += OnBeforePrimaryProjectSwitched;

            ProfibusDataBase.InitProfibusHooks();
            ModbusDataBase.InitModbusHooks();
            Evsatro.DiagramEditor.ProfinetSlots.ProfinetSlotsVisualManager.InitProfinetSlotsHooks();
        }

        private void AttachToCommand()
        {
            // Every command execution passes through OnCommandExecuting, which may save all
            // editors first.
            AP.CommandManager.CommandExecuting += OnCommandExecuting;
        }

        /// <summary>
        /// Saves all editors before a command executes, except for the base project commands.
        /// </summary>
        private void OnCommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            // Saving is skipped during device updates, without UI (where Frame would be null), or
            // while the diagram editor is the active view.
            if (!CoDeSysDeviceHelper.IsUpdateDevice && !IsNoUI && !(AP.Deps.Engine.Frame.ActiveView is DiagramEditorWrapper))
            {
                Guid baseProjectCommand = new Guid("{e76b8e0b-9247-41e7-93d5-80fe36af9449}");
                Guid baseProjectCommandWithParameter = new Guid("{73a7678b-2707-44f6-963b-8a4b3c05a331}");

                if (e.CommandGuid != baseProjectCommand && e.CommandGuid != baseProjectCommandWithParameter)
                {
                    AP.Deps.Engine.EditorManager.SaveAllEditors(true);
                }
            }
        }

        /// <summary>
        /// Attaches methods to the engine UIReady event.
        /// </summary>
        private void AttachToEngine()
        {
            // The view hooks and startup commands wait for UIReady, since they need the frame; the
            // project switch, idle and command hooks are attached right away.
            AP.Deps.Engine.UIReady +=
            () =>
            {
                AP.Frame.ViewOpening += Frame_ViewOpening;
                AP.Frame.ViewOpened += ViewOpenedHandler;
                AP.Deps.OEMCustomizationService.PageAppearenceEvent += OnPageAppearance;

                // Project compression is set to Compress each time the UI becomes ready.
                CoDeSysProjectOption.ProjectCompressionLevel = Evsatro.Utilities.EnumUtilities.ProjectCompressionLevel.Compress;

                AP.CommandManager.ExecuteCommand(CommandGuids.ViewDevicesCommandGuid, Array.Empty<string>());
                AP.CommandManager.ExecuteCommand(CommandGuids.ViewPOUsCommandGuid, Array.Empty<string>());

                // When update directly from .152-, the project loads Messages and then Documentation, after this  process is finished, Device is loaded.
                // If Device is executed before Messages opened, warning: project was updated show message first to user.
                AP.CommandManager.ExecuteCommand(CommandGuids.ViewDevicesCommandGuid, Array.Empty<string>());
                AP.CommandManager.ExecuteCommand(CodeBase.Guids.CommandGuids.ViewMessagesCommandGuid, Array.Empty<string>());
            };

            AP.Deps.Engine.Projects.PrimaryProjectSwitched += OnPrimaryProjectSwitched;
            // Application_Idle runs on every idle cycle of the Windows Forms message loop, so its
            // work is gated by flags that it clears.
            System.Windows.Forms.Application.Idle += Application_Idle;

            AttachToCommand();
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Nothing runs while the primary project has no active application, and pending flags
            // wait for a later idle pass.
            if (AP.PrimaryProject.GetActiveApplication() == null)
                return;

            // Generate code after open project if set isGenerateCode flag.
            if (CoDeSysDeviceHelper.IsGenerateCode && !ProfibusHelper.IsNeedRemapProfibusNetwork)
            {
                // The flag is cleared before the inner checks, so a code generation request is
                // dropped, not retried, when a project update is pending or the registry option is
                // set. While a Profibus remap is needed, the flag stays set and is tried again
                // later.
                CoDeSysDeviceHelper.IsGenerateCode = false;
                // NOTE: Option set to false to not generate code after loading the project when debugging.
                // NOTE: OBS.: This option does not exist in the GUI. Needs to be changed manually.
                if (!ConfigurationOptions.NotGenerateCodeAfterOpenProjectRegistry.Value && !ProjectValidator.NeedUpdate)
                {
                    var formParent = Control.FromHandle(AP.Deps.FrameForm.Handle) as Form;
                    // Disable close button to unable to close project during generate code.
                    formParent.DisableCloseButton();
                    try
                    {
                        string[] args = new string[] { };
                        // Code generation runs synchronously in batch mode with no arguments while
                        // the close button is disabled.
                        AP.CommandManager.GetCommand(CommandGuids.GenerateCodeCommandGuid).ExecuteBatch(args);                        
                    }
                    catch (Exception ex)
                    {
                        // Any exception becomes an error message with its type, text and stack
                        // trace instead of leaving the idle handler, so the close button is
                        // enabled again on both paths.
                        CompilationMessageStore.AddMessage(
                            -1,
                            Guid.Empty,
                            Severity.Error,
                            "Internal Error: {0}: {1}: {2}",
                            ex.GetType().FullName,
                            ex.Message,
                            ex.StackTrace);
                    }
                    // Enable close button again after generate code.
                    formParent.EnableCloseButton();
                }
            }

            // Check ProjectUpdate ProjectValidator flag
            if (ProjectValidator.NeedUpdate)
            {
                // Cleared before running so that the update is requested once; the command runs
                // only when standard batch arguments could be created.
                ProjectValidator.NeedUpdate = false;
                string[] projectUpdateArgs = AP.CommandManager.CreateStandardCommandBatchArguments(
                    CommandGuids.ProjectUpdateCommandGuid,
                    false);
                if (projectUpdateArgs != null)
                    AP.CommandManager.ExecuteCommand(
                        CommandGuids.ProjectUpdateCommandGuid,
                        projectUpdateArgs);
            }

        }

        /// <summary>
        /// Restores the object modification protections when the new primary project has a Nexto PLC device.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // Protections are rebuilt only for a new project with a PLC device; otherwise the
            // current protection set is left unchanged.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(newProject))
            {
                SetPreventModifObjectToProject();
            }
        }

        private void OnPageAppearance(object sender, PageAppearanceArgs e)
        {
            // The sender is the device's meta object, and the page rules below apply only to
            // projects with a PLC device or to libraries.
            IMetaObject metaDevice = (IMetaObject)sender;
            var metaStubDevice = CodeObject.Stubber.ToStub(metaDevice);

            if (NextoDeviceHelper.HasNextoPlcDevice(metaStubDevice) || 
                CoDeSysDeviceHelper.IsLibrary(metaDevice.ProjectHandle))
            {
                var deviceObject = metaDevice.Object as IDeviceObject;                  

                if (e.Page is IEditorPageAppearance && 
                    ((IEditorPageAppearance)e.Page).PageIdentifier.Equals("IOMappingEditor", StringComparison.Ordinal))
                {

                    if (!(e.Editor is IConnectorEditor))
                        return;
                    // Only connector editors are handled here. The device is read again from the
                    // connector editor's frame, and pages from other editors leave the handler at
                    // once.
                    metaDevice = ((IEditorView)((IConnectorEditor)e.Editor).ConnectorEditorFrame).Editor.GetObjectToRead();
                    deviceObject = metaDevice.Object as IDeviceObject;
                    
                    if (deviceObject != null)
                    {
                        // The I/O mapping page of connector 2 is hidden both for Profibus masters
                        // and for special modules.
                        if (ProfibusHelper.IsProfibusMaster(deviceObject.DeviceInfo.Categories) &&
                            ((IConnectorEditor)e.Editor).ConnectorId == ProfibusConnectorId)
                        {
                            e.Visible = false;
                            return;
                        }
                        else if (IsSpecialModule(deviceObject.DeviceInfo.Categories) &&
                            ((IConnectorEditor)e.Editor).ConnectorId == ProfibusConnectorId)
                        {
                            e.Visible = false;
                            return;
                        }
                    }
                }
                else if (e.Page is IEditorPageAppearance && 
                         ((IEditorPageAppearance)e.Page).PageIdentifier.Equals("StatusPage", StringComparison.Ordinal))
                {
                    // The status page is hidden for Profibus slaves and Profibus modules.
                    if (deviceObject != null && (ProfibusHelper.IsProfibusSlave(deviceObject.DeviceInfo.Categories)
                        || ProfibusHelper.IsProfibusModule(deviceObject.DeviceInfo.Categories)))
                    {
                        e.Visible = false;
                        return;
                    }
                }
                else if (e.Page is IEditorPageAppearance && 
                         e.Page.Control.Name.Equals("DPMasterParametersPage", StringComparison.Ordinal) &&
                         deviceObject != null && ProfibusHelper.IsProfibusMaster(deviceObject.DeviceInfo.Categories))
                {
                    // Parameter 2147483658 of the first connector decides: any value other than
                    // the text 0 hides the DP master parameters page, and a missing parameter
                    // leaves the page visible.
                    IParameter parameter = ParameterHelper.GetConnectorParameter(
                        2147483658L, deviceObject.Connectors[0]);
                    if (parameter != null && parameter.Value != "0")
                    {
                        e.Visible = false;
                        return;
                    }
                }

                // Whatever the page kind, every editor page of an explicit connector for which
                // IsConnector with 15 holds is hidden.
                if (e.Page is IEditorPageAppearance &&
                    typeof(IExplicitConnector).IsAssignableFrom(metaStubDevice.ObjectType) &&
                    ExplicitConnectorHelper.IsConnector(metaStubDevice, 15))
                {
                    e.Visible = false;
                    return;
                }

                // If exists custom page appearance, hide unused IEC objects page.
                if (e.Page != null)
                {
                    // Unless ShowAllDeviceAppearances is set, the bus IEC objects page is hidden
                    // by an exact, case-sensitive match on either of the two listed page names.
                    if (!ConfigurationOptions.ShowAllDeviceAppearances.Value)
                    {
                        if (e.Page.PageName.Equals("Objetos IEC Bus", StringComparison.Ordinal)
                            || e.Page.PageName.Equals("Bus IEC Objects", StringComparison.Ordinal))
                        {
                            e.Visible = false;
                        }
                    }
                }
            }
        }

        private void AttachToBreakpoint()
        {
            IBPManager bp = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IBPManager>();
            // Every newly set breakpoint is checked against MaximumBreakpoints.
            bp.BreakpointSet += OnBreakpointSet;
        }

        private void OnBreakpointSet(object sender, BPEventArgs e)
        {
            IBPManager bpm = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IBPManager>();
            var appGuid = AP.Deps.Engine.Projects.PrimaryProject.ActiveApplication;
            // The limit test uses MaximumBreakpoints + 1 and clears e.Breakpoint, so the new
            // breakpoint is part of the count. With 29 already set, adding one gives 30 and
            // passes; with 30 set, adding one gives 31, so it is cleared and the CancelException
            // reports the limit.
            if (bpm.GetBreakpoints(appGuid).Length >= MaximumBreakpoints + 1)
            {
                bpm.ClearBreakpoint(e.Breakpoint);
                throw new CancelException("Breakpoint limit was reached. Maximum breakpoints is {0}.", MaximumBreakpoints);
            }
        }

        /// <summary>
        /// Used to catch the OptionStorage instance creation to attach its events.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Arguments of the event.
        /// </param>
        private void OnSystemInstanceCreated_OptionStorage(object sender, EventArgs e)
        {
            // Same pattern for the option storage.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IOptionStorage).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_OptionStorage;
                AttachToOptionStorage();
            }
        }

        /// <summary>
        /// Used to catch the Breakpoint instance creation to attach its events.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Arguments of the event.
        /// </param>
        private void OnSystemInstanceCreated_Breakpoint(object sender, EventArgs e)
        {
            // Same pattern for the breakpoint manager.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IBPManager).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated_Breakpoint;
                AttachToBreakpoint();
            }
        }

        /// <summary>
        /// Method binded to the ObjectMgr.ObjectAdded event in order to configure the created objects.
        /// </summary>
        /// <param name="sender">Method's sender.</param>
        /// <param name="e">Event's arguments.</param>
        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            // Order: the diagram editor, Modbus, Profibus and global diagnostics handlers see the
            // new object before LowPriorityObjectAdded subscribers, and all of them run before
            // task defaults are applied.
            DiagramEditorWrapper.ObjectMgr_ObjectAdded(sender, e);

            ModbusDataBase.OnObjectAdded(sender, e);
            ProfibusDataBase.OnObjectAdded(sender, e);
            GlobalDiagnosticsVariables.Instance.OnObjectAdded(sender, e);

            if (LowPriorityObjectAdded != null)
                LowPriorityObjectAdded(sender, e);

            // Set default values in task.
            SetDefaultValuesForNewTasks(e);

            // The added object is read back, and only devices go on. Masters get Profibus
            // identification, bus devices get hardware installed while the wizard creates the
            // project, and bus expansions in the configuration get a rack number.
            IDeviceObject device = AP.ObjectManager.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IDeviceObject;
            if (device != null && ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories))
            {
                ProfibusHelper.SetProfibusIdentification(device);
            }

            if (device != null)
            {
                if (IsWizard && AP.NextoSystem.Looks.Bus.IsDevice(device))
                {
                    new HardwareWizard().InstallHardwareFromWizard((CodeObject.ObjectRef)(e.ProjectHandle, e.ObjectGuid));
                }

                if (Configuration.FindDevice(device.MetaObject) is IBusExpansion busRack)
                {
                    busRack.SetRackNumber();
                }
            }
        }

        private void OnObjectModificationRequested(object sender, ObjectCancelEventArgs e)
        {
            // Fires before an edit. Only the first snapshot per device name is stored, and
            // ObjectMgr_ObjectModified updates it, so repeated requests do not overwrite a pending
            // snapshot.
            IMetaObject metaObject = AP.ObjectManager.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

            if (metaObject != null)
            {
                IDeviceObject selectedDevice = (metaObject.Object as IDeviceObject);

                if (selectedDevice != null)
                {
                    if (!_ioMappingList.ContainsKey(metaObject.Name))
                    {
                        List<string[]> ioList = GetIoMappings(selectedDevice);
                        _ioMappingList.Add(metaObject.Name, ioList);
                    }

                    if (!_deviceDescriptionList.ContainsKey(metaObject.Name))
                    {
                        string ioList = GetDeviceDescription(selectedDevice);
                        _deviceDescriptionList.Add(metaObject.Name, ioList);
                    }
                }
            }
        }

        private void OnBeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // Both caches are keyed only by device name, so they are emptied before another
            // project becomes primary.
            _ioMappingList.Clear();
            _deviceDescriptionList.Clear();
        }

        private void ViewOpenedHandler(object sender, ViewEventArgs e)
        {
            // When a diagram editor view opens and the product library command is enabled, the
            // library browser view is opened, enabled and refreshed for that editor.
            var cmd = AP.CommandManager.GetCommand(CommandGuids.ProductLibraryCommandGuid);
            var deVisualized = e.View as DiagramEditorWrapper;
            if (deVisualized != null && cmd.Enabled)
            {
                AP.Frame.OpenView(ObjectGuids.LibraryBrowserFactoryGuid, null);
                LibraryBrowserWrapper.InstanciaLib.Enabled = true;
                deVisualized.UpdateProductLibrary();
            }
        }

        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            // Changes made while a project update runs are ignored, so they are neither corrected
            // nor compared with the snapshots.
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
                return;

            var device = CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid);

            // Only device objects go on. The Editor wraps the device's meta object so that
            // corrected parameter values are collected and saved once after the loop.
            if (device == null || !typeof(IDeviceObject).IsAssignableFrom(device.GetType()))
                return;
            
            bool reset = false;
            var editor = new Editor(device.MetaObject);
            foreach (IConnector connector in device.Connectors)
            {
                // Rack number rule for the device id in NX4000.DeviceIdentificationId. Dots and
                // underscores are removed from the Value sub-element of parameter 1627394048, a
                // negative number is made positive, anything above 31 is capped at 31, and
                // unparsable text becomes 0.
                var targetStations = ParameterHelper.GetConnectorParameter(
                        1627394048L, connector);
                var isOnlyAnalogInputSlave = device.DeviceIdentification.Id ==
                    NX4000.DeviceIdentificationId;
                if (targetStations != null && 
                    isOnlyAnalogInputSlave && 
                    targetStations.SubElements.Contains("Value"))
                {
                    int value = 0;
                    var RackNumberOriginal = targetStations.SubElements["Value"].Value;
                    var RackNumber = RackNumberOriginal;
                    if (RackNumberOriginal.Contains(@".") ||
                        RackNumberOriginal.Contains(@"_"))
                    {
                        reset = true;
                        RackNumber = RackNumber.Replace(@".", string.Empty).Replace(@"_", string.Empty);
                    }
                    // Worked cases: -5 becomes 5 with an error, -40 becomes 31 with an error, 40
                    // becomes 31 without an error, 1.2 becomes 12 with an error, and abc becomes 0
                    // with an error.
                    if (int.TryParse(RackNumber, out value))
                    {
                        if (value < 0)
                        {
                            reset = true;
                            value *= -1;
                            if (value > 31)
                                value = 31;
                            RackNumber = value.ToString(CultureInfo.InvariantCulture);
                        }
                        else if (value > 31)
                        {
                            value = 31;
                            RackNumber = value.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        reset = true;
                        RackNumber = "0";
                    }
                    // reset is cleared after the message so the next parameter of the same
                    // connector starts without a pending error.
                    if (reset)
                    {
                        reset = false;
                        AP.Deps.Engine.MessageService.Error(Strings.BehavioralHooks_InvalidRacknumberValue);
                    }
                    // The parameter is written only when the corrected text differs from the
                    // stored one.
                    if (!RackNumber.Equals(RackNumberOriginal, StringComparison.Ordinal))
                        ParameterHelper.SetParameter(RackNumber, editor, targetStations, "Value");
                }
                // OMDR-3289 well, these canalization things should be fixed employing the explicit method for changing it value
                IParameter addressDiagnostics = ParameterHelper.GetConnectorParameter(2147483650L, connector);
                // Parameter 2147483650 gets the same cleanup without an upper limit: -12 becomes
                // 12 and 3_000 becomes 3000, each with an error, while unparsable text becomes 0.
                if (addressDiagnostics != null)
                {
                    int value = 0;
                    var addressDiagnosticsOriginal = addressDiagnostics.Value;
                    var addressDiagnosticsString = addressDiagnosticsOriginal;
                    if (addressDiagnosticsOriginal.Contains(@".") ||
                        addressDiagnosticsOriginal.Contains(@"_"))
                    {
                        reset = true;
                        addressDiagnosticsString = addressDiagnosticsString.Replace(@".", string.Empty).Replace(@"_", string.Empty);
                    }
                    if (int.TryParse(addressDiagnosticsString, out value))
                    {
                        if (value < 0)
                        {
                            reset = true;
                            if (value < 0)
                            {
                                value *= -1;
                            }
                            addressDiagnosticsString = value.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        reset = true;
                        addressDiagnosticsString = "0";
                    }
                    if (reset)
                    {
                        reset = false;
                        AP.Deps.Engine.MessageService.Error(Strings.BehavioralHooks_InvalidInitialAddressDiagnosticValues);
                    }
                    if (!addressDiagnosticsString.Equals(addressDiagnosticsOriginal, StringComparison.Ordinal))
                        ParameterHelper.SetParameter(addressDiagnosticsString, editor, addressDiagnostics);
                }

                // Parameter 2147483653 gets the same cleanup with its own error message.
                IParameter addressDiagnosticsSlaves = ParameterHelper.GetConnectorParameter(2147483653L, connector);
                if (addressDiagnosticsSlaves != null)
                {
                    int value = 0;
                    var addressDiagnosticsSlavesOriginal = addressDiagnosticsSlaves.Value;
                    var addressDiagnosticsSlavesString = addressDiagnosticsSlavesOriginal;
                    if (addressDiagnosticsSlavesOriginal.Contains(@".") ||
                        addressDiagnosticsSlavesOriginal.Contains(@"_"))
                    {
                        reset = true;
                        addressDiagnosticsSlavesString = addressDiagnosticsSlaves.Value.Replace(@".", string.Empty).Replace(@"_", string.Empty);
                    }
                    if (int.TryParse(addressDiagnosticsSlavesString, out value))
                    {
                        if (value < 0)
                        {
                            reset = true;
                            if (value < 0)
                            {
                                value *= -1;
                            }
                            addressDiagnosticsSlavesString = value.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        reset = true;
                        addressDiagnosticsSlavesString = "0";
                    }
                    if (reset)
                    {
                        reset = false;
                        AP.Deps.Engine.MessageService.Error(Strings.BehavioralHooks_InvalidStartAddressSlaveDiagnostic);
                    }
                    if (!addressDiagnosticsSlavesString.Equals(addressDiagnosticsSlavesOriginal, StringComparison.Ordinal))
                        ParameterHelper.SetParameter(addressDiagnosticsSlavesString, editor, addressDiagnosticsSlaves);
                }
            }

            // Saved once per modification event, whether or not any value was corrected.
            editor.Save(true);

            // Check I/O mapping and description modifications.
            int category = 0;
            // Only the first category decides whether I/O mappings are compared; a device with no
            // categories uses 0 and is never compared.
            if (device.DeviceInfo.Categories.Any())
            {
                category = device.DeviceInfo.Categories[0];
            }
            string deviceName = device.MetaObject.Name;

            bool deviceModified = false;
            bool ioMappingReseted = false;

            switch (category)
            {
                case 41100:
                case 41110:
                case 41120:
                case 41130:
                case 41200:
                case 41210:
                case 41220:
                case 41230:
                case 41300:
                    ioMappingReseted = true;
                    break;
            }

            // For the listed categories, rows are compared pairwise up to the shorter list, and
            // differing rows are copied into the snapshot. Rows past the shorter list are neither
            // compared nor added.
            if (_ioMappingList.ContainsKey(deviceName) && ioMappingReseted)
            {
                List<string[]> currentIoMapping = _ioMappingList[device.MetaObject.Name];
                List<string[]> newIoMapping = GetIoMappings(device);

                int count = currentIoMapping.Count;
                int newCount = newIoMapping.Count;

                for (int i = 0; i < count && i < newCount; i++)
                {
                    // compared as sequences: an unmapped channel gives a null variable, which the arrays' span comparison refuses
                    if (!Enumerable.SequenceEqual(currentIoMapping[i], newIoMapping[i]))
                    {
                        deviceModified = true;
                        currentIoMapping[i] = newIoMapping[i];
                    }
                }
            }

            if (_deviceDescriptionList.ContainsKey(deviceName))
            {
                string currentDescription = _deviceDescriptionList[device.MetaObject.Name];
                string updatedDescription = GetDeviceDescription(device);

                // Ordinal comparison; a changed description is stored as the new snapshot and also
                // counts as a device modification.
                if (!string.Equals(currentDescription, updatedDescription))
                {
                    deviceModified = true;
                    _deviceDescriptionList[device.MetaObject.Name] = updatedDescription;
                }
            }

            if (deviceModified)
            {
                // Any detected change clears the download context of the project's active
                // application, when one is set.
                IProject project = AP.Deps.Engine.Projects.GetProjectByHandle(e.ProjectHandle);
                if (project.ActiveApplication != Guid.Empty)
                {
                    AP.Deps.LanguageModelMgr.ClearDownloadContext(project.ActiveApplication);
                }
            }
        }

        /// <summary>
        /// Method binded to the ObjectMgr.ObjectRenaming event in order to cancel the rename if necessary.
        /// </summary>
        /// <param name="sender">Method's sender.</param>
        /// <param name="e">Event's arguments.</param>
        private void ObjectMgr_ObjectRenaming(object sender, ObjectRenamingEventArgs e)
        {
            string newName = e.NewName;

            // Names longer than 255 characters are rejected only for objects that already exist,
            // and the limit is formatted into the message.
            if (newName.Length > 255)
            {
                if (AP.ObjectManager.ExistsObject(e.ProjectHandle, e.ObjectGuid))
                {
                    e.Cancel(
                        new Exception(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                Strings.BehavioralHooks_InvalidModuleName,
                                255)));
                }
            }
            else
            {
                // The exact, case-sensitive name NonSkippedPrg is refused only for POUs whose
                // implementation has the full type name compared below; other POUs may take the
                // name.
                if (string.Compare(newName, "NonSkippedPrg", StringComparison.Ordinal) == 0)
                {
                    IPOUObject pou = AP.ObjectManager.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IPOUObject;
                    if (pou != null)
                    {
                        var pouImpl = pou.Implementation;
                        if (pouImpl.GetType().FullName == "_3S.CoDeSys.SFCObject.SFCImplementationObject")
                        {
                            e.Cancel(new Exception(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                Strings.BehavioralHooks_NoCreateSFCNonSkippedPrg,
                                pou.MetaObject.Name)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method binded to the Engine.Frame.ViewOpening event in order to cancel/catch view opening.
        /// </summary>
        /// <param name="sender">Method's sender.</param>
        /// <param name="e">Event's arguments.</param>
        private void Frame_ViewOpening(object sender, ViewCancelEventArgs e)
        {
            // Controls when and how to update the start page.
            UpdateStartPage(e.View);
            // Runs after the start page check and may cancel the view to open the parent editor
            // instead; BlockViews then adds its own cancel condition.
            HandleDeviceEditorSelection(e);
            BlockViews(e);
        }

        /// <summary>
        /// Start page update, this page contains the links for the start page page.
        /// </summary>
        /// <param name="view">The view of the start page.</param>
        private void UpdateStartPage(IView view)
        {
            const string startPageViewName = "StartPageView";
            // Matches by simple type name, ignoring namespace, and only for views that are
            // UserControls; the home page link is set again each time such a view opens.
            var viewType = view.GetType();
            var viewComponent = view as UserControl;

            if (startPageViewName == viewType.Name && viewComponent != null)
            {
                CoDeSysProjectOption.HomePage = AP.Deps.OemFeatures.StartPageLink;
            }
        }

        private void OnAllowOptionEditor(object sender, CancelEventArgs e)
        {
            // Cancel is assigned rather than combined, overwriting any earlier value: true for the
            // two library option editors and false for any other editor guid.
            e.Cancel = EditorGuids.LibraryOptionEditorGuid.Equals(sender) || EditorGuids.LibraryDownloadOptionEditorGuid.Equals(sender);
        }

        private static bool _autoSaveProjectOnLoad;

        public static bool AutoSaveProjectOnLoad
        {
            get
            {
                // Same read-once pattern as CancelProjectLoad.
                if (_autoSaveProjectOnLoad)
                {
                    _autoSaveProjectOnLoad = false;
                    return true;
                }

                return false;
            }
        }

        /// <summary>The options of the last project the new-project wizard created.</summary>
        public static Evsatro.Devices.Wizard.WizardOptions SavedOptions { get; set; }

        /// <summary>Tells the wizard's listeners (the target wizard monitor's) that the project is created.</summary>
        public void SendWizardProjectCompleted(object sender)
        {
            // When there is no primary project, -1 is sent as the project handle.
            AP.Deps.TargetWizardMonitor.SendWizardProjectCompleted(AP.PrimaryProject?.Handle ?? -1);
        }
    }
}
