/*
 * Builds a new project from wizard options. Execute creates the project, gets options from a
 * provider (by default the modal wizard form) and resolves the final path. It then hands off to
 * one of three builders chosen by the PLC identification. The non-Nexto builder first lays down
 * the basic structure (device, task configuration, programs, MainTask). It then adds a GVL,
 * persistent variables, an optional symbol configuration and chains of fieldbus master and slave
 * devices. The instance fields _projectHandle, _applicationObjectGuid and _taskConfigObjectGuid
 * are shared state: the private creation helpers read them, so they must be set before those
 * helpers run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.TaskConfig;

using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Specials.DeviceParameters;
using Evsatro.DiagramEditor.Specials.UpdateDeviceParameters;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Forms.Wizard;
using Evsatro.Resources;
using Evsatro.Utilities;
using Protocols.PreventModification;
using Evsatro.Devices.Wizard;
using CodeBase;
using CodeBase.Helper;
using Crash;
using Evsatro.Devices;
using CodeBase.Extensions;
using CodeBase.Customization;
using static CodeBase.Guids.ObjectGuids;
using CodeBase.Objects;
using CodeBus.CODESYSControl;
using Evsatro.DiagramEditor.Specials.SpecialVariables;
using Protocols.Diagnostic;
using CodeObject;
using CodeBase.Gvl;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.DiagramEditor.Wizard
{
    /// <summary>
    /// Creates a CoDeSys project
    /// </summary>
    [TypeGuid("{70bb23a0-617b-4171-aa27-89c164e59c2b}")]
    public partial class ProjectWizard : IDiagramEditorProjectWizard, IProjectWizard
    {
        #region Constants
        public const string SystemGvlsFolderName = "SystemGVLs";

        public const string UserGvlsFolderName = "UserGVLs";

        public const string SystemPousFolderName = "SystemPOUs";

        public const string UserPousFolderName = "UserPOUs";

        private readonly string[] _systemPous = new[]
        {
            "MainPrg",
            "ProtPrg",
            "AlarmPrg",
            "EngineeringPrg"
        };

        private const string HotswapDisableValue = "3";
        private static readonly IReadOnlyDictionary<string, string> DefaultSystemEvents = new Dictionary<string, string>()
        {
            { "PrepareStart", "Prepare_Start" },
            { "PrepareStop", "Prepare_Stop" },
            { "StartDone", "Start_Done" },
            { "StopDone", "Stop_Done" }
        };

        private static readonly List<string> SystemEventsNotPermitedCpuIdList = new List<string>() 
        {
            NX5101.DeviceIdentificationId,
            NX5100.DeviceIdentificationId,
            NX3008.DeviceIdentificationId,
            NX3035.DeviceIdentificationId,
            NX3035R.DeviceIdentificationId,
            "160E A110"
        };
        /// <summary>
        /// The declaration exposes one BOOL through the 'symbol' := 'read' attribute. The code
        /// below sets it TRUE while the redundancy state is ACTIVE and FALSE otherwise,
        /// re-evaluated on every execution.
        /// </summary>
        private const string NonSkippedPrg = "PROGRAM NonSkippedPrg\nVAR\n      {attribute 'symbol' := 'read'}\n      OPCRedundancyActive : BOOL;\nEND_VAR";
        private const string NonSkippedPrgCode = "IF fbRedundancyManagement.m_fbDiagnosticsLocal.eRedState = REDUNDANCY_STATE.ACTIVE THEN\n      OPCRedundancyActive := TRUE;\nELSE\n      OPCRedundancyActive := FALSE;\nEND_IF";
        #endregion

        #region Properties
        /// <summary>
        /// Passed to StorageHelper.RestoreWizardOptions, so the options restored into the wizard
        /// form depend on this mode.
        /// </summary>
        public bool IsConverter { get; set; }
        /// <summary>
        /// Set from the form right after the dialog returns OK, before the PlcIdentification check,
        /// so it is updated even when the wizard then yields null.
        /// </summary>
        public bool IsClusterRedundant { get; set; }

        #endregion

        #region Public
        /// <summary>
        /// Create the project
        /// </summary>
        /// <param name="stProjectName">Project name</param>
        /// <param name="stProjectLocation">Project location</param>
        /// <returns>Created project</returns>
        public IProject Execute(string stProjectName, string stProjectLocation)
        {
            // The default provider wraps OpenWizardForm, so the dialog only appears after the
            // project object has been created.
            return Execute(stProjectName, stProjectLocation, new WizardOptionsProvider(OpenWizardForm));
        }

        /// <summary>
        /// Adds the PLC device at the root (Guid.Empty parent), a task configuration under the
        /// active application and one POU per entry in options.Programs. It then adds a cyclic
        /// MainTask with priority 1 every 20 ms. Returns the device and application node so callers
        /// can keep building on them.
        /// </summary>
        public Tuple<IDeviceObject, IPSNode> CreateBasicNonNextoProject(IProject project, WizardOptions options)
        {
            //Add Controller device
            IDeviceObject plcDevice = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, Guid.Empty, options.PlcIdentification, "Device", default(Guid));

            //Add Task configuration node
            var taskConfiguration = CoDeSysDeviceHelper.CreateAndAddObjectToProject(TaskConfigurationFactoryGuid, Array.Empty<string>(), project.Handle, project.ActiveApplication, "Task Configuration");

            IPSNode applicationNode = ((IProjectStructure)AP.GetProjectStructure(project.Handle)).FindNode(project.ActiveApplication, true);

            //Add Programs
            foreach (var program in options.Programs)
            {
                string programName = program.Key.ProgramName;
                // Each map value is a factory that produces a fresh implementation object for the
                // program named by its key.
                IImplementationObject implementation = program.Value.Create();

                // The program name fills {0} of the default interface text. No after-creation
                // action is passed.
                PouHelper.CreatePou(applicationNode, Guid.NewGuid(), programName, string.Format(CultureInfo.InvariantCulture, ProductInformationInfo.DefaultPrgInterface, programName), implementation, null);
            }

            //Add Main task
            CoDeSysDeviceHelper.CreateAndAddObjectToProject(TaskObjectFactoryGuid, Array.Empty<string>(), project.Handle, taskConfiguration.MetaObject.ObjectGuid, "MainTask", (IObject obj) =>
            {
                // The object handed to this callback comes from the TaskObjectFactoryGuid factory,
                // so the cast to ITaskObject matches it.
                ITaskObject task = (ITaskObject)obj;
                task.KindOf = KindOfTask.Cyclic;
                task.Priority = "1";
                task.Interval = "20";
                task.IntervalUnit = "ms";
                var pous = task.POUs;
                // The task refers to PLC_PRG by name only; that name is not checked against
                // options.Programs here.
                pous.Add(task.CreatePOU("PLC_PRG"));
            });

            return Tuple.Create(plcDevice, applicationNode);
        }

        public void CreateNonNextoProject(IProject project, WizardOptions options)
        {
            var basicProject = CreateBasicNonNextoProject(project, options);
            IDeviceObject device = basicProject.Item1;
            IPSNode applicationNode = basicProject.Item2;

            // The HMI GVL starts as an empty VAR_GLOBAL block whose variables carry the readwrite
            // symbol attribute.
            GvlHelper.CreateGvl("GVL_HMI", GvlHMICode, applicationNode);

            // These fields must be assigned before CreateObjectToApplication, which reads both.
            _projectHandle = project.Handle;
            _applicationObjectGuid = applicationNode.ObjectGuid;
            // The persistent variables object is named from the factory's ObjectBaseName, not its
            // Name as in the overload that takes only a factory guid.
            var persistentFactory = AP.Deps.ObjectMgr.ObjectFactoryManager.GetFactory(VarPersistentObjectFactoryGuid);
            CreateObjectToApplication(VarPersistentObjectFactoryGuid, persistentFactory.ObjectBaseName);

            if (LocalTargetSettings.ShouldInstallSymbolConfiguration(device.DeviceIdentification))
            {
                CreateObjectToApplication(SymbolConfigObjectFactoryGuid);
            }

            Guid parentGuid = device.MetaObject.ObjectGuid;
            IDeviceIdentification identification = device.DeviceIdentification;

            // If no master entries exist, slaves are added with Guid.Empty as parent.
            Guid com2Guid = Guid.Empty;
            Guid com3Guid = Guid.Empty;
            Guid lanAGuid = Guid.Empty;
            Guid lanBGuid = Guid.Empty;
            Guid canBusGuid = Guid.Empty;

            // Each iteration overwrites all five parent guids, so with several entries only the
            // last entry's masters parent the slaves. An empty channel list returns the PLC device
            // guid, not Guid.Empty. For example, COM2 = [] gives com2Guid = device guid.
            foreach (WizardFieldbusDevices fieldbus in options.NewFieldbusMasters)
            {
                // COM2 and COM3 pass their port number. LANA uses the defaults (1, LANA); LANB
                // passes false for isLANA.
                com2Guid = CreateFieldbusMasterDevices(project.Handle, identification, parentGuid, fieldbus.COM2, 2);
                com3Guid = CreateFieldbusMasterDevices(project.Handle, identification, parentGuid, fieldbus.COM3, 3);
                lanAGuid = CreateFieldbusMasterDevices(project.Handle, identification, parentGuid, fieldbus.LANA);
                lanBGuid = CreateFieldbusMasterDevices(project.Handle, identification, parentGuid, fieldbus.LANB, 1, false);
                canBusGuid = CreateFieldbusMasterDevices(project.Handle, identification, parentGuid, fieldbus.CANBus);
            }

            // Slaves of each channel go under the last master created on that channel, since
            // CreateFieldbusMasterDevices returns the tail of its chain.
            foreach (WizardFieldbusDevices fieldbus in options.NewFieldbusSlaves)
            {
                CreateFieldbusSlavesDevices(project.Handle, com2Guid, fieldbus.COM2);
                CreateFieldbusSlavesDevices(project.Handle, com3Guid, fieldbus.COM3);
                CreateFieldbusSlavesDevices(project.Handle, lanAGuid, fieldbus.LANA);
                CreateFieldbusSlavesDevices(project.Handle, lanBGuid, fieldbus.LANB);
                CreateFieldbusSlavesDevices(project.Handle, canBusGuid, fieldbus.CANBus);
            }
        }

        /// <summary>
        /// Create the project
        /// </summary>
        /// <param name="stProjectName">Project name</param>
        /// <param name="stProjectLocation">Project location</param>
        /// <param name="wizardOptionsProvider">Provides wizard options</param>
        /// <returns>Created project</returns>
        public IProject Execute(string stProjectName, string stProjectLocation, WizardOptionsProvider wizardOptionsProvider)
        {
            // A null result means creation failed; nothing else has been done yet, so returning
            // null needs no cleanup.
            IProject project = AP.Deps.Engine.Projects.CreateProject(stProjectLocation, stProjectName, new Guid[]
            {
                ProjectAttributes.Primary,
                ProjectAttributes.ProvidesLanguageModel
            });

            if (project == null)
            {
                return null;
            }

            // The separate-diagnostic-variables setting is applied before any options are known,
            // even if the wizard is later cancelled.
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreDiagnosticVariable>().SetIsSeparateDiagnosticVariablesToProject(true);

            // A null result means the user cancelled or picked no PLC; the half-created project is
            // closed.
            WizardOptions result = wizardOptionsProvider();
            if (result == null)
            {
                project.Close();
                return null;
            }

            BehavioralHooks.SavedOptions = result;

            if (result.IsToCreateDirectory)
            {
                // The file name is used as a subfolder: a path dir/Proj.project becomes
                // dir/Proj/Proj.project.
                project.Path = Path.Combine(Path.GetDirectoryName(project.Path), Path.GetFileNameWithoutExtension(project.Path), Path.GetFileName(project.Path));
            }

            // The overwrite prompt only runs with a UI; without one, an existing file is not
            // checked here.
            if (!CoDeSysDeviceHelper.IsNoUI)
            {
                // Yes is the default choice; any other answer closes the project and returns null.
                if (File.Exists(project.Path) && AP.Deps.Engine.MessageService.Prompt(Strings.ProjectAlreadyExists, PromptChoice.YesNo, PromptResult.Yes) != PromptResult.Yes)
                {
                    project.Close();
                    return null;
                }
            }

            try
            {
                // The CODESYS Control Win x64 check comes first, so that target gets only the
                // basic structure: no HMI GVL, persistent variables or fieldbus devices.
                if (CodesysControlWinV3x64.DeviceLook.IsDevice(result.PlcIdentification))
                {
                    CreateBasicNonNextoProject(project, result);
                }
                else if (CoDeSysDeviceHelper.IsNextoPlcDevice(result.PlcIdentification))
                {
                    CreateNextoProject(project, result);
                }
                else
                {
                    CreateNonNextoProject(project, result);
                }
            }
            catch (Exception exception)
            {
                // The exception is saved to a crash file and rethrown with throw; so the original
                // stack trace is kept.
                CrashReport.AutoSaveExceptionFile(exception);
                throw;
            }
            finally
            {
                // Runs on success and on failure inside the try, but not for the earlier null
                // returns (failed creation, cancel, declined overwrite).
                AP.Deps.BehavioralHooks.SendWizardProjectCompleted(this);
            }

            return project;
        }

        #endregion
        #region Private
        /// <summary>
        /// The resource comment becomes the first line, via {1}, and the interface format's own {0}
        /// receives the name. Example: name "X" with comment "(* c *)" gives "(* c *)\n" followed
        /// by the interface for X. An empty or missing comment uses the bare interface.
        /// </summary>
        private void CreateProgram(string name, string commentName, IPSNode folderNode)
        {
            var comment = Oem.GetString(commentName);
            string implementation = string.IsNullOrEmpty(comment) ? string.Format(CultureInfo.InvariantCulture, ProductInformationInfo.DefaultPrgInterface, name) : string.Format(CultureInfo.InvariantCulture, "{1}\n" + ProductInformationInfo.DefaultPrgInterface, name, comment);

            Guid pouGuid = Guid.NewGuid();
            PouHelper.CreatePou(folderNode, pouGuid, name, implementation, string.Empty);
        }

        private static void CreateProgram(IPSNode parentNode, Guid pouGuid, string pouName, IImplementationObjectFactory implementationFactory, WizardOptions options, string pouComment)
        {
            // MainPrg gets its own interface text; every other name uses the default interface.
            bool isMainPrg = pouName == "MainPrg";
            string interfaceEditor = isMainPrg ? ProductInformationInfo.MainPrgInterface : ProductInformationInfo.DefaultPrgInterface;
            if (!string.IsNullOrEmpty(pouComment))
            {
                interfaceEditor = pouComment + "\n" + interfaceEditor;
            }

            // The comment is prepended before formatting, so it becomes part of the format string;
            // {0} receives pouName.
            string implementation = string.Format(CultureInfo.InvariantCulture, interfaceEditor, pouName);

            (IImplementationObject implementationObject, Action afterCreation) = GetImplementation();

            PouHelper.CreatePou(parentNode, pouGuid, pouName, implementation, implementationObject, afterCreation);

            (IImplementationObject, Action) GetImplementation()
            {
                if (isMainPrg)
                {
                    var stImplementation = PouHelper.CreateSTImplementationObject();

                    return (stImplementation, () => SetMainPrgImplementation(stImplementation));
                }

                if (pouName == "ProtPrg")
                {
                    var stImplementation = PouHelper.CreateSTImplementationObject();

                    // ProtPrg text depends only on CPU redundancy, captured from options when the
                    // lambda is created.
                    string implementationContent = options.IsCpuRedundancyEnabled ? ProductInformationInfo.ProtPrgImplementationCpuRedundancy : ProductInformationInfo.ProtPrgImplementation;

                    return (stImplementation, () => stImplementation.TextDocument.Text = implementationContent);
                }

                // Any other name uses the supplied factory and needs no follow-up action.
                return (implementationFactory.Create(), null);
            }

            // Precedence is cluster redundancy, then CPU redundancy, then _isHadronDevice, then
            // the default text. Only the default text is further edited for special variables.
            void SetMainPrgImplementation(ISTImplementationObject stImplementation)
            {
                if (options.IsClusterRedundancyEnable)
                {
                    stImplementation.TextDocument.Text = ProductInformationInfo.MainPrgImplementationCpuRedundancy;
                }
                else if (options.IsCpuRedundancyEnabled)
                {
                    stImplementation.TextDocument.Text = ProductInformationInfo.XtormMainPrgImplementationCpuRedundancy;
                }
                else if (_isHadronDevice)
                {
                    stImplementation.TextDocument.Text = ProductInformationInfo.XtormMainPrgImplementation;
                }
                else
                {
                    stImplementation.TextDocument.Text = ProductInformationInfo.MainPrgImplementation;
                    // The default text holds a {2} placeholder for a program call. When special
                    // variables are unsupported, the whole "{2}();\n" line is removed; otherwise
                    // {2} becomes SpecialVariablesPrg, producing "SpecialVariablesPrg();".
                    bool isHandleSpecialVarsNotSupported = options.IsSelectedTargetFieldbusHead 
                                                           || !SpecialVariablesHelper.IsSupportSpecialVariables(options.PlcIdentification);
                    if (isHandleSpecialVarsNotSupported)
                    {
                        stImplementation.TextDocument.Text = stImplementation.TextDocument.Text.Replace("{2}();\n", string.Empty);
                    }
                    else
                    {
                        stImplementation.TextDocument.Text = stImplementation.TextDocument.Text.Replace("{2}", "SpecialVariablesPrg");
                    }
                }
            }
        }

        /// <summary>
        /// Writes booleans as "TRUE"/"FALSE": invariant bool text "True" upper-cased. A null
        /// connector or a missing parameter is skipped silently. The three later parameters are
        /// written only when enableNET is true; otherwise they keep their current values.
        /// </summary>
        internal static void OptionsPlugDevice_IEC(IConnector conn, bool enableNET, bool enableRedundancy = false, bool enableSwitch = false, bool failureMode = false)
        {
            if (conn != null)
            {
                var prop = ParameterHelper.GetConnectorParameter(16L, conn);
                if (prop != null)
                {
                    prop.Value = enableNET.ToString(CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
                }

                if (enableNET)
                {
                    prop = ParameterHelper.GetConnectorParameter(6L, conn);
                    if (prop != null)
                    {
                        prop.Value = enableRedundancy.ToString(CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
                    }

                    prop = ParameterHelper.GetConnectorParameter(15L, conn);
                    if (prop != null)
                    {
                        prop.Value = enableSwitch.ToString(CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
                    }

                    prop = ParameterHelper.GetConnectorParameter(17L, conn);
                    if (prop != null)
                    {
                        prop.Value =
                            failureMode.ToString(CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Predicate used to select the connector whose parameter is edited in
        /// CreateFieldbusMasterDevices.
        /// </summary>
        internal static bool IEC_NetworksMod(IConnector connector)
        {
            return connector.ModuleType == 92;
        }

        /// <summary>
        /// Devices are chained: each one is created under the previous one, not as siblings.
        /// Example: [A, B] under the PLC puts A under the PLC and B under A, and returns B's guid.
        /// An empty list returns the incoming parentGuid unchanged.
        /// </summary>
        private Guid CreateFieldbusMasterDevices(int projectHandle, IDeviceIdentification target, Guid parentGuid, List<NewDeviceData> devices, int comNumber = 1, bool isLANA = true)
        {
            foreach (NewDeviceData device in devices)
            {
                var fieldbusHeadDevice = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, parentGuid, device.DeviceIdentification, device.Name, default(Guid));
                var deviceStub = Stubber.ToStub(fieldbusHeadDevice);
                // The checks run in order and only the first match updates parameters; the Modbus
                // checks apply only when none of the module-type checks matched.
                if (Devicer.IsDevice(deviceStub, 92))
                {
                    var editor = new DeviceEditor(deviceStub);
                    // Parameter 9206 on the connector matched by IEC_NetworksMod receives the port
                    // number as text, such as "2" for COM2.
                    editor.TryModifyAndSaveObject(x => DeviceParameterHelper.SetValue((DeviceEditor)x, IEC_NetworksMod, 9206L, comNumber.ToString(CultureInfo.InvariantCulture)));
                }
                else if (Devicer.IsDevice(deviceStub, 110))
                {
                    // isLANA is false only for the LANB call, letting the updater tell the two LAN
                    // ports apart.
                    UpdateEthernetParameters.UpdateWelderaParameters(deviceStub, target, isLANA);
                }
                else if (Devicer.IsDevice(deviceStub, 64))
                {
                    UpdateEthercatMasterParameters.UpdateParameterEthercat(deviceStub, target);
                }
                else if (ModbusTcpMasterParameterUpdater.IsModbusTcpMaster(deviceStub))
                {
                    ModbusTcpMasterParameterUpdater.UpdateParameters(deviceStub);
                }
                else if (ModbusComPortParameterUpdater.IsModbusComPort(deviceStub))
                {
                    ModbusComPortParameterUpdater.UpdateParameters(deviceStub);
                }
                
                // Moving the parent to the device just created is what produces the chain.
                parentGuid = fieldbusHeadDevice.MetaObject.ObjectGuid;
            }
            return parentGuid;
        }

        /// <summary>
        /// The first device's type decides the handling for the whole list, and all slaves are
        /// siblings under parentGuid. For type 91, parameter 9100 on module-type-91 connectors gets
        /// 1, 2, 3… per device. For type 25, parameter id 0 on module-type-25 connectors gets 0, 1,
        /// 2…. Other types, and an empty list, get no parameter edits.
        /// </summary>
        private static void CreateFieldbusSlavesDevices(int projectHandle, Guid parentGuid, List<NewDeviceData> devices)
        {
            bool isETC = devices.Count > 0 ? devices[0].DeviceIdentification.Type == 91 : false;
            bool isCAN = devices.Count > 0 ? devices[0].DeviceIdentification.Type == 25 : false;
            int count = (isETC) ? 1 : 0;
            long parameterId = (isETC) ? 9100 : 0;
            int moduleType = (isETC) ? 91 : 25;

            foreach (NewDeviceData device in devices)
            {
                var fieldbusDevice = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, parentGuid, device.DeviceIdentification, device.Name, default(Guid));
                if (isETC || isCAN)
                {
                    // The stub is fetched again by guid from the object manager before the device
                    // is edited and saved.
                    new DeviceEditor(AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, fieldbusDevice.MetaObject.ObjectGuid)).TryModifyAndSaveObject(
                        editor => DeviceParameterHelper.SetValue((DeviceEditor)editor,
                        connector => connector.ModuleType == moduleType,
                        parameterId, count.ToString(CultureInfo.InvariantCulture)));
                    // Incremented only for edited devices, so numbering follows list order.
                    count++;
                }
            }
        }

        /// <summary>
        /// Only UserPrg, StartPrg and MainPrg have services; other names are ignored. It is called
        /// with a pre-generated guid before the POU exists.
        /// </summary>
        private static void AddPreventModification(string pouName, int projectHandle, Guid objectGuid)
        {
            if (PouServices.TryGetValue(pouName, out IObjectService service))
            {
                service.AddPreventModification(projectHandle, objectGuid);
            }
        }

        /// <summary>
        /// Relies on _projectHandle and _applicationObjectGuid already being set.
        /// </summary>
        private IPSNode CreateFolder(string folderName)
        {
            return FolderHelper.CreateFolder(_projectHandle, _applicationObjectGuid, folderName);
        }

        private WizardOptions OpenWizardForm()
        {
            // The filter is built from two fixed identifiers and passed to the form with the
            // redundant profile.
            VeltebexDeviceFilter redundantFilter = new VeltebexDeviceFilter(new[] { 0x1000, 0x1006 });

            using (WizardForm wizardForm = new WizardForm())
            {
                wizardForm.LoadWizard(redundantFilter, true, Oem.Profiles.RedundantProfile);
                // Previously stored options are restored before showing, so the form opens with
                // the last accepted choices for the current IsConverter mode.
                wizardForm.Options = StorageHelper.RestoreWizardOptions(IsConverter);
                if (wizardForm.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
                {
                    return null;
                }
                WizardOptions result = wizardForm.Options;
                IsClusterRedundant = wizardForm.Options.IsClusterRedundancyEnable;
                // A result without a PLC is dropped and not stored, so the next run restores the
                // previous options.
                if (result.PlcIdentification == null)
                {
                    return null;
                }
                StorageHelper.StoreWizardOptions(result);
                return result;
            }
        }

        /// <summary>
        /// Reads the default value of a CPU connector parameter and writes it as the interval of
        /// the task named "Configuration" through a modifiable copy. The CPU is looked up in the
        /// primary project, while the task is found through _projectHandle.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private void SetConfigurationTaskInterval()
        {
            var configurationTask = ObjectMgrHelper.FindObject<ITaskObject>(_projectHandle, task => task.Name == "Configuration");
            if (configurationTask != null)
            {
                var currentTask = ObjectMgrHelper.GetObjectToModify(configurationTask.MetaObject) as ITaskObject;
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
                var cpuParameter = ParameterHelper.GetConnectorParameter(2231369735L, ParameterHelper.GetMasterToolConnector(cpu));
                currentTask.Interval = cpuParameter.DefaultValue;
                AP.Deps.ObjectMgr.SetObject(currentTask.MetaObject, true, null);
            }
        }

        /// <summary>
        /// The factory is instantiated only to read its TypeGuid attribute and Name; the object
        /// itself is created by the registered factory behind that guid.
        /// </summary>
        private IObject CreateObjectToApplication<T>() where T : IObjectFactory, new()
        {
            T factory = new T();
            Guid factoryGuid = TypeGuidAttribute.FromObject(factory).Guid;
            return CreateObjectToApplication(factoryGuid, factory.Name);
        }

        private IObject CreateObjectToApplication(Guid objFactoryGuid, string objName, Action<IObject> afterCreatedCallback = null)
        {
            return CoDeSysDeviceHelper.CreateAndAddObjectToProject(objFactoryGuid, null, _projectHandle, _applicationObjectGuid, objName, afterCreatedCallback);
        }

        /// <summary>
        /// The name comes from the registered factory's Name property.
        /// </summary>
        private IObject CreateObjectToApplication(Guid objFactoryGuid, Action<IObject> afterCreatedCallback = null)
        {
            var objFactory = AP.Deps.ObjectMgr.ObjectFactoryManager.GetFactory(objFactoryGuid);
            return CreateObjectToApplication(objFactoryGuid, objFactory.Name, afterCreatedCallback);
        }

        /// <summary>
        /// The POU guid is generated first so prevent-modification can be registered under it
        /// before the POU is created. A Task wizard object also gets a task: kind, priority and
        /// interval come from its defaults, with the interval text split into value and unit. The
        /// task calls the program and is added under _taskConfigObjectGuid.
        /// </summary>
        private void CreateProgram(IWizardObject wizardObject, IImplementationObjectFactory implementationFactory, IEnumerator<IExternalEventInfo> externalInterruptions, WizardOptions options, IPSNode folderNode)
        {
            Guid pouGuid = Guid.NewGuid();
            AddPreventModification(wizardObject.ProgramName, _projectHandle, pouGuid);

            ProjectWizard.CreateProgram(folderNode, pouGuid, wizardObject.ProgramName, implementationFactory, options, Oem.GetString(wizardObject.PouComment));

            if (wizardObject is Task wizardObjectTask)
            {
                ITaskObject task = AP.Deps.ObjectMgr.ObjectFactoryManager.GetFactory(TaskObjectFactoryGuid).Create() as ITaskObject;
                task.KindOf = wizardObjectTask.TaskType.DefaultValue;
                task.Priority = wizardObjectTask.Priority.DefaultValue.ToString(CultureInfo.InvariantCulture);
                string taskInterval = string.Empty;
                string intervalUnit = string.Empty;

                CommonCode.GetIntervalAndUnit(wizardObjectTask.GetInterval().DefaultValue.ToString(CultureInfo.InvariantCulture), out taskInterval, out intervalUnit);

                task.Interval = taskInterval;
                task.IntervalUnit = intervalUnit;


                // Each external-event task consumes the next entry of the shared enumerator. Once
                // it is exhausted or null, later external-event tasks get no event name.
                if (task.KindOf == KindOfTask.ExternalEvent && externalInterruptions != null && externalInterruptions.MoveNext())
                {
                    task.ExternalEvent = externalInterruptions.Current.Name;
                }

                task.POUs.Add(task.CreatePOU(wizardObjectTask.ProgramName));

                AP.Deps.ObjectMgr.AddObject(_projectHandle, _taskConfigObjectGuid, Guid.NewGuid(), task, wizardObjectTask.TaskName, -1);
            }
        }

        #endregion
        #region Variables

        /// <summary>
        /// Static so the static CreateProgram can read it; its value is shared by every wizard
        /// instance in the process.
        /// </summary>
        private static bool _isHadronDevice;
        private Guid _applicationObjectGuid;
        private Guid _taskConfigObjectGuid;
        private int _projectHandle;

        /// <summary>
        /// These hold "True" and "False" as bool.ToString produces them, not the upper-case form
        /// written to connector parameters.
        /// </summary>
        private readonly static string TrueValue = true.ToString(CultureInfo.InvariantCulture);

        private readonly static string FalseValue = false.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Maps program names to the services that register prevent-modification;
        /// AddPreventModification looks names up here.
        /// </summary>
        private readonly static IReadOnlyDictionary<string, IObjectService> PouServices = new Dictionary<string, IObjectService>()
        {
            { "UserPrg", ProjectProgramming.UserPrgPouService },
            { "StartPrg", ProjectProgramming.StartPrgPouService },
            { "MainPrg", ProjectProgramming.MainPrgPouService }
        };
        #endregion
        /// <summary>
        /// The readwrite symbol attribute applies to every variable later added to this empty
        /// global block.
        /// </summary>
        private const string GvlHMICode = "{attribute 'symbol' := 'readwrite'}\nVAR_GLOBAL\nEND_VAR";
        private const string SysEventsFolder = "SystemEvents";
    }
}
