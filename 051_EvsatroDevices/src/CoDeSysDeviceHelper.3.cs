namespace Evsatro.Devices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Application;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.NavigatorControl;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.Utilities;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using AP = _3S.ElreVia.DeviceObject.AP;
    using BF = CodeBase.Extensions.MetaObjectStubExtension;
    using CFG = Evsatro.Devices.Configurations.Helpers.ParameterHelper;
    using DSUB = Evsatro.Devices.DeviceData.DevicesBase;
    using MOH = Evsatro.Utilities.ObjectMgrHelper;
    using OMEX = CodeBase.Extensions.ObjectManagerExtension;
    using RedundancyHelper = Evsatro.Devices.Configurations.Helpers.RedundancyHelper;
    using TaskConfig = _3S.ElreVia.TaskConfig;

    /// <summary>
    /// Class with static methods to use on device.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
    public static class CoDeSysDeviceHelper
    {
        /// <summary>
        /// Constant with limit of number of IO modules of CPU to copy operation.
        /// </summary>
        public const int NumLimitOfModulesToCopy = 1;

        /// <summary>
        /// Constant for CPU Connector Modulo.
        /// </summary>
        public const int CPUConnectorModuleType = 63030;

        /// <summary>
        /// List that contain ids of cpu that's accepted.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "This is in correct casing.")]
        public static readonly ReadOnlyCollection<string> ListCPUAccept = new ReadOnlyCollection<string>(new string[]
        {
            NX3020.DeviceIdentificationId,
            NX3030.DeviceIdentificationId,
        });

        /// <summary>
        /// Diagnostic variable type name.
        /// </summary>
        private const string DiagnosticVarTypeName = "DiagnosticVarType";

        /// <summary>
        /// DiagSizeAllocation value.
        /// </summary>
        private const string DiagSizeAllocation = "DiagSizeAllocation";

        /// <summary>
        /// Default value for limit of IO modules of the CPU.
        /// </summary>
        private const int DefaultLimitOfIOModules = 128;

        /// <summary>
        /// Regular expression to extract the type name of a custom item.
        /// </summary>
        private static readonly Regex TypeNameRegex = new Regex(">(.+)<", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Device factory, used to get only instance of <see cref="_3S.CoDeSys.Core.Objects.IObjectFactory"/>.
        /// </summary>
        private static IObjectFactory _deviceFactory = null;

        /// <summary>
        /// Indicates if a cut operation is in progress.
        /// </summary>
        private static bool isCutting;

        /// <summary>
        /// Indicates if a Pasting operation paste an object.
        /// </summary>
        private static bool isPasting;

        /// <summary>
        /// Indicates if a redo was requested.
        /// </summary>
        private static bool isRedo;

        /// <summary>
        /// Check if project will be build.
        /// </summary>
        private static bool building;

        /// <summary>
        /// Check if device is updating.
        /// </summary>
        private static bool isUpdateDevice;

        /// <summary>
        /// Indicates if project is open and invalid.
        /// </summary>
        private static bool isInvalidProject;

        /// <summary>
        /// Gets or sets a value indicating whether code is being generated.
        /// </summary>
        /// <value>If is generete code.</value>
        public static bool IsGenerateCode { get; set; }

        /// <summary>
        /// Gets first User task in project, or <see cref="System.Guid.Empty"/>.
        /// </summary>
        /// <value>Guid of the task.</value>
        public static Guid GetFirstUserTaskInProject
        {
            get
            {
                //// Test for primary project if (project == null) -> return
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project != null)
                {
                    int projectHandle = project.Handle;
                    var allObjects = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                    foreach (Guid item in allObjects)
                    {
                        IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, item);
                        if (typeof(TaskConfig.ITaskConfigObject).IsAssignableFrom(metaObject.ObjectType))
                        {
                            foreach (Guid subObjectGuid in metaObject.SubObjectGuids)
                            {
                                IMetaObjectStub subObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, subObjectGuid);
                                // The first task returned is the first one that is visible in the
                                // navigator. Hidden Modbus, configuration and PID tasks are
                                // skipped according to the options.
                                if (CoDeSysDeviceHelper.DocumentFilterCallBack(null, subObject, null))
                                {
                                    return subObject.ObjectGuid;
                                }
                            }
                        }
                    }
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Check if user can save the project.
        /// </summary>
        /// <value>True - Yes can save, False otherwise.</value>
        public static bool CanSaveProject
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                // While an OEM command is executing, saving is always refused, before any license
                // check is made.
                bool isCommandExecuting = Convert.ToBoolean((SystemInstances.Engine as IEngine3).OEMCustomization.GetValue("IsCommandExecuting", "IsLoginOriginalCommandExecuting"), CultureInfo.InvariantCulture);
                if (project == null || isCommandExecuting)
                {
                    return false;
                }

                bool isOriginalCommandExecuting = project.ActiveApplication == Guid.Empty;
                // Saving is also allowed when there is no active application or when running
                // without a user interface, even if the CPU fails the license check.
                return IsCpuCompatibleToLicense() || isOriginalCommandExecuting || IsNoUI;
            }
        }

        /// <summary>
        /// Indicates if the application was opened in silent mode.
        /// </summary>
        public static bool IsNoUI
        {
            get
            {
                return new CommandLine().ContainsSwitch("noUI");
            }
        }

        /// <summary>
        /// Gets a value indicating whether is logged in a.
        /// </summary>
        /// <value>If is logged.</value>
        public static bool IsLoggedIn
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                // Without a primary project this is false.
                return project != null && project.ActiveApplication != Guid.Empty && SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn;
            }
        }

        /// <summary>
        /// Gets a value indicating whether gets is cutting.
        /// </summary>
        /// <value>If is in the process of cutting.</value>
        public static bool IsCutting
        {
            get
            {
                return isCutting;
            }

            set
            {
                isCutting = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is pasting.
        /// </summary>
        /// <value>Indicate if it is in the process of pasting.</value>
        public static bool IsPasting
        {
            get
            {
                return isPasting;
            }

            set
            {
                isPasting = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether redo.
        /// </summary>
        /// <value>Indicate if it is in the process of redo.</value>
        public static bool IsRedo
        {
            get
            {
                return isRedo;
            }

            set
            {
                isRedo = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is building.
        /// </summary>
        /// <value>Building.</value>
        public static bool Building
        {
            get
            {
                return building;
            }

            set
            {
                building = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is updating device.
        /// </summary>
        /// <value>Updating device.</value>
        public static bool IsUpdateDevice
        {
            get
            {
                return isUpdateDevice;
            }

            set
            {
                isUpdateDevice = value;
            }
        }

        /// <summary>
        /// Gets bool value indicating the Simulation Mode.
        /// </summary>
        /// <value>Simulation Mode.</value>
        public static bool IsSimulationMode
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project != null)
                {
                    IDeviceObject cpu = CodeBase.DeviceHelper.GetPlcDevice(project.Handle, false);
                    if (cpu != null)
                    {
                        return (cpu as IDeviceObject4).SimulationMode;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is opening a invalid project.
        /// </summary>
        /// <value>If is opening invalid project.</value>
        public static bool IsInvalidProject
        {
            get
            {
                return isInvalidProject;
            }

            set
            {
                isInvalidProject = value;
            }
        }

        /// <summary>
        /// Gets device guid object of the project.
        /// </summary>
        /// <value>The guid of device.</value>
        public static System.Guid ActiveAppObjectGuid
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project == null)
                {
                    return Guid.Empty;
                }

                return project.ActiveApplication;
            }
        }

        /// <summary>
        /// Gets a device factory.
        /// </summary>
        /// <value>Factory instance.</value>
        private static IObjectFactory Factory
        {
            get
            {
                if (_deviceFactory == null)
                {
                    // The factory is created once and cached. If creation fails, the cache stays
                    // null and creation is retried on the next access.
                    _deviceFactory =
                        ComponentManager.Singleton.InstanceFactory.TryCreateInstance<IObjectFactory>(CodeBase.Guids.ObjectGuids.DeviceObjectFactoryGuid);
                }

                return _deviceFactory;
            }
        }

        /// <summary>
        /// Get number of IO modules supported by CPU.
        /// </summary>
        /// <returns>Number for IO modules supported by CPU.</returns>
        public static int NumberLimitOfIOModules()
        {
            return CoDeSysDeviceHelper.NumberLimitOfIOModules(null);
        }

        /// <summary>
        /// Gets the limit of IO modules of the CPU device.
        /// </summary>
        /// <returns>The limit of modules per CPU.</returns>
        /// <param name='plcId'>IdentificationDevice of the type of CPU will be inserted. Or <c>null</c> if the CPU exists the goal is to checks the limit of modules in the project.</param>
        public static int NumberLimitOfIOModules(IDeviceIdentification plcId)
        {
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                // When plcId is given, a fresh CPU is built only to read its connector parameters.
                // Otherwise the project's CPU is used.
                IDeviceObject plcDevice = plcId != null ? CreateCpuDeviceByTargetId(plcId) : GetCpuDevice(primaryProject.Handle);
                if (plcDevice != null)
                {
                    foreach (IConnector connector in plcDevice.Connectors)
                    {
                        var maxNumModule = CFG.GetConnectorParameter(2147675040L, connector) as IParameter15;
                        if (maxNumModule != null)
                        {
                            // Max of IO modules number.
                            int numModules;
                            // A value that is missing or not an integer falls back to 128 modules.
                            numModules = int.TryParse(maxNumModule.Value, out numModules) ? numModules : DefaultLimitOfIOModules;
                            return numModules;
                        }
                    }
                }
                else if (plcId != null)
                {
                    // This branch is reached only when a CPU could not be created from the target
                    // id. It then reads the same parameter from the repository description of the
                    // matching CPU.
                    string id = CoDeSysDeviceHelper.GetCpuIdByTargetId(plcId.Id);
                    foreach (IDeviceDescription deviceDescription in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
                    {
                        if (deviceDescription.DeviceIdentification.Id.Equals(id))
                        {
                            foreach (IConnector connectors in deviceDescription.Connectors)
                            {
                                var maxNumModule = CFG.GetConnectorParameter(2147675040L, connectors) as IParameter15;
                                if (maxNumModule != null)
                                {
                                    int numModules;
                                    numModules = int.TryParse(maxNumModule.Value, out numModules) ? numModules : DefaultLimitOfIOModules;
                                    return numModules;
                                }
                            }
                        }
                    }
                }

                // With a project present, 128 is returned whenever no limit parameter is found.
                // Without a project, -1 is returned.
                return DefaultLimitOfIOModules;
            }

            return -1;
        }

        /// <summary>
        /// Get a guid of task by task.
        /// </summary>
        /// <param name="taskName">Name of the task.</param>
        /// <returns>Guid of the.</returns>
        public static Guid GetTaskGuidByName(string taskName)
        {
            //// Test for primary project if (project == null) -> return
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                int projectHandle = project.Handle;
                var allObjects = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                foreach (Guid item in allObjects)
                {
                    IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, item);
                    if (typeof(TaskConfig.ITaskConfigObject).IsAssignableFrom(metaObject.ObjectType))
                    {
                        foreach (Guid subObjectGuid in metaObject.SubObjectGuids)
                        {
                            IMetaObjectStub subObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, subObjectGuid);
                            if (subObject.Name.Equals(taskName))
                            {
                                return subObject.ObjectGuid;
                            }
                        }
                    }
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Gets address of IEC.
        /// </summary>
        /// <param name="isInput">True if is a input, otherwise for output.</param>
        /// <param name="baseType">Type of the address.</param>
        /// <param name="nextDevObjId">Device ID used for get the next address.</param>
        /// <returns>String IEC Address.</returns>
        public static string GetNextIECAddress(bool isInput, char baseType, Guid nextDevObjId)
        {
            //// Test for primary project if (project == null) -> return
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                // The search starts at byte 0 of the input or output area and only moves forward.
                // The returned address is the byte after the highest end of any manually mapped
                // parameter below 81920.
                IecVariable iec = new IecVariable(isInput ? "%IB0" : "%QB0");
                ChannelType channelType = isInput ? ChannelType.Input : ChannelType.Output;

                var deviceStubs = OMEX.GetAllDevicesAsStub(
                        SystemInstances.ObjectMgr,
                        primaryProject.Handle);
                foreach (IMetaObjectStub deviceStub in deviceStubs)
                {
                    string id = BF.GetProperty<IDeviceProperty>(deviceStub).DeviceIdentification.Id;

                    // The device the address is being computed for is skipped so that its own
                    // current mapping is not counted. Modbus devices are skipped entirely.
                    if (deviceStub.ObjectGuid != nextDevObjId && !DSUB.ModbusDataBase.IsModbusDeviceId(id))
                    {
                        var connectors = BF.ToObject<IDeviceObject>(deviceStub, false).Connectors.Cast<IConnector>();
                        foreach (IConnector connector in connectors)
                        {
                            var hostParameters = connector.HostParameterSet.Cast<IParameter>();
                            foreach (IParameter parameter in hostParameters)
                            {
                                if (parameter.ChannelType == channelType)
                                {
                                    // Automatically addressed parameters are ignored, except
                                    // NX4000 inputs, which are always counted.
                                    if ((!parameter.IoMapping.AutomaticIecAddress) || ((isInput == true && id == NX4000.DeviceIdentificationId)))
                                    {
                                        // The end of a parameter is taken from its deepest last
                                        // sub-element, which is assumed to hold the highest
                                        // address.
                                        IecVariable lastUsedAddress = new IecVariable(GetLastDataElement(parameter).IoMapping.IecAddress);
                                        // This is the byte-addressed last byte of that element.
                                        // For example, a %IW10 element with 2 bytes ends at byte
                                        // 11, so the next free byte is 12.
                                        IecVariable lastIoMappingAddress = new IecVariable(lastUsedAddress.Location, 'B', lastUsedAddress.Address + lastUsedAddress.SizeInBytes() - 1);

                                        // Only addresses beyond the current one and below the local I/O range are taken.
                                        if (lastIoMappingAddress.Address >= iec.Address && lastIoMappingAddress.Address < 81920)
                                        {
                                            iec = lastIoMappingAddress + 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The byte address is then converted to the requested base type, for example 'W'
                // for a word.
                iec.ChangeSize(baseType);
                return iec.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Call back to filter documents to be hide on solution tree.
        /// </summary>
        /// <param name="control">The navigator control calling this callback.</param>
        /// <param name="metaObject">The stub of the device found.</param>
        /// <param name="data">Sended data.</param>
        /// <returns>True if allowed, False otherwise.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is used by a interface.")]
        public static bool DocumentFilterCallBack(
            INavigatorControl control,
            IMetaObjectStub metaObject,
            object data)
        {
            if (IsModbusTask(metaObject))
            {
                return ConfigurationOptions.ShowModbusTask.Value;
            }

            if (IsConfigurationTask(metaObject))
            {
                return ConfigurationOptions.ShowConfigurationTask.Value;
            }

            if (IsPidTask(metaObject))
            {
                return ConfigurationOptions.ShowPidTask.Value;
            }

            if (IsNextoBus(metaObject))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the device is compatible with the license.
        /// </summary>
        /// <param name="device">The device object.</param>
        /// <returns>True -  If Is compatible false otherwise.</returns>
        public static bool IsDeviceCompatibleToLicense(IDeviceObject device)
        {
            return device != null &&
                   LicensePermissions.IsDeviceCompatibleToLicense(device.DeviceIdentification.Id);
        }

        /// <summary>
        /// For the primary project, check if the device CPU is compatible with license.
        /// </summary>
        /// <returns>True -  If Is compatible false otherwise.</returns>
        public static bool IsCpuCompatibleToLicense()
        {
            return IsCpuCompatibleToLicense(SystemInstances.Engine.Projects.PrimaryProject);
        }

        /// <summary>
        /// For a specific project check if the device CPU is compatible with full license.
        /// </summary>
        /// <param name="project">The device platform project.</param>
        /// <returns>True -  If Is compatible false otherwise.</returns>
        public static bool IsCpuCompatibleToLicense(IProject project)
        {
            if (project == null)
            {
                return false;
            }

            // A project without an active application is treated as compatible.
            if (project.ActiveApplication == Guid.Empty)
            {
                return true;
            }

            // If a Nexto PLC device, than checks the device version and its license restriction.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle))
            {
                return CoDeSysDeviceHelper.IsDeviceCompatibleToLicense(CoDeSysDeviceHelper.GetCpuDevice(project.Handle));
            }

            // If not a Nexto PLC device, than checks if there is any PLC device
            // and, if so, allows it.
            if (CodeBase.DeviceHelper.HasPlcDevice(project.Handle))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the device is compatible with the license.
        /// </summary>
        /// <param name="devDesc">The device description object.</param>
        /// <returns>True -  If Is compatible false otherwise.</returns>
        public static bool IsDeviceCompatibleToLicense(IDeviceDescription devDesc)
        {
            return LicensePermissions.IsDeviceCompatibleToLicense(devDesc.DeviceIdentification.Id);
        }

        /// <summary>
        /// Create a device with specified <paramref name="deviceIdent"/>.
        /// </summary>
        /// <param name="deviceIdent">The device to create.</param>
        /// <returns>Instance of created device.</returns>
        public static IDeviceObject CreateDevice(IDeviceIdentification deviceIdent)
        {
            string[] data = new string[] { deviceIdent.Type.ToString(CultureInfo.InvariantCulture), deviceIdent.Id, deviceIdent.Version };
            return Factory.Create(data) as IDeviceObject;
        }

        /// <summary>
        /// Create a device with specified <paramref name="deviceIdent"/>.
        /// </summary>
        /// <param name="deviceIdent">The device to create.</param>
        /// <returns>Instance of created device.</returns>
        public static IDeviceObject CreateDevice(IModuleIdentification deviceIdent)
        {
            string[] data = new string[] { deviceIdent.Type.ToString(CultureInfo.InvariantCulture), deviceIdent.Id, deviceIdent.Version, deviceIdent.ModuleId };
            return Factory.Create(data) as IDeviceObject;
        }

        /// <summary>
        /// Create a new device.
        /// </summary>
        /// <param name="type">The device type.</param>
        /// <param name="id">The device id.</param>
        /// <param name="version">The device version.</param>
        /// <returns>The created device.</returns>
        public static IDeviceObject CreateDevice(string type, string id, string version)
        {
            string[] data = new string[] { type, id, version };
            return Factory.Create(data) as IDeviceObject;
        }

        /// <summary>
        /// Create a new module.
        /// </summary>
        /// <param name="type">The module type.</param>
        /// <param name="id">The module id.</param>
        /// <param name="version">The module version.</param>
        /// <param name="moduleId">The module moduleId.</param>
        /// <returns>The created device.</returns>
        public static IDeviceObject CreateModule(string type, string id, string version, string moduleId)
        {
            string[] data = new string[] { type, id, version, moduleId };
            return Factory.Create(data) as IDeviceObject;
        }

        /// <summary>
        /// Create and insert the device in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="parentDeviceId">The parent device id.</param>
        /// <param name="deviceIdent">The device identification.</param>
        /// <param name="deviceName">The name of the device to be inserted.</param>
        /// <returns>The instance of the device added.</returns>
        public static IDeviceObject CreateAndAddDeviceToProject(int projectHandle, Guid parentDeviceId, IDeviceIdentification deviceIdent, string deviceName = "")
        {
            return CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, parentDeviceId, deviceIdent, deviceName, Guid.Empty);
        }

        /// <summary>
        /// Create and insert the device in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="parentDeviceId">The parent device id.</param>
        /// <param name="deviceIdent">The device identification.</param>
        /// <param name="deviceName">The name of the device to be inserted.</param>
        /// <param name="deviceGuid">Optional requested guid.</param>
        /// <returns>The instance of the device added.</returns>
        public static IDeviceObject CreateAndAddDeviceToProject(
                                   int projectHandle,
                                   Guid parentDeviceId,
                                   IDeviceIdentification deviceIdent,
                                   string deviceName,
                                   Guid deviceGuid = default(Guid))
        {
            // An empty guid means "pick one", so a new guid is generated and the caller can still
            // read the object back under it.
            deviceGuid = deviceGuid == Guid.Empty ? Guid.NewGuid() : deviceGuid;
            IDeviceObject result = CreateDevice(deviceIdent);
            AddDeviceToProject(projectHandle, parentDeviceId, deviceGuid, deviceName, result);

            // The device is read back from the object manager rather than returned as created, so
            // the caller gets the stored instance.
            return SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid).Object as IDeviceObject;
        }

        /// <summary>
        /// Create and insert the module in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="parentDeviceId">The parec device id.</param>
        /// <param name="deviceIdent">The device identification.</param>
        /// <param name="deviceName">The name of the device to be inserted.</param>
        /// <param name="moduleGuid">Optional requested guid.</param>
        /// <returns>The instance of the module added.</returns>
        public static IDeviceObject CreateAndAddDeviceToProject(
                                   int projectHandle,
                                   Guid parentDeviceId,
                                   IModuleIdentification deviceIdent,
                                   string deviceName,
                                   Guid moduleGuid = default(Guid))
        {
            Guid newGuid = moduleGuid == Guid.Empty ? Guid.NewGuid() : moduleGuid;

            IDeviceObject plcObject = CreateDevice(deviceIdent);
            CoDeSysDeviceHelper.AddDeviceToProject(projectHandle, parentDeviceId, newGuid, deviceName, plcObject);

            return SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, newGuid).Object as IDeviceObject;
        }

        /// <summary>
        /// Add the specific device to the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="parentDeviceId">The parent device id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceObject">The device.</param>
        /// <returns>Name of the device added.</returns>
        public static string AddDeviceToProject(
           int projectHandle,
           Guid parentDeviceId,
           Guid deviceId,
           string deviceName,
           IDeviceObject deviceObject)
        {
            // Without a name, one is derived from the device info. A given name is made unique,
            // and cleaned into an IEC identifier only when suffixing cannot make it one.
            if (string.IsNullOrEmpty(deviceName))
            {
                deviceName = GetObjectName(deviceObject.DeviceInfo, projectHandle);
            }
            else
            {
                deviceName = CreateUniqueIdentifier(projectHandle, deviceName);
            }

            SystemInstances.ObjectMgr.AddObject(projectHandle, parentDeviceId, deviceId, (IObject)deviceObject, deviceName, -1);
            // ObjectCreated must follow AddObject because it receives the id under which the
            // object was stored.
            Factory.ObjectCreated(projectHandle, deviceId);

            return deviceName;
        }

        /// <summary>
        /// Create and add object to the project.
        /// </summary>
        /// <param name="factoryId">The guid of factory that will be create the object.</param>
        /// <param name="objectParams">The object data.</param>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <param name="parentId">The device id.</param>
        /// <param name="objName">Object name.</param>
        /// <param name="afterCreatedCallback">Optional callback to execute after object creation and before add.</param>
        /// <returns>Instance of the object added.</returns>
        public static IObject CreateAndAddObjectToProject(
            Guid factoryId,
            string[] objectParams,
            int projectHandle,
            Guid parentId,
            string objName,
            Action<IObject> afterCreatedCallback = null)
        {
            return CreateAndAddObjectToProject(
                factoryId,
                objectParams,
                projectHandle,
                parentId,
                objName,
                true,
                afterCreatedCallback);
        }

        /// <summary>
        /// Create and add object to the project.
        /// </summary>
        /// <param name="factoryId">The guid of factory that will be create the object.</param>
        /// <param name="objectParams">The object data.</param>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <param name="parentId">The device id.</param>
        /// <param name="objName">Object name.</param>
        /// <param name="callObjectCreated">Indicates if the factory must call ObjectCreated at the end of this operation.</param>
        /// <param name="afterCreatedCallback">Optional callback to execute after object creation and before add.</param>
        /// <returns>Instance of the object added.</returns>
        public static IObject CreateAndAddObjectToProject(
            Guid factoryId,
            string[] objectParams,
            int projectHandle,
            Guid parentId,
            string objName,
            bool callObjectCreated,
            Action<IObject> afterCreatedCallback = null)
        {
            IObjectFactory objectFactory = ComponentManager.Singleton.InstanceFactory.TryCreateInstance<IObjectFactory>(factoryId);
            if (objectFactory != null)
            {
                var result = objectParams == null ? objectFactory.Create() : objectFactory.Create(objectParams);
                if (afterCreatedCallback != null)
                {
                    // The callback runs before the object is added, so it can still change the
                    // unsaved object.
                    afterCreatedCallback(result);
                }

                Guid id = SystemInstances.ObjectMgr.AddObject(projectHandle, parentId, Guid.NewGuid(), result, objName, -1);

                if (callObjectCreated)
                {
                    objectFactory.ObjectCreated(projectHandle, id);
                }

                return SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, id).Object;
            }

            return null;
        }

        /// <summary>
        /// Create a object and add to the project.
        /// </summary>
        /// <param name="factoryId">The guid of factory.</param>
        /// <param name="objectParams">The parameters of the object.</param>
        /// <param name="project">The project.</param>
        /// <param name="objName">The object name.</param>
        public static void CreateAndAddObjectToApplication(
            Guid factoryId,
            string[] objectParams,
            IProject project,
            string objName)
        {
            IObjectFactory objectFactory = ComponentManager.Singleton.InstanceFactory.TryCreateInstance<IObjectFactory>(factoryId);
            if (objectFactory != null)
            {
                var result = objectParams == null ? objectFactory.Create() : objectFactory.Create(objectParams);

                Guid id = SystemInstances.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), result, objName, -1);

                objectFactory.ObjectCreated(project.Handle, id);
            }
        }

        /// <summary>
        /// Gets the real internal Diagnostics Size of a device from its incomplete internal size.
        /// </summary>
        /// <param name="device">The device object.</param>
        /// <returns>Internal diagnostics size.</returns>
        public static int GetInternalDiagnosticsSize(IDeviceObject device)
        {
            int result = 0;

            // This assumes the device has at least one connector. If several custom items carry
            // the name, the last one wins, and a non-numeric type name throws.
            for (int i = 0; i < device.Connectors[0].CustomItems.Count; i++)
            {
                if (device.Connectors[0].CustomItems[i].Name == CoDeSysDeviceHelper.DiagSizeAllocation)
                {
                    result = Convert.ToInt32(CoDeSysDeviceHelper.GetVarTypeName(device.Connectors[0].CustomItems[i]).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                }
            }

            return result;
        }

        /// <summary>
        /// Get correct full name of the device.
        /// </summary>
        /// <param name="parentName">Parent device name.</param>
        /// <param name="expression">Original expression.</param>
        /// <returns>Right full name expression.</returns>
        public static string GetCorrectCompleteNameVar(string parentName, string expression)
        {
            var exp = expression;
            if (exp.Contains(parentName + "."))
            {
                // Every occurrence of the parent prefix is removed before exactly one is added
                // back. For example, "P.P.x" with parent "P" becomes "P.x".
                while (exp.Contains(parentName + "."))
                {
                    exp = exp.Replace(parentName + ".", string.Empty);
                }
            }

            return parentName + "." + exp;
        }

        /// <summary>
        /// Get sub modules connected to the given device.
        /// </summary>
        /// <param name="device">The device to get sub-devices connected.</param>
        /// <returns>The enumeration of connected sub modules.</returns>
        public static IEnumerable<IDeviceObject> GetConnectedSubModules(IDeviceObject device)
        {
            foreach (Guid childGuid in ((IObject)device).MetaObject.SubObjectGuids)
            {
                IDeviceObject childDevice = SystemInstances.ObjectMgr.GetObjectToRead(((IObject)device).MetaObject.ProjectHandle, childGuid).Object as IDeviceObject;
                if (childDevice != null && childDevice.DeviceIdentification as IModuleIdentification != null)
                {
                    yield return childDevice;
                }
            }
        }

        /// <summary>
        /// Gets a name for given device.
        /// </summary>
        /// <param name="info">Object that contain informations for device to use.</param>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <returns>Final name.</returns>
        public static string GetObjectName(IDeviceInfo info, int projectHandle)
        {
            return CoDeSysDeviceHelper.CreateUniqueIdentifier(projectHandle, CreateInstanceNameBase(info as IDeviceInfo2));
        }

        /// <summary>
        /// Create a unique identifier name to project.
        /// </summary>
        /// <param name="projectHandle">Projectto be used to check name of the device.</param>
        /// <param name="baseName">Suggested identifier name.</param>
        /// <returns>The final unique name to be use.</returns>
        public static string CreateUniqueIdentifier(int projectHandle, string baseName)
        {
            if (!string.IsNullOrEmpty(baseName))
            {
                IToken token;
                string firstCandidate = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", baseName, baseName.EndsWith("_", StringComparison.OrdinalIgnoreCase) ? string.Empty : "_", "01");
                SystemInstances.LanguageModelMgr.CreateScanner(firstCandidate, false, false, false, false).GetNext(out token);
                if (token.Type != TokenType.Identifier)
                {
                    baseName = CoDeSysDeviceHelper.BuildIecIdentifier(baseName);
                }
            }

            var result = baseName;
            int i = 1;

            // Suffixes count up from _01, then _02, and so on. A base name that already ends in
            // "_" gets no extra underscore. A name that suffixing cannot make a valid identifier
            // is first rebuilt as an IEC identifier.
            while (!CoDeSysDeviceHelper.CheckUniqueIdentifier(projectHandle, result))
            {
                result = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", baseName, baseName.EndsWith("_", StringComparison.OrdinalIgnoreCase) ? string.Empty : "_", i.ToString(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'));
                i++;
            }

            return result;
        }

        /// <summary>
        /// Gets the first (or the root) device of a given device object.
        /// </summary>
        /// <param name="projectHandle">The device project Handle.</param>
        /// <param name="objectId">The device object id.</param>
        /// <returns>The first (or root) device of the device.</returns>
        public static IMetaObjectStub GetTargetDeviceForGivenObjectId(int projectHandle, Guid objectId)
        {
            // The stub chain is climbed to the root object, which is returned only if it is a
            // device. Guids that no longer exist return null instead of throwing.
            if (objectId.Equals(Guid.Empty))
            {
                return null;
            }

            try
            {
                IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                if (metaObject.ParentObjectGuid.Equals(Guid.Empty))
                {
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                    {
                        return metaObject;
                    }

                    return null;
                }

                return CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, metaObject.ParentObjectGuid);
            }
            catch (InvalidObjectGuidException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets parent device by category.
        /// </summary>
        /// <param name="parentCategory">The parent category.</param>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="objectId">The device id.</param>
        /// <returns>The designated category's device.</returns>
        public static IDeviceObject GetParentDevice(int parentCategory, int projectHandle, Guid objectId)
        {
            // Walks up from the object itself, so the object is returned when it already has the
            // category.
            while (objectId != Guid.Empty && SystemInstances.ObjectMgr.ExistsObject(projectHandle, objectId))
            {
                IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId);
                IDeviceObject device = metaObject.Object as IDeviceObject;
                if ((device != null) && DeviceCategories.HasCategory(device.DeviceInfo.Categories, parentCategory))
                {
                    return device;
                }

                objectId = metaObject.ParentObjectGuid;
            }

            return null;
        }

        /// <summary>
        /// Find an object by its type and target.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="targetId">The target id.</param>
        /// <param name="objectType">The object type.</param>
        /// <returns>The meta object for object related to the target.</returns>
        public static IMetaObjectStub FindObjectInProject(int projectHandle, Guid targetId, Type objectType)
        {
            var objectIds = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
            foreach (Guid objectId in objectIds)
            {
                IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                if (objectType.IsAssignableFrom(metaObject.ObjectType))
                {
                    IMetaObjectStub target = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, metaObject.ObjectGuid);
                    if (target != null && targetId.Equals(target.ObjectGuid))
                    {
                        return metaObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Check if a given identifier is unique in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="identifier">The identifier to check.</param>
        /// <returns>Indicates if the <paramref name="identifier"/> is unique.</returns>
        public static bool CheckUniqueIdentifier(int projectHandle, string identifier)
        {
            return CheckUniqueIdentifier(projectHandle, identifier, Guid.Empty);
        }

        /// <summary>
        /// Get data type name from internal diagnostic parameters.
        /// </summary>
        /// <param name="connector">Connector object.</param>
        /// <returns>Data type name.</returns>
        public static string GetVarTypeName(IConnector connector)
        {
            foreach (ICustomItem custom in connector.CustomItems)
            {
                if (custom.Name.Equals(DiagnosticVarTypeName, StringComparison.Ordinal))
                {
                    Match match = TypeNameRegex.Match(custom.Data);
                    if (match.Success)
                    {
                        return match.Groups[1].Value.Trim(new char[] { ' ', '\r', '\n' });
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the var type name of this data element.
        /// </summary>
        /// <param name="dataElement">The data element.</param>
        /// <param name="index">The index.</param>
        /// <returns>Name of the var type.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is more relevant here.")]
        public static string GetVarTypeName(IDataElement dataElement, int index)
        {
            Match match = TypeNameRegex.Match(dataElement.CustomItems[index].Data);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim(new char[] { ' ', '\r', '\n' });
            }

            return string.Empty;
        }

        /// <summary>
        /// Get name of the var type of a Custom.
        /// </summary>
        /// <param name="custom">Custom instance.</param>
        /// <returns>Type name of the <see cref="ICustomItem"/>.</returns>
        public static string GetVarTypeName(ICustomItem custom)
        {
            Match match = TypeNameRegex.Match(custom.Data);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim(new char[] { ' ', '\r', '\n' });
            }

            return string.Empty;
        }

        /// <summary>
        /// Get size in bytes according to the size of current variable type.
        /// </summary>
        /// <param name="connector">Connector to get the type of the var.</param>
        /// <returns>Size in bytes.</returns>
        public static int GetVarSize(IConnector connector)
        {
            switch (CoDeSysDeviceHelper.GetVarTypeName(connector))
            {
                case "BYTE":
                case "SINT":
                case "USINT":
                    return 1;
                case "WORD":
                case "INT":
                case "UINT":
                    return 2;
                case "DWORD":
                case "DINT":
                case "UDINT":
                    return 4;
                case "LWORD":
                case "LINT":
                case "ULINT":
                case "LREAL":
                    return 8;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Get the Cpu Device.
        /// </summary>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <returns>The cpu device.</returns>
        public static IDeviceObject GetCpuDevice(int projectHandle)
        {
            IMetaObjectStub primaryCpu = RedundancyHelper.GetPrimaryCpu(projectHandle);
            if (primaryCpu != null)
            {
                return SystemInstances.ObjectMgr.GetObjectToRead(primaryCpu.ProjectHandle, primaryCpu.ObjectGuid).Object as IDeviceObject;
            }

            return CoDeSysDeviceHelper.GetFirstDeviceByCategory(projectHandle, 43000, false);
        }

        /// <summary>
        /// Verify existence of a nexto PLC device in project.
        /// </summary>
        /// <param name="project">The project to search for the PLC device.</param>
        /// <returns>True - If the device exists, false otherwise.</returns>
        public static bool HasNextoPlcDevice(IProject project)
        {
            return project != null && CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle);
        }

        /// <summary>
        /// Verify existence of a nexto PLC device in project.
        /// </summary>
        /// <param name="projectHandle">The project to search for the PLC device.</param>
        /// <returns>True - If the device exists, false otherwise.</returns>
        public static bool HasNextoPlcDevice(int projectHandle)
        {
            return CoDeSysDeviceHelper.GetNextoPlcDeviceStub(projectHandle) != null;
        }

        /// <summary>
        /// Check whether the device description is from a Nexto PLC.
        /// </summary>
        /// <param name="deviceDescription">The object to be tested.</param>
        /// <returns>Indicates whether the object is from a Nexto PLC.</returns>
        public static bool IsNextoPlcDevice(IDeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
            {
                return false;
            }

            return CoDeSysDeviceHelper.IsNextoPlcDevice(deviceDescription.DeviceIdentification);
        }

        /// <summary>
        /// Check whether the device object is from a Nexto PLC.
        /// </summary>
        /// <param name="deviceStub">The object to be tested.</param>
        /// <returns>Indicates whether the object is from a Nexto PLC.</returns>
        public static bool IsNextoPlcDevice(IMetaObjectStub deviceStub)
        {
            return CoDeSysDeviceHelper.IsNextoPlcDevice(CodeBase.DeviceHelper.GetDeviceIdentification(deviceStub));
        }

        /// <summary>
        /// Check whether the device device identification is from a Nexto PLC.
        /// </summary>
        /// <param name="deviceIdentification">The object to be tested.</param>
        /// <returns>Indicates whether the object is from a Nexto PLC.</returns>
        public static bool IsNextoPlcDevice(IDeviceIdentification deviceIdentification)
        {
            var vendorId = CodeBase.DeviceHelper.GetDeviceVendorId(deviceIdentification);
            return DeviceBuilder.TargetVendorIds.Contains(vendorId);
        }

        /// <summary>
        /// Get the description of a plc device of the specific version.
        /// </summary>
        /// <param name="id">The id of the device.</param>
        /// <param name="version">The version of the device.</param>
        /// <returns>The device description.</returns>
        public static IDeviceDescription GetPlcDeviceByVersion(string id, string version)
        {
            if (version == null)
            {
                return null;
            }

            var factory = ComponentManager.Singleton;
            IDeviceRepository repository = (IDeviceRepository)factory.InstanceFactory.GetSystemInstance<IDeviceRepository>();
            var allDescriptions = repository.GetAllDevices().Cast<IDeviceDescription>();
            IDeviceDescription[] potentialDeviceDescriptions = allDescriptions.ToArray();

            var matches = potentialDeviceDescriptions.Where((device) =>
                        {
                            // Only descriptions of type 4096 with an exact id and version match
                            // are accepted.
                            return device.DeviceIdentification.Id == id && device.DeviceIdentification.Type == 4096 &&
                                    device.DeviceIdentification.Version == version;
                        });
            return matches.FirstOrDefault();
        }

        /// <summary>
        /// Retrieves the Meta object of the Nexto PLC device in the specified project.
        /// </summary>
        /// <param name="projectHandle">The project to search for the PLC device.</param>
        /// <returns>Meta object of the Nexto PLC device if there is one, <c>null</c> otherwise.</returns>
        public static IMetaObjectStub GetNextoPlcDeviceStub(int projectHandle)
        {
            IMetaObjectStub metaObject = CodeBase.DeviceHelper.GetPlcDeviceStub(projectHandle);
            if (!CoDeSysDeviceHelper.IsNextoPlcDevice(metaObject))
            {
                return null;
            }

            return metaObject;
        }

        /// <summary>
        /// Gets the Nexto PLC device of the specified project.
        /// </summary>
        /// <param name="projectHandle">The project to search for the PLC device.</param>
        /// <param name="isToModify">if set to <c>true</c> [is to modify].</param>
        /// <returns>The Nexto PLC device if there is one, <c>null</c> otherwise.</returns>
        public static IDeviceObject GetNextoPlcDevice(int projectHandle, bool isToModify = false)
        {
            IMetaObjectStub metaObject = CoDeSysDeviceHelper.GetNextoPlcDeviceStub(projectHandle);
            if (metaObject != null)
            {
                return BF.ToObject<IDeviceObject>(metaObject, isToModify);
            }

            return null;
        }

        /// <summary>
        /// Gets the Nexto PLC device of the specified project.
        /// </summary>
        /// <param name="project">The project to search for the PLC device.</param>
        /// <param name="isToModify">if set to <c>true</c> [is to modify].</param>
        /// <returns>The Nexto PLC device if there is one, <c>null</c> otherwise.</returns>
        public static IDeviceObject GetNextoPlcDevice(IProject project, bool isToModify = false)
        {
            if (project != null)
            {
                return CoDeSysDeviceHelper.GetNextoPlcDevice(project.Handle, isToModify);
            }

            return null;
        }

        /// <summary>
        /// Get the IDeviceObject description with the given projectHandle and GUID.
        /// </summary>
        /// <param name="projectHandle">Handle of a project within the application.</param>
        /// <param name="deviceGuid">GUID of a device within the project.</param>
        /// <returns>The IDeviceObject specified by projectHandle and deviceGuid.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "This is valid in our case.")]
        public static IDeviceObject GetDevice(int projectHandle, Guid deviceGuid)
        {
            if (!SystemInstances.ObjectMgr.ExistsObject(projectHandle, deviceGuid))
            {
                return null;
            }

            IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid);
            if (metaObject != null)
            {
                return metaObject.Object as IDeviceObject;
            }

            return null;
        }

        /// <summary>
        /// Gets the device device based on its.
        /// </summary>
        /// <param name="projectHandle">The project handle where the device will be search for.</param>
        /// <param name="deviceName">The name of the device.</param>
        /// <returns>The device with the name <code>deviceName</code>, returns <code>null</code> if not found.</returns>
        public static IDeviceObject GetDeviceByName(int projectHandle, string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName))
            {
                throw new ArgumentException("The 'deviceName' cann't be null or empty.", nameof(deviceName));
            }

            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject == null || primaryProject.Handle != projectHandle)
            {
                return null;
            }

            return MOH.FindObjectByStub<IDeviceObject>(projectHandle, (IMetaObjectStub stub) =>
                                {
                                    return string.CompareOrdinal(stub.Name, deviceName) == 0;
                                });
        }

        /// <summary>
        /// Gets the first device in the project according to its <see cref="DeviceCategories"/>.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="category">The device category.</param>
        /// <param name="isToModify">if set to <c>true</c> indicates this device to modify.</param>
        /// <returns>First device found (or <c>null</c> if none found).</returns>
        public static IDeviceObject GetFirstDeviceByCategory(int projectHandle, int category, bool isToModify = false)
        {
            IDeviceObject result = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, category).FirstOrDefault();
            if (result != null && isToModify)
            {
                return (IDeviceObject)SystemInstances.ObjectMgr.GetObjectToModify(((IObject)result).MetaObject).Object;
            }

            return result;
        }

        /// <summary>
        /// Count the number of Devices in the device hierarchy.
        /// </summary>
        /// <param name="projectHandle">Device project handle.</param>
        /// <param name="category">Device category to be count.</param>
        /// <returns>Number of devices found.</returns>
        public static int CountDevices(int projectHandle, int category)
        {
            return MOH.CountObjects<IDeviceObject>(projectHandle, (IDeviceObject match) =>
            {
                return DeviceCategories.HasCategory(match.DeviceInfo.Categories, category);
            });
        }

        /// <summary>
        /// Gets a list of registered device configurations.
        /// If configuration is not null then only a list with config is returned.
        /// </summary>
        /// <typeparam name="T">The type of device to get.</typeparam>
        /// <param name="configuration">The configuration to be retrieved or None for all.</param>
        /// <returns>The IEnumerable of Device Data class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "T parameter is realy necessary.")]
        public static IEnumerable GetDevices<T>(DeviceData.Configuration configuration)
            where T : class
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                int handle = project.Handle;
                IEnumerable<DeviceData.Configuration> configurations;

                if (configuration != null)
                {
                    configurations = new[] { configuration };
                }
                else
                {
                    configurations = DeviceData.Configuration.GetAvailableConfigurations(project.Handle);
                }

                foreach (var config in configurations)
                {
                    foreach (DSUB.DeviceDataBase device in (IEnumerable<DSUB.DeviceDataBase>)config)
                    {
                        if (device is T)
                        {
                            yield return device;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the IO Module in a project according to a given category.
        /// </summary>
        /// <param name="projectHandle">The project's handle.</param>
        /// <param name="category">The IO module category to search for.</param>
        /// <returns>The IO modules of a specific kind.</returns>
        public static IEnumerable<IDeviceObject> GetDevicesByCategory(int projectHandle, int category)
        {
            if (!_3S.ElreVia.DeviceObject.AP.ObjectManager.ExistsProject(projectHandle))
            {
                yield break;
            }

            var deviceType = typeof(IDeviceObject);
            // The category and all its descendants are sorted so that BinarySearch can be used. A
            // device is yielded once, at its first matching category.
            List<int> descendents = new List<int>(DeviceCategories.GetCategoryDescendents(category));
            descendents.Add(category);
            descendents.Sort();

            IEnumerable<Guid> allDevices = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
            foreach (Guid objectId in allDevices)
            {
                IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                if (deviceType.IsAssignableFrom(metaObject.ObjectType))
                {
                    var device = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
                    // Hidden devices are never returned, and the first match in
                    // GetFirstDeviceByCategory skips them too.
                    if (!(device is IHiddenObject))
                    {
                        foreach (var deviceCategory in device.DeviceInfo.Categories)
                        {
                            if (descendents.BinarySearch(deviceCategory) >= 0)
                            {
                                yield return device;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the first device by device id.
        /// </summary>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <param name="deviceId">The id of the device.</param>
        /// <returns>The device or <c>null</c> if no device was found.</returns>
        public static IDeviceObject GetFirstDeviceById(int projectHandle, string deviceId)
        {
            IEnumerator<IDeviceObject> enumerator = GetDevicesById(projectHandle, deviceId).GetEnumerator();
            if (!enumerator.MoveNext())
            {
                return null;
            }

            return enumerator.Current;
        }

        /// <summary>
        /// Gets the devices by its device id.
        /// </summary>
        /// <param name="projectHandle">The project's handle.</param>
        /// <param name="deviceId">The device id to search for.</param>
        /// <returns>The devices of a specific id.</returns>
        public static IEnumerable<IDeviceObject> GetDevicesById(int projectHandle, string deviceId)
        {
            var deviceType = typeof(IDeviceObject);
            var objectIds = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
            foreach (Guid objectId in objectIds)
            {
                IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                if (deviceType.IsAssignableFrom(metaObject.ObjectType))
                {
                    var device = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
                    if (device.DeviceIdentification.Id == deviceId)
                    {
                        yield return device;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the newest device description.
        /// </summary>
        /// <param name="type">The type of the device.</param>
        /// <param name="id">The id of the device.</param>
        /// <returns>The device description.</returns>
        public static IDeviceDescription GetNewestDeviceDescription(int type, string id)
        {
            return CodeBase.DeviceHelper.GetNewestDeviceDescription(type, id);
        }

        /// <summary>
        /// Gets the newest device identification from a device.
        /// </summary>
        /// <param name="deviceType">The scope frame type, which will be search for device registered to this frame.</param>
        /// <param name="deviceId">Indicate the device versionId to be search for.</param>
        /// <returns>Newest device identification  if there is one, <c>null</c> otherwise.</returns>
        public static IDeviceIdentification GetNewestDeviceIdentification(int deviceType, string deviceId)
        {
            if (!string.IsNullOrEmpty(deviceId))
            {
                IDeviceDescription device = CoDeSysDeviceHelper.GetNewestDeviceDescription(deviceType, deviceId);
                return device == null ? null : device.DeviceIdentification;
            }

            return null;
        }

        /// <summary>
        /// Check if this device has NX5000 module.
        /// </summary>
        /// <param name="device">The device object.</param>
        /// <returns>If has NX5000 module.</returns>
        public static bool HasNX5000(IDeviceObject device)
        {
            if (device.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets to true or false the Hot Swap Support parameter of the IO modules.
        /// </summary>
        /// <param name="projectHandle">The device project handle.</param>
        public static void SetHotSwapSupport(int projectHandle)
        {
            foreach (IDeviceObject jetDevice in GetDevicesByCategory(projectHandle, 41000))
            {
                ModuleBase mbaseModule = DeviceBuilder.FindDeviceById(jetDevice.DeviceIdentification.Id) as ModuleBase;

                if (mbaseModule != null)
                {
                    // If the device family is "Jet" (IO family).
                    if (mbaseModule.Family.Equals(DeviceCategories.JetFamilyId))
                    {
                        IConnector connector = CodeBase.Extensions.ConnectorCollectionExtension.GetConnector(jetDevice.Connectors, "Nexto.CYTATRO");
                        // Only Jet modules whose CYTATRO connector carries the hot-swap parameter are
                        // touched. Hot swap is turned on when the project has an NX4000 and off
                        // otherwise.
                        if (connector.HostParameterSet.Contains(2147488000L))
                        {
                            CodeBase.DeviceBinding.DeviceEditorWrapper jetWrapper = new CodeBase.DeviceBinding.DeviceEditorWrapper(projectHandle, ((IObject)jetDevice).MetaObject.ObjectGuid);
                            try
                            {
                                IConnector masterConnector = CFG.GetMasterToolConnector(jetWrapper.GetDeviceObject(false));
                                CodeBase.DeviceBinding.ParameterReference hotSwapSupport =
                                    new CodeBase.DeviceBinding.ParameterReference(
                                        jetWrapper.ProjectHandle,
                                        jetWrapper.ObjectGuid,
                                        masterConnector.ConnectorId,
                                        2147488000L);

                                IParameter hotSwapParameter = connector.HostParameterSet.GetParameter(2147488000L);

                                if (CoDeSysDeviceHelper.HasNX4000(projectHandle))
                                {
                                    if (hotSwapParameter.Value == "FALSE")
                                    {
                                        jetWrapper.SetDataElementValue("TRUE", hotSwapSupport);
                                    }
                                }
                                else
                                {
                                    if (hotSwapParameter.Value == "TRUE")
                                    {
                                        jetWrapper.SetDataElementValue("FALSE", hotSwapSupport);
                                    }
                                }
                            }
                            finally
                            {
                                // The wrapper is saved even when setting the value throws.
                                jetWrapper.Save(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if this device has NX4000 module.
        /// </summary>
        /// <param name="projectHandle">Handle project.</param>
        /// <returns>If has NX4000 module.</returns>
        public static bool HasNX4000(int projectHandle)
        {
            foreach (var device in CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 44000))
            {
                if (device.DeviceIdentification.Id == NX4000.DeviceIdentificationId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if this device has NX4010 module.
        /// </summary>
        /// <param name="device">The device object.</param>
        /// <returns>If has NX4010 module.</returns>
        public static bool HasNX4010(IDeviceObject device)
        {
            if (device.DeviceIdentification.Id == NX4010.DeviceIdentificationId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get correct the SizeInBits from the variable that has restrictions.
        /// </summary>
        /// <param name="initialAddress">Initial address of the variable.</param>
        /// <param name="sizeInBits">Original size in bits.</param>
        /// <returns>Size in bits with restrictions correct.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Return value parameter in exception case.")]
        public static int GetCountRange(IecVariable initialAddress, long sizeInBits)
        {
            // Returns the number of elements of the address's unit. For example, 64 bits from a
            // byte address gives 8. An unknown unit, or a conversion that overflows, returns the
            // bit count itself.
            try
            {
                if (initialAddress.IsBit)
                {
                    return Convert.ToInt32(sizeInBits);
                }
                else if (initialAddress.IsByte)
                {
                    return Convert.ToInt32(sizeInBits / 8);
                }
                else if (initialAddress.IsWord)
                {
                    return Convert.ToInt32(sizeInBits / 16);
                }
                else if (initialAddress.IsDWord)
                {
                    return Convert.ToInt32(sizeInBits / 32);
                }

                return Convert.ToInt32(sizeInBits);
            }
            catch
            {
                return Convert.ToInt32(sizeInBits);
            }
        }

        /// <summary>
        /// Setup the Redundancy the Devices Memory Area.
        /// </summary>
        /// <param name="target">The target.</param>
        public static void SetupRedundancyDevicesMemoryArea(IMetaObject target)
        {
            // Walks the whole project once to collect the NX4010, NX5001 and NX5000 modules, then
            // lays their I/O and diagnostic areas out back to back, first the inputs from
            // %IB81920, then the outputs from %QB81920, then the diagnostics after the outputs.
            // The order of the steps sets every address, so reordering any block shifts every
            // address after it. The method assumes an NX4010 exists; if none is found, nx4010
            // stays null and the first GetObjectToModify call receives null.
            int input = 0;
            int output = 0;
            List<IMetaObject> metaObjectNX5001 = new List<IMetaObject>();
            List<IMetaObject> metaObjectNX5000 = new List<IMetaObject>();

            // Test primary project not null.
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                int projectHandle = project.Handle;

                IMetaObject nx4010 = null;

                // Retrieve the NX4010, NX5001 and NX5000 modules.
                var objectIds = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                foreach (Guid objectId in objectIds)
                {
                    var metaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId);
                    // Only objects whose first property carries a DeviceIdentification value are
                    // devices for this scan; objects without properties are skipped before
                    // indexing Properties[0].
                    if (metaObject != null && metaObject.Properties.Length != 0 && metaObject.Properties[0].SerializableValueNames.Contains("DeviceIdentification"))
                    {
                        IDeviceIdentification deviceIdentification = (IDeviceIdentification)metaObject.Properties[0].GetSerializableValue("DeviceIdentification");

                        if (deviceIdentification.Id == NX4010.DeviceIdentificationId)
                        {
                            // If more than one NX4010 is present, the last one found wins.
                            nx4010 = metaObject;
                        }

                        if (deviceIdentification.Id == NX5001.DeviceIdentificationId)
                        {
                            metaObjectNX5001.Add(metaObject);
                        }

                        if (deviceIdentification.Id == NX5000.DeviceIdentificationId)
                        {
                            metaObjectNX5000.Add(metaObject);
                        }
                    }
                }

                // Configure input devices addresses.
                IMetaObject localObject = SystemInstances.ObjectMgr.GetObjectToModify(nx4010);
                // Local inputs are pinned to byte 81920, the same bound that GetNextIECAddress
                // treats as the start of the local I/O range, so the two layouts never overlap.
                NX4010Data.SetDigitalInputs(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%IB{0}", 81920)), localObject);
                // Each configuration step is committed with SetObject before the object is taken
                // for modification again, so the next step starts from the saved state rather than
                // from a stale copy.
                SystemInstances.ObjectMgr.SetObject(localObject, true, null);

                localObject = SystemInstances.ObjectMgr.GetObjectToModify(nx4010);
                NX4010Data.SetManualAddress(localObject);
                SystemInstances.ObjectMgr.SetObject(localObject, true, null);

                NX4010Data.GetSizeInBitsInput(localObject);

                // Update last used adderss, with size of input addresses.
                input = UpdateLastUsedAddress(
                            81920,
                            NX4010Data.GetSizeInBitsInput(localObject));

                if (metaObjectNX5001.Count > 0)
                {
                    // Room is always reserved for NumLimitOfModulesToCopy * 4 NX5001 slots, which
                    // is 4 with the current constant. Slots with a real module are configured;
                    // empty slots still advance the address by the size of the first NX5001, so
                    // later modules keep the same addresses however many NX5001 are fitted.
                    for (int numListNX5001 = 0; numListNX5001 < CoDeSysDeviceHelper.NumLimitOfModulesToCopy * 4; numListNX5001++)
                    {
                        if (numListNX5001 < metaObjectNX5001.Count)
                        {
                            // Configure input diagnostic addresses.
                            IMetaObject nx50 = SystemInstances.ObjectMgr.GetObjectToModify(metaObjectNX5001[numListNX5001]);
                            NX5001Data.SetFastDiag(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%IB{0}", input)), nx50);
                            SystemInstances.ObjectMgr.SetObject(nx50, true, null);

                            // Update last used adderss, with size of input addresses.
                            input = UpdateLastUsedAddress(
                                        input,
                                        NX5001Data.GetSizeInBitsFastDiag(nx50));
                        }
                        else
                        {
                            // An empty slot is only sized here and never written. It is read
                            // through the target's project handle.
                            IMetaObject nx5001 = SystemInstances.ObjectMgr.GetObjectToRead(target.ProjectHandle, metaObjectNX5001[0].ObjectGuid);

                            // Update last used adderss, with size of input addresses.
                            input = UpdateLastUsedAddress(
                                        input,
                                        NX5001Data.GetSizeInBitsFastDiag(nx5001));
                        }
                    }
                }

                // Unlike the NX5001 block, the NX5000 input diagnostics reserve no empty slots;
                // only the modules that are present take space.
                foreach (IMetaObject nx5000 in metaObjectNX5000)
                {
                    // Configure input diagnostic addresses.
                    IMetaObject nx50 = SystemInstances.ObjectMgr.GetObjectToModify(nx5000);
                    NX5000Data.SetFastDiag(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%IB{0}", input)), nx50);
                    // The offset is stored as a plain byte number next to the IEC address, and
                    // both must describe the same start.
                    NX5000Data.SetFastDiagOffset(input.ToString(CultureInfo.InvariantCulture), nx50);
                    SystemInstances.ObjectMgr.SetObject(nx50, true, null);

                    // Update last used adderss, with size of input addresses.
                    input = UpdateLastUsedAddress(
                                input,
                                NX5000Data.GetSizeInBitsFastDiag(nx50));
                }

                // Configure output devices addresses.
                localObject = SystemInstances.ObjectMgr.GetObjectToModify(nx4010);
                // Outputs restart at byte 81920 in the %Q area, independent of how far the input
                // layout went.
                NX4010Data.SetDigitalOutputs(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QB{0}", 81920)), localObject);
                SystemInstances.ObjectMgr.SetObject(localObject, true, null);

                // Update last used adderss, with size of output addresses.
                output = UpdateLastUsedAddress(
                            81920,
                            NX4010Data.GetSizeInBitsOutput(localObject));

                // Holds the user-command size of the last configured NX5001. It stays 0 when no
                // NX5001 exists, and then the empty NX5000 slots below take no space.
                int sizeNX5001UserCmd = 0;

                if (metaObjectNX5001.Count > 0)
                {
                    for (int numListNX5001 = 0; numListNX5001 < CoDeSysDeviceHelper.NumLimitOfModulesToCopy * 4; numListNX5001++)
                    {
                        if (numListNX5001 < metaObjectNX5001.Count)
                        {
                            // Configure output diagnostic addresses.
                            IMetaObject nx50 = SystemInstances.ObjectMgr.GetObjectToModify(metaObjectNX5001[numListNX5001]);
                            NX5001Data.SetUserCmd(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QB{0}", output)), nx50);
                            SystemInstances.ObjectMgr.SetObject(nx50, true, null);

                            // Update last used adderss, with size of output addresses.
                            output = UpdateLastUsedAddress(
                                       output,
                                       NX5001Data.GetSizeInBitsUserCmd(nx50));
                            sizeNX5001UserCmd = NX5001Data.GetSizeInBitsUserCmd(nx50);
                        }
                        else
                        {
                            IMetaObject nx5001 = SystemInstances.ObjectMgr.GetObjectToRead(target.ProjectHandle, metaObjectNX5001[0].ObjectGuid);

                            // Update last used adderss, with size of output addresses.
                            output = UpdateLastUsedAddress(
                                       output,
                                       NX5001Data.GetSizeInBitsUserCmd(nx5001));
                        }
                    }
                }

                // Room is always reserved for NumLimitOfModulesToCopy * 6 NX5000 output slots,
                // which is 6 with the current constant. Empty slots are sized with the NX5001
                // user-command size rather than an NX5000 size.
                for (int listSizeNX500 = 0; listSizeNX500 < (CoDeSysDeviceHelper.NumLimitOfModulesToCopy * 6); listSizeNX500++)
                {
                    if (listSizeNX500 < metaObjectNX5000.Count)
                    {
                        // Configure output diagnostic addresses.
                        IMetaObject nx5000 = SystemInstances.ObjectMgr.GetObjectToModify(metaObjectNX5000[listSizeNX500]);
                        NX5000Data.SetUserCmd(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QB{0}", output)), nx5000);
                        NX5000Data.SetUserCmdAddrOffset(output.ToString(CultureInfo.InvariantCulture), nx5000);
                        SystemInstances.ObjectMgr.SetObject(nx5000, true, null);

                        // Update last used adderss, with size of output addresses.
                        output = UpdateLastUsedAddress(
                                output,
                                NX5000Data.GetSizeInBitsUserCmd(nx5000));
                    }
                    else
                    {
                        // Update last used adderss, with size of output addresses.
                        output = UpdateLastUsedAddress(
                                output,
                                sizeNX5001UserCmd);
                    }
                }

                IDeviceObject cpuModule = target.Object as IDeviceObject;
                IParameter param = CFG.GetConnectorParameter(2147483729L, CFG.GetConnector(cpuModule, CoDeSysDeviceHelper.CPUConnectorModuleType));
                IParameter paramSize = CFG.GetConnectorParameter(2147483730L, CFG.GetConnector(cpuModule, CoDeSysDeviceHelper.CPUConnectorModuleType));
                IParameter diagSize = CFG.GetConnectorParameter(2147483732L, CFG.GetConnector(cpuModule, CoDeSysDeviceHelper.CPUConnectorModuleType));

                // Configure size of the addresses.
                if (param != null)
                {
                    // The CPU connector parameter receives the byte where the outputs end.
                    param.Value = output.ToString(CultureInfo.InvariantCulture);
                }

                if (paramSize != null && diagSize != null)
                {
                    IParameter diagSizeParm = diagSize;
                    // The diagnostic size is the output end plus the existing value of the size
                    // parameter. For example, an output end of 82000 and a size of 100 give 82100.
                    // int.Parse throws if that value is not a plain integer.
                    diagSizeParm.Value = (output + int.Parse(paramSize.Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                }

                var plcDevDesc = DeviceData.Configuration.FindDevice(((IObject)CoDeSysDeviceHelper.GetCpuDevice(projectHandle)).MetaObject);

                // Configure the Internal Diagnostics Alocation.
                output = output + plcDevDesc.DiagInfoSize;

                localObject = SystemInstances.ObjectMgr.GetObjectToModify(nx4010);
                IDeviceObject nx4010DevicByObject = nx4010.Object as IDeviceObject;
                // The size passed to the range is read from the unmodified nx4010 object, while
                // the result is written to the modifiable copy.
                NX4010Data.SetDiagAddress(new IecVariableRange('Q', 'B', output, CoDeSysDeviceHelper.GetInternalDiagnosticsSize(nx4010DevicByObject)), localObject);
                SystemInstances.ObjectMgr.SetObject(localObject, true, null);

                output += CoDeSysDeviceHelper.GetInternalDiagnosticsSize(nx4010DevicByObject);

                if (metaObjectNX5001.Count > 0)
                {
                    for (int metaListNX5001 = 0; metaListNX5001 < CoDeSysDeviceHelper.NumLimitOfModulesToCopy * 4; metaListNX5001++)
                    {
                        if (metaListNX5001 < metaObjectNX5001.Count)
                        {
                            IDeviceObject nx5001DevicByObject = metaObjectNX5001[metaListNX5001].Object as IDeviceObject;
                            // NX5001 diagnostics are set directly on the read object, without
                            // GetObjectToModify or SetObject. That differs from the NX4010 and
                            // NX5000 steps.
                            NX5001Data.SetDiagAddress(new IecVariableRange('Q', 'B', output, ProfibusHelper.GetInternalDiagnosticsSizeMaster(nx5001DevicByObject)), nx5001DevicByObject);
                            ProfibusHelper.SetProfibusOffset(nx5001DevicByObject);

                            if (!ProjectUpdate.ProjectUpdate.IsUpdating)
                            {
                                // The slave diagnostic range is fixed at %QB65536 with length 1,
                                // and it is left untouched while a project update is running.
                                NX5001Data.SetDiagAddressSlave(new IecVariableRange('Q', 'B', 65536, 1), nx5001DevicByObject);
                            }

                            output += ProfibusHelper.GetInternalDiagnosticsSizeMaster(nx5001DevicByObject);
                        }
                        else
                        {
                            // An empty NX5001 slot still reserves the master diagnostic size of
                            // the first NX5001, which keeps the NX5000 diagnostics at fixed
                            // addresses.
                            IDeviceObject nxDevicByObject = metaObjectNX5001[0].Object as IDeviceObject;
                            output += ProfibusHelper.GetInternalDiagnosticsSizeMaster(nxDevicByObject);
                        }
                    }
                }

                for (int listMetaNX5000 = 0; listMetaNX5000 < metaObjectNX5000.Count; listMetaNX5000++)
                {
                    IMetaObject nx5000 = SystemInstances.ObjectMgr.GetObjectToModify(metaObjectNX5000[listMetaNX5000]);
                    IDeviceObject nx5000ObjDevice = metaObjectNX5000[listMetaNX5000].Object as IDeviceObject;
                    NX5000Data.SetDiagAddress(new IecVariableRange('Q', 'B', output, CoDeSysDeviceHelper.GetInternalDiagnosticsSize(nx5000ObjDevice)), nx5000);
                    SystemInstances.ObjectMgr.SetObject(nx5000, true, null);

                    output += CoDeSysDeviceHelper.GetInternalDiagnosticsSize(nx5000ObjDevice);
                }
            }
        }

        /// <summary>
        /// Uptade the initial and lastic memory address.
        /// </summary>
        /// <param name="lastUsedAddress">The last address used.</param>
        /// <param name="size">Ending address.</param>
        /// <returns>Last address updated.</returns>
        public static int UpdateLastUsedAddress(int lastUsedAddress, int size)
        {
            // Converts a bit size to bytes with integer division, so any remainder bits are
            // dropped. For example, 81920 plus 20 bits gives 81922.
            return lastUsedAddress + (size / 8);
        }

        /// <summary>
        /// Create a new CPU device according to a given target.
        /// </summary>
        /// <param name="targetIdentification">The target device identification object to create CPU. Can be null to return a base cpu.</param>
        /// <returns>CPU device created if possible, or null in the other case.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Return null in exception case.")]
        public static IDeviceObject CreateCpuDeviceByTargetId(IDeviceIdentification targetIdentification)
        {
            // Returns null when the target has no CPU base. The version is always taken from the
            // target.
            var cpuId = CoDeSysDeviceHelper.GetCpuIdByTargetId(targetIdentification?.Id);
            return cpuId == null ?
                       null :
                       CoDeSysDeviceHelper.CreateDevice(
                           40065.ToString(CultureInfo.InvariantCulture),
                           cpuId,
                           targetIdentification.Version);
        }

        /// <summary>
        /// Returns the cpu device type according to a given target.
        /// </summary>
        /// <param name="targetId">The target device identification object.</param>
        /// <returns>CPU device type if possible, zero otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Return null in exception case.")]
        public static string GetCpuIdByTargetId(string targetId)
        {
            return DeviceBuilder.GetCpuBaseFromTargetId(targetId)?.DeviceId;
        }

        /// <summary>
        /// Gets a value indicating whether the device is targeted by this library.
        /// </summary>
        /// <param name="deviceIdentification">The device identification object.</param>
        /// <returns>True if the device is a target of EVSATRO, False otherwise.</returns>
        public static bool IsDeviceFromEVSATRO(IDeviceIdentification deviceIdentification)
        {
            // Only the first space-separated word of the id is compared with the vendor ids.
            string[] idSplited = deviceIdentification.Id.Trim().Split(' ');
            return Array.IndexOf(DeviceBase.EVSATROVendorIds, idSplited[0]) != -1;
        }

        /// <summary>
        /// Gets a value indicating whether the device has the required version.
        /// </summary>
        /// <param name="deviceObject">The device object, which indicates if it is a EVSATRO device and has a VersionId.</param>
        /// <param name="showWarning">True if show warning when device has a empty version id's. False otherwise.</param>
        /// <returns>True if the version is greater than zero.</returns>
        public static bool IsDeviceVersionCompatible(IDeviceObject deviceObject, bool showWarning)
        {
            if (deviceObject.DeviceIdentification is IModuleIdentification)
            {
                return true;
            }

            // This id is always accepted, without looking for a version parameter.
            if (deviceObject.DeviceIdentification != null && deviceObject.DeviceIdentification.Id == "160E 0001")
            {
                return true;
            }

            IConnector connector = CFG.GetMasterToolConnector(deviceObject);
            IParameter versionId = CFG.GetConnectorParameter(2231369730L, connector);
            if (versionId == null)
            {
                if (showWarning)
                {
                    VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.LibraryBrowserFactory_MissingVersionParameter, deviceObject.DeviceIdentification.Id));
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets all known Hardware devices.
        /// </summary>
        /// <returns>All known hardware devices.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public static IEnumerable<IDeviceDescription> GetRelevantDevices()
        {
            var repository = (IDeviceRepository)ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>();
            foreach (IDeviceDescription desc in repository.GetAllDevices())
            {
                if (CoDeSysDeviceHelper.IsDeviceFromEVSATRO(desc.DeviceIdentification))
                {
                    yield return desc;
                }
            }
        }

        /// <summary>
        /// If possible, opens <see cref="IEditorView"/> of a DiagramEditorFactory
        /// which belongs to the target of the given device.
        /// </summary>
        /// <param name="projectHandle">The Handle of the Project of the Device.</param>
        /// <param name="objectId">The ObjectId of a Device.</param>
        /// <returns>Editor of a <see cref="IEditorView"/>, otherwise null.</returns>
        public static IEditorView OpenDiagramEditorIfNeeded(int projectHandle, Guid objectId)
        {
            if (objectId.Equals(Guid.Empty))
            {
                return null;
            }

            IMetaObjectStub targetStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, objectId);
            if (targetStub == null)
            {
                return null;
            }

            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(projectHandle))
            {
                return null;
            }

            // Search for already open editor.
            IView[] views = SystemInstances.Engine.Frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid);
            if (views != null)
            {
                foreach (IView view in views)
                {
                    IEditorView editorView = view.Control as IEditorView;
                    // This assumes every view of this factory hosts an IEditorView. An editor
                    // already open on the root device is reused instead of opening a second one.
                    if (editorView.Editor.ProjectHandle.Equals(projectHandle))
                    {
                        if (editorView.Editor.ObjectGuid.Equals(targetStub.ObjectGuid))
                        {
                            return editorView;
                        }
                    }
                }
            }

            return SystemInstances.Engine.Frame.OpenEditorView(
                                                     targetStub,
                                                     CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid);
        }

        /// <summary>
        /// Get a given POU Guid.
        /// </summary>
        /// <param name="pouName">The POU name to find the guid.</param>
        /// <returns>The POU Guid requested or Guid.Empty.</returns>
        public static Guid GetPouGuid(string pouName)
        {
            var objectIds = SystemInstances.ObjectMgr.GetAllObjects(SystemInstances.Engine.Projects.PrimaryProject.Handle);
            foreach (Guid objectId in objectIds)
            {
                IPOUObject pou = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, objectId).Object as IPOUObject;
                if (pou != null && ((IObject)pou).MetaObject.Name.Equals(pouName))
                {
                        return ((IObject)pou).MetaObject.ObjectGuid;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Adds a default gateway if no gateway exists.
        /// </summary>
        public static void AddGatewayDefault()
        {
            // CoDeSys needs one gateway.
            IGateway[] gateway = SystemInstances.OnlineMgr.GetGateways();
            if (gateway != null)
            {
                if (gateway.Length == 0)
                {
                    IGatewayDriver[] gateways = SystemInstances.OnlineMgr.GetGatewayDrivers();
                    // This assumes at least one gateway driver exists. Only the first driver is
                    // used, and only when it supports creating parameters.
                    IGatewayDriver2 local = gateways[0] as IGatewayDriver2;
                    if (local != null)
                    {
                        IGatewayParams param = local.CreateParams();
                        SystemInstances.OnlineMgr.AddGateway("Gateway-1", local.DriverGuid, param);
                    }
                }
            }
        }

        /// <summary>
        /// Force open all important tabs in the IDE.
        /// </summary>
        /// <param name="prg">Name of the prg to be open.</param>
        public static void OpenTabs(string prg)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            var pou = CoDeSysDeviceHelper.GetPouGuid(prg);
            if (pou != Guid.Empty)
            {
                SystemInstances.Engine.Frame.OpenEditorView(SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, pou), Guid.Empty);
            }

            IMetaObjectStub cpuStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, project.ActiveApplication);
            SystemInstances.Engine.Frame.OpenEditorView(cpuStub, Guid.Empty);
            SystemInstances.Engine.Frame.OpenEditorView(cpuStub, CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid);
        }

        /// <summary>
        /// Sets the always update variables flag for CYTATRO devices.
        /// </summary>
        /// <param name="projectHandle">The device project handle.</param>
        /// <param name="objectId">The device identification.</param>
        public static void SetAlwaysUpdateVariablesForCYTATRO(int projectHandle, Guid objectId)
        {
            var objectImported = SafetySupport.Plugin.SystemInstances.ObjectsImported;
            // Imported objects keep their mapping setting.
            if (objectImported != null && objectImported.IsObjectImported(projectHandle, objectId))
            {
                return;
            }

            IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
            if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
            {
                IDeviceObject device = MOH.GetObject(metaObject) as IDeviceObject;

                IDeviceProperty prop = ((IObject)device).MetaObject.Properties[0] as IDeviceProperty;
                // Devices of type 65 are excluded. The read copy is checked first, and only when a
                // change is needed is a modifiable copy fetched and saved.
                if (prop != null && prop.DeviceIdentification != null && prop.DeviceIdentification.Type != 65)
                {
                    IConnector11 master = CFG.GetMasterToolConnector(device) as IConnector11;
                    if (master != null && !master.AlwaysMapping)
                    {
                        IDeviceObject deviceClone = MOH.GetObjectToModify(metaObject) as IDeviceObject;
                        master = CFG.GetMasterToolConnector(deviceClone) as IConnector11;
                        master.AlwaysMapping = true;
                        SystemInstances.ObjectMgr.SetObject(((IObject)deviceClone).MetaObject, true, null);
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the device object is an I/O module.
        /// </summary>
        /// <param name="deviceObject">The device object to be checked.</param>
        /// <returns>True, if the object is an I/O module, false otherwise.</returns>
        public static bool IsIoModule(IDeviceObject deviceObject)
        {
            if (deviceObject == null)
            {
                return false;
            }

            return DeviceCategories.IsDescendetCategory(
                                        deviceObject.DeviceInfo.Categories,
                                        41000);
        }

        /// <summary>
        /// Create a base name for an instance name based on name and instance name prefix.
        /// This indentifier must be valid in IEC 61131-3.
        /// </summary>
        /// <param name="info">The structure with information about the device.</param>
        /// <returns>A communicaster indentifier.</returns>
        private static string CreateInstanceNameBase(IDeviceInfo2 info)
        {
            // A null info passes this test and then throws on info.Name.
            if (info != null && info.DefaultInstanceName != null)
            {
                return CoDeSysDeviceHelper.BuildIecIdentifier(info.DefaultInstanceName);
            }

            return CoDeSysDeviceHelper.BuildIecIdentifier(info.Name);
        }

        /// <summary>
        /// Build a IEC valid identifier.
        /// </summary>
        /// <param name="baseName">The base name to check if is valid.</param>
        /// <returns>A valid IEC identifier.</returns>
        private static string BuildIecIdentifier(string baseName)
        {
            bool underscore = false;
            StringBuilder fit = new StringBuilder();
            // A leading digit gets an underscore prefix. Each run of other characters becomes a
            // single underscore. For example, "1 A-B" becomes "_1_A_B".
            if ("0123456789".IndexOf(baseName[0]) >= 0)
            {
                fit.Append('_');
                underscore = true;
            }

            for (int position = 0; position < baseName.Length; position++)
            {
                char c = baseName[position];
                if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                {
                    fit.Append(c);
                    underscore = false;
                }
                else if (!underscore)
                {
                    fit.Append('_');
                    underscore = true;
                }
            }

            var res = fit.ToString();

            IToken token;
            SystemInstances.LanguageModelMgr.CreateScanner(res, false, false, false, false).GetNext(out token);
            if (token.Type == TokenType.Identifier)
            {
                return res;
            }

            // A result that scans as something other than an identifier, such as a keyword, gets a
            // trailing underscore.
            return res + "_";
        }

        /// <summary>
        /// Check if a given identifier is unique in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="identifier">The identifier to check.</param>
        /// <param name="ownObjectGuid">The own object guid to prevent infinite loop.</param>
        /// <returns>Indicates if the <paramref name="identifier"/> is unique.</returns>
        private static bool CheckUniqueIdentifier(int projectHandle, string identifier, Guid ownObjectGuid)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return false;
            }

            // Only devices with the same name count as clashes; other objects may share it. The
            // identifier must also scan as an IEC identifier.
            var objectIds = SystemInstances.ObjectMgr.GetAllObjects(projectHandle, identifier);
            foreach (Guid objectId in objectIds)
            {
                if (objectId != ownObjectGuid)
                {
                    IMetaObjectStub pou = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                    if (typeof(IDeviceObject).IsAssignableFrom(pou.ObjectType))
                    {
                        return false;
                    }
                }
            }

            IToken token;
            SystemInstances.LanguageModelMgr.CreateScanner(identifier, false, false, false, false).GetNext(out token);
            return token.Type.Equals(TokenType.Identifier);
        }

        /// <summary>
        /// Get the last data element.
        /// </summary>
        /// <param name="dataElement">Data element that informed.</param>
        /// <returns>Last data element from the parameter.</returns>
        private static IDataElement GetLastDataElement(IDataElement dataElement)
        {
            if (!dataElement.HasSubElements)
            {
                return dataElement;
            }

            // Recurses into the last sub-element until reaching one with no sub-elements.
            return GetLastDataElement(dataElement.SubElements.Cast<IDataElement>().Last());
        }

        /// <summary>
        /// Check if the meta object is a modbus task.
        /// </summary>
        /// <param name="metaObject">The meta object stub.</param>
        /// <returns>True - If is modbus task object false otherwise.</returns>
        private static bool IsModbusTask(IMetaObjectStub metaObject)
        {
            return typeof(TaskConfig.ITaskObject).IsAssignableFrom(metaObject.ObjectType)
                   && metaObject.Name.StartsWith("ATModbus", StringComparison.Ordinal);
        }

        /// <summary>
        /// Check if the meta object is a configuration meta object.
        /// </summary>
        /// <param name="metaObject">The meta object stub.</param>
        /// <returns>True - If is configuration meta object false otherwise.</returns>
        private static bool IsConfigurationTask(IMetaObjectStub metaObject)
        {
            return typeof(TaskConfig.ITaskObject).IsAssignableFrom(metaObject.ObjectType)
                   && metaObject.Name.Equals("Configuration", StringComparison.Ordinal);
        }

        /// <summary>
        /// Check if the meta object is a pid configuration meta object.
        /// </summary>
        /// <param name="metaObject">The meta object stub.</param>
        /// <returns>True - If is configuration meta object false otherwise.</returns>
        private static bool IsPidTask(IMetaObjectStub metaObject)
        {
            return typeof(TaskConfig.ITaskObject).IsAssignableFrom(metaObject.ObjectType)
                   && metaObject.Name.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
        }

        /// <summary>
        /// Check if the meta object is a NextoBus.
        /// </summary>
        /// <param name="metaObject">The meta object stub.</param>
        /// <returns>True - If is Nextobus false otherwise.</returns>
        private static bool IsNextoBus(IMetaObjectStub metaObject)
        {
            IDeviceObject device = CoDeSysDeviceHelper.GetDevice(metaObject.ProjectHandle, metaObject.ObjectGuid);
            return device != null &&
                   DeviceCategories.HasCategory(device.DeviceInfo.Categories, 40064);
        }

        /// <summary>
        /// Check if the meta object is a CPU.
        /// </summary>
        /// <param name="metaObject">The meta object stub.</param>
        /// <returns>True - If is CPU false otherwise.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static bool IsCpu(IMetaObjectStub metaObject)
        {
            IDeviceObject device = CoDeSysDeviceHelper.GetDevice(metaObject.ProjectHandle, metaObject.ObjectGuid);
            return device != null && DeviceCategories.HasCategory(device.DeviceInfo.Categories, 43000);
        }

        /// <summary>
        /// Check if the object should appear on target.
        /// </summary>
        /// <param name="mos">Device object to verify.</param>
        /// <returns>True - The object should appear in Target False otherwise.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static bool ShouldAppearInTarget(IMetaObjectStub mos)
        {
            IDeviceObject device = SystemInstances.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object as IDeviceObject;
            if (device != null)
            {
                if (ShouldAppearInTarget_IsBelowCpu(mos))
                {
                    bool hasConnector = false;
                    foreach (IConnector connector in device.Connectors)
                    {
                        if (connector.ConnectorRole == ConnectorRole.Parent)
                        {
                            hasConnector = true;
                            break;
                        }
                    }

                    // Profibus modules are not hidden.
                    if (!hasConnector && !ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Check if the object is below cpu.
        /// </summary>
        /// <param name="mos">Device object to verify.</param>
        /// <returns>True - The object is below on CPU False otherwise.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static bool ShouldAppearInTarget_IsBelowCpu(IMetaObjectStub mos)
        {
            Guid parent = mos.ParentObjectGuid;
            while (!parent.Equals(Guid.Empty))
            {
                IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(mos.ProjectHandle, parent);
                IDeviceObject device = metaObject.Object as IDeviceObject;
                if (device == null)
                {
                    break;
                }

                if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, 43000))
                {
                    return true;
                }

                parent = metaObject.ParentObjectGuid;
            }

            return false;
        }

        /// <summary>
        /// Check if the device is hidden.
        /// </summary>
        /// <param name="mos">Device object to verify.</param>
        /// <returns>True - The Device is hidden False otherwise.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static bool IsHidden(IMetaObjectStub mos)
        {
            if (typeof(IHiddenObject).IsAssignableFrom(mos.ObjectType))
            {
                return true;
            }

            while (mos.ParentObjectGuid != Guid.Empty)
            {
                mos = SystemInstances.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);
                if (typeof(IHiddenObject).IsAssignableFrom(mos.ObjectType))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
