#pragma warning disable SA1101
#pragma warning disable SA1204

namespace Evsatro.Devices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.NavigatorControl;
    using _3S.ElreVia.TaskConfig;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.DevicesNextoExtension;
    using Evsatro.Devices.ShapeControllers;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;

    /// <summary>
    /// Defines a <see cref="CoDeSysDeviceHelper"/>.
    /// </summary>
    /// <remarks>
    /// Operations involving the IO Mapping or the current application in the project is necessary
    ///     check if these were managed by the users and has no project variable, e.g.:
    ///     - GetTaskGuidByName, we need to verify if task with application task control name
    ///         already exists in project.
    ///     - GetDevicesByDeviceInfoCategory can get this is in the app or device.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
    public static class CoDeSysDeviceHelper
    {
        /// <summary>
        /// Defines a <see cref="NumLimitOfModulesToCopy"/>.
        /// </summary>
        public const int NumLimitOfModulesToCopy = 1;

        /// <summary>
        /// Defines a <see cref="ListCPUAccept"/>.
        /// </summary>
        public static readonly ReadOnlyCollection<string> ListCPUAccept = new ReadOnlyCollection<string>(new string[] { NX3008.DeviceIdentificationId, NX3020.DeviceIdentificationId, NX3030.DeviceIdentificationId, NX3035.DeviceIdentificationId, NX3035R.DeviceIdentificationId });

        /// <summary>
        /// Defines a <see cref="TypeNameRegex"/>.
        /// </summary>
        private static readonly Regex TypeNameRegex = new Regex(">(.+)<", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Defines a <see cref="TcpDriverGuid"/>.
        /// </summary>.
        private static readonly Guid TcpDriverGuid = new Guid("{1a8061b1-cbef-4374-910e-34758a8b914c}");

        /// <summary>
        /// Defines a <see cref="DiagnosticVarTypeName"/>.
        /// </summary>.
        private const string DiagnosticVarTypeName = "DiagnosticVarType";

        /// <summary>
        /// Defines a <see cref="DiagSizeAllocation"/>.
        /// </summary>.
        private const string DiagSizeAllocation = "DiagSizeAllocation";

        /// <summary>
        /// Defines a <see cref="DefaultLimitOfIOModules"/>.
        /// </summary>.
        private const int DefaultLimitOfIOModules = 128;

        /// <summary>
        /// Defines a <see cref="_deviceFactory"/>.
        /// </summary>.
        private static IObjectFactory _deviceFactory;

        /// <summary>
        /// Defines a <see cref="_isCutting"/>.
        /// </summary>.
        private static bool _isCutting;

        /// <summary>
        /// Defines a <see cref="_isPasting"/>.
        /// </summary>.
        private static bool _isPasting;

        /// <summary>
        /// Defines a <see cref="_isRedo"/>.
        /// </summary>.
        private static bool _isRedo;

        /// <summary>
        /// Defines a <see cref="_isUpdateDevice"/>.
        /// </summary>.
        private static bool _isUpdateDevice;

        /// <summary>
        /// Defines a <see cref="_isInvalidProject"/>.
        /// </summary>.
        private static bool _isInvalidProject;

        /// <summary>
        /// Gets or sets a value indicating whether IsGenerateCode.
        /// </summary>
        public static bool IsGenerateCode { get; set; }

        /// <summary>
        /// Gets GetFirstUserTaskInProject.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static Guid GetFirstUserTaskInProject
        {
            get
            {
                IProject project = AP.Engine.Projects.PrimaryProject;

                if (project != null)
                {
                    // Exists by default.
                    int projectHandle = project.Handle;

                    foreach (Guid objGuid in AP.ObjectMgr.GetAllObjects(projectHandle))
                    {
                        IMetaObjectStub objstub = AP.ObjectMgr.GetMetaObjectStub(projectHandle, objGuid);
                        // Task configurations are found by object type and their direct children
                        // are treated as tasks.
                        if (typeof(ITaskConfigObject).IsAssignableFrom(objstub.ObjectType))
                        {
                            foreach (Guid taskGuid in objstub.SubObjectGuids)
                            {
                                IMetaObjectStub obj = AP.ObjectMgr.GetMetaObjectStub(projectHandle, taskGuid);

                                // Tasks hidden by the navigator filter are skipped, so the result
                                // is the first visible task in object manager order.
                                if (DocumentFilterCallBack(null, obj, null))
                                {
                                    return obj.ObjectGuid;
                                }
                            }
                        }
                    }
                }

                // Guid.Empty means no primary project or no visible task.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether CanSaveProject.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public static bool CanSaveProject
        {
            get
            {
                // Validate after login.
                IProject project = AP.Engine.Projects.PrimaryProject;
                // While the OEM customization value reports that command as executing, saving is
                // refused; a null value converts to false.
                bool isLogoutFCommand = Convert.ToBoolean(AP.Engine.OEMCustomization.GetValue("IsCommandExecuting", "IsLoginOriginalCommandExecuting"));

                if ((project == null) || isLogoutFCommand)
                {
                    return false;
                }

                // Libraries and runs without UI may save even when the CPU does not pass the
                // licence check.
                bool isLibrary = IsLibrary(project);

                return IsCpuCompatibleToLicense() || isLibrary || IsNoUI;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsNoUI.
        /// </summary>
        public static bool IsNoUI => AP.BehavioralHooks.IsNoUI;

        /// <summary>
        /// Gets a value indicating whether IsLoggedIn.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static bool IsLoggedIn
        {
            get
            {
                IProject project = AP.Engine.Projects.PrimaryProject;
                // The online application is only queried when an active application is set;
                // Guid.Empty short-circuits to false.
                return project != null && project.ActiveApplication != Guid.Empty && AP.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsCutting.
        /// </summary>
        public static bool IsCutting
        {
            get
            {
                // IsCutting, IsPasting, IsRedo, IsUpdateDevice and IsInvalidProject are static and
                // shared by the whole process; this class only stores them and does not act on
                // them.
                return _isCutting;
            }

            set
            {
                _isCutting = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsPasting.
        /// </summary>
        public static bool IsPasting
        {
            get
            {
                return _isPasting;
            }

            set
            {
                _isPasting = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsRedo.
        /// </summary>
        public static bool IsRedo
        {
            get
            {
                return _isRedo;
            }

            set
            {
                _isRedo = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsUpdateDevice.
        /// </summary>
        public static bool IsUpdateDevice
        {
            get
            {
                return _isUpdateDevice;
            }

            set
            {
                _isUpdateDevice = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsSimulationMode.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use IsSimulationModeFrom().")]
        public static bool IsSimulationMode
        {
            get
            {
                IProject project = AP.Engine.Projects.PrimaryProject;
                if (project != null)
                {
                    IDeviceObject device = CodeBase.DeviceHelper.GetPlcDevice(project.Handle);
                    if (device != null)
                    {
                        return (device as IDeviceObject4).SimulationMode;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsInvalidProject.
        /// </summary>
        public static bool IsInvalidProject
        {
            get
            {
                return _isInvalidProject;
            }

            set
            {
                _isInvalidProject = value;
            }
        }

        /// <summary>
        /// Gets ActiveAppObjectGuid.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetActiveApplication()")]
        public static Guid ActiveAppObjectGuid
        {
            get
            {
                IProject project = AP.Engine.Projects.PrimaryProject;
                if (project == null)
                {
                    return Guid.Empty;
                }

                return project.ActiveApplication;
            }
        }

        /// <summary>
        /// Gets Factory.
        /// </summary>
        private static IObjectFactory Factory
        {
            get
            {
                if (_deviceFactory == null)
                {
                    // The device factory is created on first use and cached; while
                    // TryCreateInstance finds none the field stays null and the next access tries
                    // again.
                    _deviceFactory = ComponentManager.Singleton.InstanceFactory.TryCreateInstance<IObjectFactory>(CodeBase.Guids.ObjectGuids.DeviceObjectFactoryGuid);
                }

                return _deviceFactory;
            }
        }

        /// <summary>
        /// Determines whether simulator mode is enabled in properties.
        /// </summary>
        /// <param name="referenceStub">
        /// The reference stub.
        /// </param>
        /// <returns>
        /// true if simulator mode is enabled.
        /// </returns>
        public static bool IsSimulationModeFrom(IMetaObjectStub referenceStub)
        {
            // false when no PLC is found or it does not expose IDeviceObject4.
            return CodeObject.Finder.GetPlcDeviceFrom(referenceStub).To<IDeviceObject4>()?.SimulationMode ?? false;
        }

        /// <summary>
        /// Determines whether the device PLC is a high performance target.
        /// </summary>
        /// <param name="stub">
        /// The stub.
        /// </param>
        /// <returns>
        /// true if the device PLC is a high performance target.
        /// </returns>
        public static bool IsHighPerformancePlc(IMetaObjectStub stub)
        {
            return CodeObject.Devicer.IsDevice(CodeObject.Finder.GetPlcDeviceFrom(stub), DeviceCategories.CategoryTargetId, Configurations.Helpers.DeviceHelper.HighPerformancePlcsIds);
        }

        /// <summary>
        /// Chegar se é uma biblioteca.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// TRUE if this project is Library.
        /// </returns>
        public static bool IsLibrary(IProject project)
        {
            if (project == null)
            {
                return false;
            }

            // A project without an active application is treated as a library.
            return project.ActiveApplication == Guid.Empty;
        }

        /// <summary>
        /// Chegar se é uma biblioteca.
        /// </summary>
        /// <param name="projectHandle">
        /// The identification of project.
        /// </param>
        /// <returns>
        /// TRUE if this project is Library.
        /// </returns>
        public static bool IsLibrary(int projectHandle)
        {
            return IsLibrary(AP.Engine.Projects.GetProjectByHandle(projectHandle));
        }

        /// <summary>
        /// Gets the NumberOfMaxCommonModule.
        /// </summary>
        /// <param name="referenceStub">
        /// The reference stub.
        /// </param>
        /// <returns>
        /// The limit of IO modules of the CPU.
        /// </returns>
        public static int GetLimitOfIOModulesFrom(IMetaObjectStub referenceStub)
        {
            IDeviceObject cpuDevice = NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>();
            // With no Nexto CPU the connectors are null and the limit is 0.
            return GetLimitOfIOModules(cpuDevice?.Connectors);
        }

        /// <summary>
        /// Gets the limit of IO modules of the CPU device description.
        /// </summary>
        /// <param name="cpuDevDesc">
        /// The cpu dev desc.
        /// </param>
        /// <returns>
        /// The value of the parameter.
        /// </returns>
        public static int GetLimitOfIOModules(IDeviceDescription cpuDevDesc)
        {
            return GetLimitOfIOModules(cpuDevDesc?.Connectors);
        }

        /// <summary>
        /// Gets the NumberOfMaxCommonModule.
        /// </summary>
        /// <returns>
        /// The limit of IO modules of the CPU.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use GetLimitOfIOModulesFrom()")]
        public static int NumberLimitOfIOModules()
        {
            // The active application of the primary project serves as the reference object.
            return GetLimitOfIOModulesFrom(CodeObject.Finder.GetActiveApplication(AP.PrimaryProject));
        }

        /// <summary>
        /// Gets the GUID of a task by its name.
        /// </summary>
        /// <param name="taskName">
        /// The task name.
        /// </param>
        /// <returns>
        /// Return the GUID.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Finder.GetTaskFrom().")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static Guid GetTaskGuidByName(string taskName)
        {
            IProject project = AP.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                // Exists by default.
                int projectHandle = project.Handle;

                foreach (Guid objGuid in AP.ObjectMgr.GetAllObjects(projectHandle))
                {
                    IMetaObjectStub objstub = AP.ObjectMgr.GetMetaObjectStub(projectHandle, objGuid);
                    if (typeof(ITaskConfigObject).IsAssignableFrom(objstub.ObjectType))
                    {
                        foreach (Guid taskGuid in objstub.SubObjectGuids)
                        {
                            IMetaObjectStub obj = AP.ObjectMgr.GetMetaObjectStub(projectHandle, taskGuid);

                            // Names compare ordinally and case-sensitively; the first task with
                            // that name under any task configuration wins.
                            if (obj.Name.Equals(taskName))
                            {
                                return obj.ObjectGuid;
                            }
                        }
                    }
                }
            }

            // Guid.Empty means no primary project or no task with that name.
            return Guid.Empty;
        }

        /// <summary>
        /// This method hides the modbus task of configurator.
        /// </summary>
        /// <param name="control">
        /// The control.
        /// </param>
        /// <param name="metaObject">
        /// The meta object.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// if show objects recebe the bool value.
        /// </returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is used by a interface.")]
        public static bool DocumentFilterCallBack(INavigatorControl control, IMetaObjectStub metaObject, object data)
        {
            // Navigator filter where true shows the object. The Modbus, configuration and PID
            // helper tasks follow their configuration options, Nexto bus devices are always
            // hidden, and everything else is shown. control and data are not read; the signature
            // is fixed by the callback.
            if (IsModbusTask(metaObject))
            {
                return ConfigurationOptions.ShowModbusTask.Value;
            }

            if (IsConfigurationTask(metaObject))
            {
                return ConfigurationOptions.ShowConfigurationTask.Value;
            }
            else if (IsPidTask(metaObject))
            {
                return ConfigurationOptions.ShowPidTask.Value;
            }
            else if (IsNextoBus(metaObject))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether is valid license of configurator in the device.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <returns>
        /// TRUE if the device is can to use the configurator.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use CoDeSysDeviceHelper.IsDeviceCompatibleToLicense(IMetaObjectStub).")]
        public static bool IsDeviceCompatibleToLicense(IDeviceObject device)
        {
            return device != null && LicensePermissions.IsDeviceCompatibleToLicense(device.DeviceIdentification.Id);
        }

        /// <summary>
        /// Determines whether is valid license of configurator in the device.
        /// </summary>
        /// <param name="stub">
        /// The device.
        /// </param>
        /// <returns>
        /// TRUE if the device is can to use the configurator.
        /// </returns>
        public static bool IsDeviceCompatibleToLicense(IMetaObjectStub stub)
        {
            return LicensePermissions.IsDeviceCompatibleToLicense(CodeObject.Devicer.GetDeviceIdentification(stub)?.Id);
        }

        /// <summary>
        /// Determines whether the controller is compatible with the license configurator in controller.
        /// </summary>
        /// <returns>
        /// TRUE if the controller is able to use the configurator.
        /// </returns>
        [Obsolete("MULTI-TARGET. Don't use. A new method will be needed. (NÃO SERÁ RESOLVIDO AGORA)")]
        public static bool IsCpuCompatibleToLicense()
        {
            return IsCpuCompatibleToLicense(AP.Engine.Projects.PrimaryProject);
        }

        /// <summary>
        /// Determines whether the controller is compatible with the license configurator in controller.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// TRUE if the controller is able to use the configurator.
        /// </returns>
        [Obsolete("MULTI-TARGET. Don't use. A new method will be needed. (NÃO SERÁ RESOLVIDO AGORA)")]
        public static bool IsCpuCompatibleToLicense(IProject project)
        {
            // A null project fails the check; a project without an active application, which
            // IsLibrary treats as a library, passes.
            if (project == null)
            {
                return false;
            }

            if (project.ActiveApplication == Guid.Empty)
            {
                return true;
            }

            // A Nexto PLC is checked against the licence through the CPU of the active
            // application; any other PLC passes, and a project with no PLC at all fails.
            if (HasNextoPlcDevice(project.Handle))
            {
                IMetaObjectStub app = CodeObject.Finder.GetActiveApplication();
                return IsDeviceCompatibleToLicense(AP.NextoSystem.GetCpuDeviceFrom(app));
            }

            if (CodeBase.DeviceHelper.HasPlcDevice(project.Handle))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether is valid license of configurator in the device.
        /// </summary>
        /// <param name="devDesc">
        /// The device.
        /// </param>
        /// <returns>
        /// TRUE if the device is can to use the configurator.
        /// </returns>
        public static bool IsDeviceCompatibleToLicense(IDeviceDescription devDesc)
        {
            return LicensePermissions.IsDeviceCompatibleToLicense(devDesc.DeviceIdentification.Id);
        }

        /// <summary>
        /// Gets a device module.
        /// </summary>
        /// <param name="type">
        /// The device type.
        /// </param>
        /// <param name="id">
        /// The device module Id.
        /// </param>
        /// <param name="version">
        /// The device version.
        /// </param>
        /// <param name="moduleId">
        /// The module identification.
        /// </param>
        /// <returns>
        /// An object related to the device.
        /// </returns>
        public static IDeviceObject CreateModule(string type, string id, string version, string moduleId)
        {
            // Parameters reach the factory in the order type, id, version, moduleId; a result that
            // is not an IDeviceObject comes back as null.
            return Factory.Create(new[] { type, id, version, moduleId }) as IDeviceObject;
        }

        /// <summary>
        /// Create and add an I/O module to a project.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="parentGuid">
        /// The unique identifier of device.
        /// </param>
        /// <param name="deviceId">
        /// The device identification.
        /// </param>
        /// <param name="moduleGuid">
        /// The unique device identifier.
        /// </param>
        /// <param name="moduleType">
        /// The device type.
        /// </param>
        /// <param name="moduleVersion">
        /// The device version.
        /// </param>
        /// <param name="moduleId">
        /// The unique module identifier.
        /// </param>
        /// <param name="moduleName">
        /// The device name.
        /// </param>
        /// <param name="index">
        /// The index of device.
        /// </param>
        /// <returns>
        /// An object related to the device.
        /// </returns>
        public static IDeviceObject CreateAddModuleToProject(
            int projectHandle,
            Guid parentGuid,
            string deviceId,
            Guid moduleGuid,
            int moduleType,
            string moduleVersion,
            string moduleId,
            string moduleName,
            int index = -1)
        {
            IDeviceObject deviceObjectToModule = AP.DeviceHelper.CreateModule(moduleType, deviceId, moduleVersion, moduleId);
            AddDeviceToProject(projectHandle, parentGuid, moduleGuid, moduleName, deviceObjectToModule, index);

            IMetaObject metaObject = AP.ObjectMgr.GetObjectToRead(projectHandle, moduleGuid);
            // The module is read back by moduleGuid, so moduleGuid must be the Guid it was added
            // under.
            return metaObject.Object as IDeviceObject;
        }

        /// <summary>
        /// Create device.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="parentDeviceId">
        /// The unique identifier of device.
        /// </param>
        /// <param name="deviceIdent">
        /// The device identification.
        /// </param>
        /// <param name="deviceName">
        /// The device name.
        /// </param>
        /// <param name="deviceGuid">
        /// The unique device identifier.
        /// </param>
        /// <param name="updateDevice">
        /// The Action to update device information.
        /// </param>
        /// <param name="index">
        /// The index of device.
        /// </param>
        /// <returns>
        /// An object related to the device.
        /// </returns>
        public static IDeviceObject CreateAndAddDeviceToProject(
            int projectHandle,
            Guid parentDeviceId,
            IDeviceIdentification deviceIdent,
            string deviceName = null,
            Guid deviceGuid = default,
            Action<IDeviceObject> updateDevice = null,
            int index = -1)
        {
            // An empty Guid, including the default argument, is replaced by a new one, so the
            // device always gets its own identity.
            deviceGuid = deviceGuid == Guid.Empty ? Guid.NewGuid() : deviceGuid;

            IDeviceObject deviceObject = AP.DeviceHelper.CreateDevice(deviceIdent);
            // updateDevice runs before the device is added, so its changes are part of the object
            // as it enters the project.
            if (updateDevice != null)
            {
                updateDevice(deviceObject);
            }

            AddDeviceToProject(projectHandle, parentDeviceId, deviceGuid, deviceName, deviceObject, index);

            // The device is read back by its Guid from the object manager, so the caller gets the
            // object as stored in the project.
            IMetaObject metaObject = AP.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid);
            return metaObject.Object as IDeviceObject;
        }

        /// <summary>
        /// Adds the device to project.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="parentDeviceId">
        /// The identifier parent device id.
        /// </param>
        /// <param name="deviceId">
        /// The identifier device id.
        /// </param>
        /// <param name="baseDeviceName">
        /// The device name.
        /// </param>
        /// <param name="deviceObject">
        /// The device identification.
        /// </param>
        /// <param name="index">
        /// The index of device.
        /// </param>
        /// <returns>
        /// The unique device name.
        /// </returns>
        public static string AddDeviceToProject(
            int projectHandle,
            Guid parentDeviceId,
            Guid deviceId,
            string baseDeviceName,
            IDeviceObject deviceObject,
            int index = -1)
        {
            // A null, empty or whitespace name falls back to the base name derived from the device
            // info.
            if (string.IsNullOrWhiteSpace(baseDeviceName))
            {
                baseDeviceName = AP.Deps.GetDeviceBaseName.Execute(deviceObject.DeviceInfo);
            }

            // The name actually used can differ from the one passed in, which is why it is
            // returned.
            string deviceName = CreateUniqueIdentifier(projectHandle, baseDeviceName);

            // ObjectCreated is given the Guid just added, so the factory hook has to run after
            // AddObject.
            AP.ObjectMgr.AddObject(projectHandle, parentDeviceId, deviceId, deviceObject, deviceName, index);
            Factory.ObjectCreated(projectHandle, deviceId);

            return deviceName;
        }

        /// <summary>
        /// Creates the and add object to project.
        /// </summary>
        /// <param name="factoryId">
        /// The factory identifier.
        /// </param>
        /// <param name="objectParams">
        /// The object parameters.
        /// </param>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="parentId">
        /// The parent identifier.
        /// </param>
        /// <param name="objName">
        /// Name of the object.
        /// </param>
        /// <param name="afterCreatedCallback">
        /// The after created callback.
        /// </param>
        /// <returns>
        /// The object created and added to project.
        /// </returns>
        public static IObject CreateAndAddObjectToProject(Guid factoryId, string[] objectParams, int projectHandle, Guid parentId, string objName, Action<IObject> afterCreatedCallback = null)
        {
            return CreateAndAddObjectToProject(factoryId, objectParams, projectHandle, parentId, objName, true, afterCreatedCallback);
        }

        /// <summary>
        /// Creates the and add object to project.
        /// </summary>
        /// <param name="factoryId">
        /// The factory identifier.
        /// </param>
        /// <param name="objectParams">
        /// The object parameters.
        /// </param>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="parentId">
        /// The parent identifier.
        /// </param>
        /// <param name="objName">
        /// Name of the object.
        /// </param>
        /// <param name="callObjectCreated">
        /// The flag to call factory object created.
        /// </param>
        /// <param name="afterCreatedCallback">
        /// The after created callback.
        /// </param>
        /// <returns>
        /// The object created and added to project.
        /// </returns>
        public static IObject CreateAndAddObjectToProject(Guid factoryId, string[] objectParams, int projectHandle, Guid parentId, string objName, bool callObjectCreated, Action<IObject> afterCreatedCallback = null)
        {
            // A factory id that no component provides yields null instead of an exception.
            IObjectFactory factory = ComponentManager.Singleton.InstanceFactory.TryCreateInstance<IObjectFactory>(factoryId);

            if (factory != null)
            {
                // A null parameter array selects the parameterless Create overload.
                IObject objectToAdd = objectParams == null ? factory.Create() : factory.Create(objectParams);

                // The callback runs before the object is added, so its changes go in with the
                // object.
                if (afterCreatedCallback != null)
                {
                    afterCreatedCallback(objectToAdd);
                }

                // Each call adds a new object under a fresh Guid at index -1; the name is used as
                // given, without the uniqueness check devices get.
                Guid objectId = AP.ObjectMgr.AddObject(projectHandle, parentId, Guid.NewGuid(), objectToAdd, objName, -1);

                // Callers can skip the factory's ObjectCreated hook; the shorter overload always
                // calls it.
                if (callObjectCreated)
                {
                    factory.ObjectCreated(projectHandle, objectId);
                }

                return AP.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object;
            }

            return null;
        }

        /// <summary>
        /// Gets the size of the diagnostic internal.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <returns>
        /// Returns the number of diagnostic variables.
        /// </returns>
        public static int GetInternalDiagnosticsSize(IDeviceObject device)
        {
            NetExtensions.Contracts.RequireArgNotNull(device, nameof(device));

            // Only the first connector is searched; a device with no connectors makes the index
            // throw.
            foreach (ICustomItem custom in device.Connectors[0].CustomItems)
            {
                if (custom.Name == DiagSizeAllocation)
                {
                    // The size is the text between the first '>' and the last '<' of the item's
                    // data. Example: "<v>64</v>" gives 64. When there is no such text the empty
                    // string makes Convert.ToInt32 throw FormatException.
                    return Convert.ToInt32(GetVarTypeName(custom), CultureInfo.InvariantCulture);
                }
            }

            // 0 means the first connector has no DiagSizeAllocation item.
            return 0;
        }

        /// <summary>
        /// Gets a List of sub devices connected.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <returns>
        /// The list of devices
        /// </returns>
        public static IEnumerable<IDeviceObject> GetConnectedSubModules(IDeviceObject device)
        {
            // Only direct children are examined, and only those whose identification is a module
            // identification; nothing is read until the sequence is enumerated.
            foreach (Guid objGuid in device.MetaObject.SubObjectGuids)
            {
                IDeviceObject deviceChld = AP.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, objGuid).Object as IDeviceObject;
                if (deviceChld != null && deviceChld.DeviceIdentification is IModuleIdentification)
                {
                    yield return deviceChld;
                }
            }
        }

        /// <summary>
        /// Creates the identifier.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="baseName">
        /// Name of the base.
        /// </param>
        /// <returns>
        /// Return the identifier.
        /// </returns>
        public static string CreateUniqueIdentifier(int projectHandle, string baseName)
        {
            string result = baseName;

            // The suffix pattern also matches a bare trailing underscore, so "Module_" and
            // "Module_7" both reduce to the stem "Module" before any numbering starts.
            Regex regex = new Regex("_[0-9]*$");
            // When the base name is already free it is returned unchanged, suffix and all; the
            // stem only matters once a clash forces numbering.
            string name = regex.IsMatch(result) ? result.Substring(0, result.LastIndexOf('_')) : result;

            // Numbering restarts at 1 on every call and fills the lowest gap. Example: with
            // "Module" and "Module_1" taken and "Module_2" free, a request for "Module_5" returns
            // "Module_2".
            int number = 1;
            if (!CheckUniqueIdentifier(projectHandle, result) && !ScansAsIdentifier(string.Format("{0}_{1}", name, number)))
            {
                throw new ArgumentException("The base name does not form a valid identifier.", nameof(baseName));
            }

            // A candidate is accepted only when it is non-empty, no other device in the project
            // has that name, and the language scanner reads it as an identifier.
            while (!CheckUniqueIdentifier(projectHandle, result))
            {
                result = string.Format("{0}_{1}", name, number);
                ++number;
            }

            return result;
        }

        /// <summary>
        /// Gets the IMetaObjectStub of the given object. If the given object is an CPU or a sub object
        /// for CPU result is null.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="objectId">
        /// The object handle.
        /// </param>
        /// <returns>
        /// The corresponding <see cref="IMetaObjectStub"/> if exist; otherwise, <see langword="null"/>.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetPlcDeviceFrom()")]
        public static IMetaObjectStub GetTargetDeviceForGivenObjectId(int projectHandle, Guid objectId)
        {
            // Recurses up to the root object; the root is returned only when it is a device, so
            // objects under a non-device root give null.
            if (objectId.Equals(Guid.Empty))
            {
                return null;
            }

            try
            {
                IMetaObjectStub objHandleToRead = AP.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                if (objHandleToRead.ParentObjectGuid.Equals(Guid.Empty))
                {
                    if (typeof(IDeviceObject).IsAssignableFrom(objHandleToRead.ObjectType))
                    {
                        return objHandleToRead;
                    }

                    return null;
                }

                return GetTargetDeviceForGivenObjectId(projectHandle, objHandleToRead.ParentObjectGuid);
            }
            catch (InvalidObjectGuidException)
            {
                // An id unknown to the object manager yields null instead of an exception.
                return null;
            }
        }

        /// <summary>
        /// Finds the parent device from object.
        /// </summary>
        /// <param name="parentCategory">
        /// The parent category.
        /// </param>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="objectId">
        /// The object id.
        /// </param>
        /// <returns>
        /// Returns the device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Don't use.")]
        public static IDeviceObject GetParentDevice(int parentCategory, int projectHandle, Guid objectId)
        {
            // Climbs parent by parent and ends with null at the root or when an id is no longer in
            // the project.
            while (objectId != Guid.Empty && AP.ObjectMgr.ExistsObject(projectHandle, objectId))
            {
                IMetaObject objectToRead = AP.ObjectMgr.GetObjectToRead(projectHandle, objectId);
                IDeviceObject device = objectToRead.Object as IDeviceObject;
                if (device != null)
                {
                    // The walk starts with the object itself, so a device of the requested
                    // category passed in is returned as is.
                    if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, parentCategory))
                    {
                        return device;
                    }
                }

                objectId = objectToRead.ParentObjectGuid;
            }

            return null;
        }

        /// <summary>
        /// Finds the first object of the project of the specified type under the CPU within a given type.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="targetId">
        /// The target identifier.
        /// </param>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The first found object; otherwise, <see langword="null"/>.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetPlcObjectsFrom().GetOfType<>() or other.")]
        public static IMetaObjectStub FindObjectInProject(int projectHandle, Guid targetId, Type objectType)
        {
            foreach (Guid objectGuid in AP.ObjectMgr.GetAllObjects(projectHandle))
            {
                IMetaObjectStub stub = AP.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

                if (objectType.IsAssignableFrom(stub.ObjectType))
                {
                    // Each candidate is walked up to its root device; only objects whose root is
                    // the device with targetId qualify, and the first in project order is
                    // returned.
                    IMetaObjectStub device = GetTargetDeviceForGivenObjectId(projectHandle, stub.ObjectGuid);

                    if (device != null && targetId.Equals(device.ObjectGuid))
                    {
                        return stub;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if the identifier name is unique in the project.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle..
        /// </param>
        /// <param name="identifier">
        /// The identifier..
        /// </param>
        /// <returns>
        /// TRUE if it is unique..
        /// </returns>
        public static bool CheckUniqueIdentifier(int projectHandle, string identifier)
        {
            return CheckUniqueIdentifier(projectHandle, identifier, Guid.Empty);
        }

        /// <summary>
        /// Gets the type of the var.
        /// </summary>
        /// <param name="connector">
        /// The connector.
        /// </param>
        /// <returns>
        /// The var type name.
        /// </returns>
        public static string GetVarTypeName(IConnector connector)
        {
            foreach (ICustomItem custom in connector.CustomItems)
            {
                // A DiagnosticVarType item whose data does not match lets the search go on to the
                // next item; the first match wins.
                if (custom.Name.Equals(DiagnosticVarTypeName, StringComparison.Ordinal))
                {
                    // TypeNameRegex is greedy and Singleline, so it captures from the first '>' to
                    // the last '<' across line breaks. Example: "<Type>\r\n  DINT\r\n</Type>"
                    // gives "DINT" after spaces, CR and LF are trimmed; tabs are kept.
                    Match match = TypeNameRegex.Match(custom.Data);
                    if (match.Success)
                    {
                        return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
                    }
                }
            }

            // Empty means the connector has no DiagnosticVarType item with a value between '>' and
            // '<'.
            return string.Empty;
        }

        /// <summary>
        /// Gets the type of the var.
        /// </summary>
        /// <param name="dataElement">
        /// .
        /// </param>
        /// <param name="index">
        /// .
        /// </param>
        /// <returns>
        /// The var type name.
        /// </returns>
        public static string GetVarTypeName(IDataElement dataElement, int index)
        {
            // index must be a valid position in CustomItems; the item's name is not checked, so
            // the caller picks the right one.
            Match match = TypeNameRegex.Match(dataElement.CustomItems[index].Data);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the type of the variable.
        /// </summary>
        /// <param name="custom">
        /// .
        /// </param>
        /// <returns>
        /// The var type name.
        /// </returns>
        public static string GetVarTypeName(ICustomItem custom)
        {
            // Same extraction as the connector overload, applied to a single item.
            Match match = TypeNameRegex.Match(custom.Data);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the size of the var.
        /// </summary>
        /// <param name="connector">
        /// The connector.
        /// </param>
        /// <returns>
        /// The type's size.
        /// </returns>
        public static int GetVarSize(IConnector connector)
        {
            // Size in bytes of the diagnostic variable type. Any other name, including the empty
            // string returned when no DiagnosticVarType item is found, gives 0.
            switch (GetVarTypeName(connector))
            {
                case "BYTE":
                case "SINT":
                case "USINT":
                    return 1;
                case "WORD":
                case "UINT":
                case "INT":
                    return 2;
                case "DINT":
                case "DWORD":
                case "UDINT":
                    return 4;
                case "LINT":
                case "LWORD":
                case "ULINT":
                case "LREAL":
                    return 8;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the CPU device.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <returns>
        /// PLC device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoCpuDeviceFrom().")]
        public static IDeviceObject GetCpuDevice(int projectHandle)
        {
            IMetaObjectStub activeApp = CodeObject.Finder.GetActiveApplication(projectHandle);
            // When the active application has no Nexto CPU, the first device of the PLC target
            // category is used instead.
            IMetaObjectStub cpu = AP.NextoSystem.GetCpuDeviceFrom(activeApp);

            if (cpu != null)
            {
                return AP.ObjectMgr.GetObjectToRead(cpu.ProjectHandle, cpu.ObjectGuid).Object as IDeviceObject;
            }

            return GetFirstDeviceByCategory(projectHandle, DeviceCategories.PLCTargetCategoryId);
        }

        /// <summary>
        /// Gets the nexto module id by module type.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <returns>
        /// The connector type of device.
        /// </returns>
        public static int GetNextoCpuConnectorModuleType(IDeviceObject device)
        {
            // -1 means the device is not a Nexto CPU.
            if (!AP.NextoSystem.Looks.Cpu.IsDevice(device.DeviceIdentification))
            {
                return -1;
            }

            // The configuration entry of a CPU must implement ICpuDevice; any other type makes the
            // cast throw InvalidCastException.
            DeviceData.DevicesBase.ICpuDevice cpu = (DeviceData.DevicesBase.ICpuDevice)Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject);

            if (cpu != null)
            {
                return cpu.CPUConnectorModuleType;
            }

            // Without a configuration entry the Nexto diagnostic category id is returned as the
            // module type.
            return DeviceCategories.NextoDiagnosticCategoryId;
        }

        /// <summary>
        /// Determines whether this project has a nexto PLC device.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// TRUE if this CPU has Plc device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.HasNextoPlcDevice().")]
        public static bool HasNextoPlcDevice(IProject project)
        {
            return project != null && HasNextoPlcDevice(project.Handle);
        }

        /// <summary>
        /// Determines whether this project has a nexto PLC device.
        /// </summary>
        /// <param name="projectHandle">
        /// The project.
        /// </param>
        /// <returns>
        /// TRUE if this CPU has Plc device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.HasNextoPlcDevice().")]
        public static bool HasNextoPlcDevice(int projectHandle)
        {
            return GetNextoPlcDeviceStub(projectHandle) != null;
        }

        /// <summary>
        /// Determines whether [has non nexto PLC device] [the specified project].
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <returns>
        /// TRUE if the CPU does not Nexto CPU.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NonNextoDeviceHelper.HasNonNextoPlcDevice().")]
        public static bool HasNonNextoPlcDevice(int projectHandle)
        {
            IMetaObjectStub plcDeviceStub = CodeBase.DeviceHelper.GetPlcDeviceStub(projectHandle);
            // True only when a PLC exists and it is not a Nexto one; a project with no PLC gives
            // false.
            if (plcDeviceStub != null && !IsNextoPlcDevice(plcDeviceStub))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether is nexto PLC device.
        /// </summary>
        /// <param name="deviceStub">
        /// The device stub.
        /// </param>
        /// <returns>
        /// TRUE is Controller is Nexto; otherwise, FALSE.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.IsNextoPlcDevice().")]
        public static bool IsNextoPlcDevice(IMetaObjectStub deviceStub)
        {
            return IsNextoPlcDevice(CodeBase.DeviceHelper.GetDeviceIdentification(deviceStub));
        }

        /// <summary>
        /// Determines whether is nexto PLC device.
        /// </summary>
        /// <param name="deviceIdentification">
        /// The device identification.
        /// </param>
        /// <returns>
        /// TRUE is Controller is Nexto; otherwise, FALSE.
        /// </returns>
        [Obsolete("Use INextoSet.")]
        public static bool IsNextoPlcDevice(IDeviceIdentification deviceIdentification)
        {
            return AP.NextoSystem.Looks.Target.IsDevice(deviceIdentification);
        }

        /// <summary>
        /// Gets the plc device description.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        /// <returns>
        /// Plc device description.
        /// </returns>
        public static IDeviceDescription GetPlcDeviceDescription(string id, string version)
        {
            // A null version returns null at once. Otherwise id and version must match exactly and
            // the description must be a PLC; the first such entry in the repository is returned.
            if (version == null)
            {
                return null;
            }

            return ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().GetAllDevices().Cast<IDeviceDescription>().
                Where(
                delegate (IDeviceDescription device)
                {
                    return device.DeviceIdentification.Id == id && CodeObject.Devicer.IsPlcDevice(device.DeviceIdentification) && device.DeviceIdentification.Version == version;
                }).FirstOrDefault();
        }

        /// <summary>
        /// Gets the Nexto PLC device.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <returns>
        /// TRUE if exists, Logic Nexto, otherwise, FALSE.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
        public static IMetaObjectStub GetNextoPlcDeviceStub(int projectHandle)
        {
            IMetaObjectStub plcDeviceStub = CodeBase.DeviceHelper.GetPlcDeviceStub(projectHandle);

            // null unless the project's PLC is a Nexto target.
            if (!IsNextoPlcDevice(plcDeviceStub))
            {
                return null;
            }

            return plcDeviceStub;
        }

        /// <summary>
        /// Gets the nexto PLC device.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// Returns the Nexto device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
        public static IMetaObjectStub GetNextoPlcDeviceStub(IProject project)
        {
            if (project == null)
            {
                return null;
            }

            return GetNextoPlcDeviceStub(project.Handle);
        }

        /// <summary>
        /// Gets the nexto PLC device.
        /// </summary>
        /// <param name="projectHandle">
        /// The Project handle.
        /// </param>
        /// <param name="isToModify">
        /// Indicates that we are opening the device for modification.
        /// </param>
        /// <returns>
        /// The device in Controller.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
        public static IDeviceObject GetNextoPlcDevice(int projectHandle, bool isToModify = false)
        {
            IMetaObjectStub plcDeviceStub = GetNextoPlcDeviceStub(projectHandle);

            if (plcDeviceStub != null)
            {
                // isToModify decides whether the device is opened for modification or only for
                // reading.
                return plcDeviceStub.ToObject<IDeviceObject>(isToModify);
            }

            return null;
        }

        /// <summary>
        /// Gets the nexto PLC device.
        /// </summary>
        /// <param name="project">
        /// The Project.
        /// </param>
        /// <param name="isToModify">
        /// Indicates that we are opening the device for modification.
        /// </param>
        /// <returns>
        /// The device in Controller.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
        public static IDeviceObject GetNextoPlcDevice(IProject project, bool isToModify = false)
        {
            if (project != null)
            {
                return GetNextoPlcDevice(project.Handle, isToModify);
            }

            return null;
        }

        /// <summary>
        /// Gets the specified device by GUID.
        /// </summary>
        /// <param name="projectHandle">
        /// The parameter project handle.
        /// </param>
        /// <param name="deviceGuid">
        /// The device tot be study.
        /// </param>
        /// <returns>
        /// The returned device.
        /// </returns>
        public static IDeviceObject GetDevice(int projectHandle, Guid deviceGuid)
        {
            // null for an unknown Guid and for objects that are not devices.
            if (!AP.ObjectMgr.ExistsObject(projectHandle, deviceGuid))
            {
                return null;
            }

            IMetaObject metaObject = AP.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid);

            if (metaObject != null)
            {
                return metaObject.Object as IDeviceObject;
            }

            return null;
        }

        /// <summary>
        /// Gets the specified device by Name.
        /// </summary>
        /// <param name="projectHandle">
        /// The parameter project handle.
        /// </param>
        /// <param name="deviceName">
        /// The device name tot be studied.
        /// </param>
        /// <returns>
        /// The returned device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use CoDeSysDeviceHelper.GetDeviceByNameFrom().")]
        public static IDeviceObject GetDeviceByName(int projectHandle, string deviceName)
        {
            // A null or empty name throws ArgumentException before any lookup.
            if (string.IsNullOrEmpty(deviceName))
            {
                throw new ArgumentException("The 'deviceName' cann't be null or empty.", nameof(deviceName));
            }

            IProject project = AP.Engine.Projects.PrimaryProject;

            // Only the primary project is searched; any other handle returns null.
            if (project == null || project.Handle != projectHandle)
            {
                return null;
            }

            // Names compare ordinally, so case must match exactly.
            return projectHandle.FindObjectByStub<IDeviceObject>((stub) => string.CompareOrdinal(stub.Name, deviceName) == 0);
        }

        /// <summary>
        /// Gets the first device found in the project, found on Category.
        /// </summary>
        /// <param name="projectHandle">
        /// The parameter project handle.
        /// </param>
        /// <param name="category">
        /// The Category.
        /// </param>
        /// <param name="isToModify">
        /// Indicates that we are opening the device for modification.
        /// </param>
        /// <returns>
        /// The resulted device.
        /// </returns>
        [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code")]
        public static IDeviceObject GetFirstDeviceByCategory(int projectHandle, int category, bool isToModify = false)
        {
            IDeviceObject firstDevice = GetDevicesByCategory(projectHandle, category).FirstOrDefault();
            // With isToModify the device is reopened for modification; otherwise the read-only
            // instance is returned.
            if (firstDevice != null && isToModify)
            {
                return AP.ObjectMgr.GetObjectToModify(firstDevice.MetaObject).Object as IDeviceObject;
            }

            return firstDevice;
        }

        /// <summary>
        /// Counts the devices found in the project, found on Category.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle to be found.
        /// </param>
        /// <param name="category">
        /// The category.
        /// </param>
        /// <returns>
        /// Returns the number of devices.
        /// </returns>
        [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code")]
        public static int CountDevices(int projectHandle, int category)
        {
            return projectHandle.CountObjects<IDeviceObject>((match) => DeviceCategories.HasCategory(match.DeviceInfo.Categories, category));
        }

        /// <summary>
        /// Gets the devices of the given type in the configuration.
        /// </summary>
        /// <typeparam name="T">
        /// The device type.
        /// </typeparam>
        /// <param name="configuration">
        /// The configuration; when null, all available configurations of the primary project.
        /// </param>
        /// <returns>
        /// The devices.
        /// </returns>
        public static IEnumerable GetDevices<T>(DeviceData.Configuration configuration)
            where T : class
        {
            IProject project = AP.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                // A null configuration means every available configuration of the primary project;
                // without a primary project the sequence is empty.
                IEnumerable<Configuration> configurations = configuration != null
                    ? new Configuration[] { configuration }
                    : Configuration.GetAvailableConfigurations(project.Handle);

                foreach (Configuration config in configurations)
                {
                    foreach (DeviceDataBase device in config)
                    {
                        // Devices of other types are skipped; evaluation is deferred until
                        // enumeration.
                        if (device is T match)
                        {
                            yield return match;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all devices by category.
        /// </summary>
        /// <param name="projectHandle">
        /// The projectHandle.
        /// </param>
        /// <param name="category">
        /// The category identification.
        /// </param>
        /// <returns>
        /// The returned devices.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use CoDeSysDeviceHelper.GetDevicesByCategoryFrom().")]
        public static IEnumerable<IDeviceObject> GetDevicesByCategory(int projectHandle, int category)
        {
            // A handle for a project that does not exist yields an empty sequence; nothing runs
            // until the sequence is enumerated.
            if (!AP.ObjectMgr8.ExistsProject(projectHandle))
            {
                yield break;
            }

            Type deviceType = typeof(IDeviceObject);

            // The requested category counts together with all its descendants; the list is sorted
            // because BinarySearch needs sorted input.
            List<int> descendents = new List<int>(DeviceCategories.GetCategoryDescendents(category));
            descendents.Add(category);
            descendents.Sort();

            foreach (Guid guid in AP.ObjectMgr.GetAllObjects(projectHandle))
            {
                // Use 'GetMetaObjectStub', because use 'GetObject' is slow for some devices (e.g.: NX3035R).
                IMetaObjectStub deviceStub = AP.ObjectMgr.GetMetaObjectStub(projectHandle, guid);

                if (deviceType.IsAssignableFrom(deviceStub.ObjectType))
                {
                    IDeviceObject device = AP.ObjectMgr.GetObjectToRead(projectHandle, guid).Object as IDeviceObject;

                    // Hidden devices are never returned.
                    if (!(device is IHiddenObject))
                    {
                        foreach (int ca in device.DeviceInfo.Categories)
                        {
                            if (descendents.BinarySearch(ca) >= 0)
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
        /// Gets the devices by category from a device.
        /// </summary>
        /// <param name="referenceStub">
        /// The device to use for finded the project primary.
        /// </param>
        /// <param name="category">
        /// The category.
        /// </param>
        /// <returns>
        /// The devices.
        /// </returns>
        public static IEnumerable<IDeviceObject> GetDevicesByCategoryFrom(IMetaObjectStub referenceStub, int category)
        {
            // Only devices under the PLC found from the reference stub are considered.
            return GetDevicesByCategory(category, CodeObject.Finder.GetPlcDevicesFrom(referenceStub));
        }

        /// <summary>
        /// Gets the devices by category from a device.
        /// </summary>
        /// <param name="stubs">
        /// The stubs.
        /// </param>
        /// <param name="category">
        /// The category.
        /// </param>
        /// <returns>
        /// The devices.
        /// </returns>
        public static IEnumerable<IDeviceObject> GetDevicesByCategory(int category, IEnumerable<IMetaObjectStub> stubs)
        {
            return GetDevicesByCategory(category, stubs.ToObjects<IDeviceObject>());
        }

        /// <summary>
        /// Gets the devices by category from a device.
        /// </summary>
        /// <param name="devices">
        /// The devices.
        /// </param>
        /// <param name="category">
        /// The category.
        /// </param>
        /// <returns>
        /// The devices.
        /// </returns>
        public static IEnumerable<IDeviceObject> GetDevicesByCategory(int category, IEnumerable<IDeviceObject> devices)
        {
            // A null sequence yields nothing.
            if (devices is null)
            {
                yield break;
            }

            // Same category rule as the project-wide overload: the category itself plus its
            // descendants, with hidden devices left out.
            var catetories = new HashSet<int>(DeviceCategories.GetCategoryDescendents(category).Prepend(category));

            foreach (var device in devices)
            {
                if (!(device is IHiddenObject))
                {
                    if (device.DeviceInfo.Categories.Any(c => catetories.Contains(c)))
                    {
                        yield return device;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all IO Mapping variables of the given project handle.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="deviceId">
        /// The device identification.
        /// </param>
        /// <returns>
        /// The returned devices.
        /// </returns>
        [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static IEnumerable<IDeviceObject> GetDevicesById(int projectHandle, string deviceId)
        {
            Type deviceType = typeof(IDeviceObject);

            foreach (Guid guid in AP.ObjectMgr.GetAllObjects(projectHandle))
            {
                // Use 'GetMetaObjectStub', because use 'GetObject' is slow for some devices (e.g.: NX3035R).
                IMetaObjectStub objectStub = AP.ObjectMgr.GetMetaObjectStub(projectHandle, guid);

                if (deviceType.IsAssignableFrom(objectStub.ObjectType))
                {
                    IDeviceObject device = AP.ObjectMgr.GetObjectToRead(projectHandle, guid).Object as IDeviceObject;
                    // Matches the exact id across all versions; every device object is read to
                    // compare.
                    if (device.DeviceIdentification.Id == deviceId)
                    {
                        yield return device;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the newest device description repository.
        /// </summary>
        /// <param name="type">
        /// The target type.
        /// </param>
        /// <param name="id">
        /// The target device identification.
        /// </param>
        /// <returns>
        /// The newest device description.
        /// </returns>
        public static IDeviceDescription GetNewestDeviceDescription(int type, string id)
        {
            return GetNewestDeviceDescription((identif) => CodeObject.Devicer.IsDevice(identif, type, id));
        }

        /// <summary>
        /// Gets the newest identification repository.
        /// </summary>
        /// <param name="id">
        /// The target device identification.
        /// </param>
        /// <returns>
        /// The newest device description.
        /// </returns>
        public static IDeviceDescription GetNewestTargetDescription(string id)
        {
            // Unlike GetPlcDeviceDescription, the id match here ignores case and any version
            // qualifies, with the newest one chosen.
            return GetNewestDeviceDescription((identif) => (CodeObject.Devicer.IsPlcDevice(identif) && identif.Id.Equals(id, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Gets the newest device description for weldera.
        /// </summary>
        /// <param name="matchDevice">
        /// The match device.
        /// </param>
        /// <returns>
        /// The newest device description.
        /// </returns>
        public static IDeviceDescription GetNewestDeviceDescription(Func<IDeviceIdentification, bool> matchDevice)
        {
            return CodeBase.DeviceHelper.GetNewestDeviceDescription(matchDevice);
        }

        /// <summary>
        /// Gets the newest device description for a type and id.
        /// </summary>
        /// <param name="deviceType">
        /// The device type.
        /// </param>
        /// <param name="deviceId">
        /// The device identification.
        /// </param>
        /// <returns>
        /// The newest device identification.
        /// </returns>
        public static IDeviceIdentification GetNewestDeviceIdentification(int deviceType, string deviceId)
        {
            return GetNewestDeviceDescription(deviceType, deviceId)?.DeviceIdentification;
        }

        /// <summary>
        /// Gets the newest device identification for a target.
        /// </summary>
        /// <param name="deviceId">
        /// The device identification.
        /// </param>
        /// <returns>
        /// The newest device identification.
        /// </returns>
        public static IDeviceIdentification GetNewestTargetIdentification(string deviceId)
        {
            return GetNewestTargetDescription(deviceId)?.DeviceIdentification;
        }

        /// <summary>
        /// Gets the newest device identification for weldera.
        /// </summary>
        /// <param name="matchDevice">
        /// The match device.
        /// </param>
        /// <returns>
        /// The newest device identification.
        /// </returns>
        public static IDeviceIdentification GetNewestDeviceIdentification(Func<IDeviceIdentification, bool> matchDevice)
        {
            return GetNewestDeviceDescription(matchDevice)?.DeviceIdentification;
        }

        /// <summary>
        /// Gets the newest identification repository for weldera.
        /// </summary>
        /// <param name="targetIdentification">
        /// The target identification to be searched.
        /// </param>
        /// <param name="parentIdentification">
        /// The parent identification.
        /// </param>
        /// <param name="matchDevice">
        /// The matching device.
        /// </param>
        /// <returns>
        /// The newest device description.
        /// </returns>
        public static IDeviceDescription GetNewestDeviceDescriptionWeldera(IDeviceIdentification targetIdentification, IDeviceIdentification parentIdentification, DeviceService.MatchDeviceCriteria matchDevice)
        {
            bool isNextoTarget = AP.NextoSystem.Looks.Target.IsDevice(targetIdentification);
            bool isCodesysTarget = CodeBus.CODESYSControl.CodesysControlWinV3x64.DeviceLook.IsDevice(targetIdentification);

            // No lookup is made without a parent, nor for a Nexto target or a
            // CodesysControlWinV3x64 target; callers get null in those cases.
            if (parentIdentification == null || isNextoTarget || isCodesysTarget)
            {
                return null;
            }

            // Where is lazy, so the parent-child check only runs while GetNewestDeviceDescription
            // enumerates the results; acceptable is shared by all those calls and read right after
            // each one sets it.
            bool acceptable = false;
            // Candidates must pass matchDevice and be accepted by the constraints service as a
            // child of the parent under this target.
            var devicesFound = ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices().
                Cast<IDeviceDescription>().
                Where(devDesc => matchDevice(devDesc.DeviceIdentification)).
                Where(
                devDesc =>
                {
                    AP.DeviceConstraintsService.VerifyParentChildRelationshipForPlc(targetIdentification, parentIdentification, devDesc.DeviceIdentification, out acceptable);
                    return acceptable;
                });

            if (devicesFound is null)
            {
                return null;
            }

            return CodeBase.DeviceHelper.GetNewestDeviceDescription(devicesFound);
        }

        /// <summary>
        /// Gets the newest identification repository for weldera.
        /// </summary>
        /// <param name="targetIdentification">
        /// The target identification to be searched.
        /// </param>
        /// <param name="parentIdentification">
        /// The parent identification.
        /// </param>
        /// <param name="matchDevice">
        /// The matching device.
        /// </param>
        /// <returns>
        /// The newest device identification.
        /// </returns>
        public static IDeviceIdentification GetNewestDeviceIdentificationWeldera(IDeviceIdentification targetIdentification, IDeviceIdentification parentIdentification, DeviceService.MatchDeviceCriteria matchDevice)
        {
            return GetNewestDeviceDescriptionWeldera(targetIdentification, parentIdentification, matchDevice)?.DeviceIdentification;
        }

        /// <summary>
        /// Determines whether [is NX5000] [the specified device].
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <returns>
        /// TRUE if is Controller.
        /// </returns>
        public static bool IsNX5000(IDeviceObject device)
        {
            // Matched by identification id only, so any version counts.
            if (device != null && device.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the hot swap support.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        [Obsolete("MULTI-TARGET.")]
        public static void SetHotSwapSupport(int projectHandle)
        {
            // Runs over every Nexto IO module; only Jet family modules with a "Nexto.CYTATRO"
            // connector holding the hot-swap parameter are touched.
            foreach (IDeviceObject device in GetDevicesByCategory(projectHandle, DeviceCategories.NextoIoModuleCategoryId))
            {
                ModuleBase moduleBase = DeviceBuilder.FindDeviceById(device.DeviceIdentification.Id) as ModuleBase;
                if (moduleBase != null)
                {
                    if (moduleBase.Family.Equals(DeviceCategories.JetFamilyId))
                    {
                        IConnector connector = device.Connectors.GetConnector("Nexto.CYTATRO");
                        if (connector.HostParameterSet.Contains(DeviceCategories.HotswapSupportOfModulesId))
                        {
                            DeviceBinding.IDeviceEditorWrapper editor = AP.DeviceEditorWrapperFactory.Create(projectHandle, device.MetaObject.ObjectGuid);
                            try
                            {
                                DeviceBinding.ParameterReference reference = new DeviceBinding.ParameterReference(editor.GetDeviceObject(false).GetMasterToolConnector().ConnectorId, DeviceCategories.HotswapSupportOfModulesId);
                                IParameter parameter = connector.HostParameterSet.GetParameter(DeviceCategories.HotswapSupportOfModulesId);

                                // Hot-swap support of modules is turned on when the project has an
                                // NX4000 and off otherwise. It is written only when it differs,
                                // and only the exact strings "TRUE" and "FALSE" are recognised;
                                // any other value is left as it is.
                                if (HasNX4000(projectHandle))
                                {
                                    if (parameter.Value == "FALSE")
                                    {
                                        editor.SetDataElementValue("TRUE", reference);
                                    }
                                }
                                else
                                {
                                    if (parameter.Value == "TRUE")
                                    {
                                        editor.SetDataElementValue("FALSE", reference);
                                    }
                                }
                            }
                            finally
                            {
                                // Every editor created here is passed to Save, even when nothing
                                // changed or a step throws.
                                editor.Save(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this project has a NX4000.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <returns>
        /// TRUE if it has, otherwise FALSE.
        /// </returns>
        [Obsolete("MULTI-TARGET. Use NextoDeviceHelper.NX4000.HasDevice().")]
        public static bool HasNX4000(int projectHandle)
        {
            // Only master modules are scanned; the first NX4000 found ends the search.
            foreach (IDeviceObject device in GetDevicesByCategory(projectHandle, DeviceCategories.NextoMasterModuleCategoryId))
            {
                if (device.DeviceIdentification.Id == NX4000.DeviceIdentificationId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this device has a NX4010.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <returns>
        /// TRUE if it has, otherwise FALSE.
        /// </returns>
        public static bool HasNX4010(IDeviceObject device)
        {
            if (device.DeviceIdentification.Id == NX4010.DeviceIdentificationId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts the ethernets.
        /// </summary>
        /// <param name="identification">
        /// The device identification.
        /// </param>
        /// <returns>
        /// The number of ethernets.
        /// </returns>
        public static int CountEthernets(IDeviceIdentification identification)
        {
            IDeviceDescription desc = AP.DeviceRepository.GetDevice(identification);

            // A description missing from the repository counts as zero Ethernet connectors.
            if (desc == null)
            {
                return 0;
            }

            IEnumerable<IConnector> ethernets = EthernetHelper.EthernetConnectors(desc);
            return ethernets.Count();
        }

        /// <summary>
        /// Gets the count range.
        /// </summary>
        /// <param name="initialAddress">
        /// The variable size.
        /// </param>
        /// <param name="sizeInBits">
        /// Size of the in bits.
        /// </param>
        /// <returns>
        /// The correct lenght of memory that will be alocated in the Master Device.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Return value parameter in exception case.")]
        [Obsolete("Use 'Evsatro.Utilities.IecVar.IecVariableHelper.GetCountRange()'")]
        public static int GetCountRange(IecVariable initialAddress, long sizeInBits)
        {
            try
            {
                // Converts a bit count into a count of elements of the address's width. Example: a
                // word address with 48 bits gives 48 / 16 = 3; integer division truncates, so 50
                // bits also gives 3.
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
                else if (initialAddress.IsLWord)
                {
                    return Convert.ToInt32(sizeInBits / 64);
                }
                else
                {
                    // An address of none of the listed widths is counted in bits.
                    return Convert.ToInt32(sizeInBits);
                }
            }
            catch
            {
                // An exception while inspecting the address falls back to the raw bit count.
                return Convert.ToInt32(sizeInBits);
            }
        }

        /// <summary>
        /// Gets the cpu id by target id.
        /// </summary>
        /// <param name="plcDeviceId">
        /// The target device identification.
        /// </param>
        /// <param name="isClusterRedundancyEnabled">
        /// Indicates that cluster mode property is enabled.
        /// </param>
        /// <returns>
        /// The cpu id.
        /// </returns>
        public static string GetCpuIdByTargetId(string plcDeviceId, bool isClusterRedundancyEnabled = false)
        {
            NetExtensions.Contracts.RequireArgNotNull(plcDeviceId, nameof(plcDeviceId));

            IDeviceIdentification plcIdentification = AP.DeviceRepository.CreateDeviceIdentification(DeviceCategories.CategoryTargetId, plcDeviceId, "0.0.0.0");
            return GetCpuIdentificationByPlc(plcIdentification, isClusterRedundancyEnabled)?.Id;
        }

        /// <summary>
        /// Gets the cpu identification by plc.
        /// </summary>
        /// <param name="plcIdentification">
        /// The target identification.
        /// </param>
        /// <param name="isClusterRedundancyEnabled">
        /// Indicates that cluster mode property is enabled.
        /// </param>
        /// <returns>
        /// The CPU identification.
        /// </returns>
        public static IDeviceIdentification GetCpuIdentificationByPlc(IDeviceIdentification plcIdentification, bool isClusterRedundancyEnabled = false)
        {
            NetExtensions.Contracts.RequireArgNotNull(plcIdentification, nameof(plcIdentification));

            // With cluster redundancy enabled the lookup asks for NoSealTarget features, otherwise
            // for NoSubTargets.
            NextoSet.TargetCpuFeatures features = isClusterRedundancyEnabled ? NextoSet.TargetCpuFeatures.NoSealTarget : NextoSet.TargetCpuFeatures.NoSubTargets;
            return AP.NextoSystem.Service.GetFirstCpu(plcIdentification, features);
        }

        /// <summary>
        /// Adds the gateway default.
        /// </summary>
        public static void AddGatewayDefault()
        {
            IGateway[] gateways = AP.OnlineMgr.GetGateways();
            // A gateway is added only when the list is empty; a null list or existing gateways
            // leave the setup alone.
            if (gateways != null && gateways.Length == 0)
            {
                IGatewayDriver2 driverGateway = AP.OnlineMgr.GetGatewayDriver(TcpDriverGuid) as IGatewayDriver2;
                // Nothing is added when the TCP driver is missing or does not implement
                // IGatewayDriver2. The new gateway is named "Gateway-1" and uses the driver's
                // freshly created parameters.
                if (driverGateway != null)
                {
                    IGatewayParams param = driverGateway.CreateParams();
                    AP.OnlineMgr.AddGateway("Gateway-1", driverGateway.DriverGuid, param);
                }
            }
        }

        /// <summary>
        /// Determines whether if it is an IO module.
        /// </summary>
        /// <param name="deviceObject">
        /// The device object.
        /// </param>
        /// <returns>
        /// TRUE if IO module, otherwise FALSE.
        /// </returns>
        public static bool IsIoModule(IDeviceObject deviceObject)
        {
            // Descendant categories of the Nexto IO module category count too; null is not an IO
            // module.
            return deviceObject != null && DeviceCategories.IsDescendetCategory(deviceObject.DeviceInfo.Categories, DeviceCategories.NextoIoModuleCategoryId);
        }

        /// <summary>
        /// Determines whether [has integrated io] [the specified dev desc].
        /// </summary>
        /// <param name="devDesc">
        /// The dev desc.
        /// </param>
        /// <returns>
        /// TRUE if has IO integrated.
        /// </returns>
        public static bool HasIntegratedIo(IDeviceDescription devDesc)
        {
            if (devDesc == null)
            {
                return false;
            }

            // Integrated IO means at least one connector of the digital module type; a null
            // description has none.
            return devDesc.Connectors.OfType<IConnector>().Any(c => c.ModuleType == DeviceCategories.DigitalCategoryId);
        }

        /// <summary>
        /// Number of digital inputs.
        /// </summary>
        /// <param name="cpuDevDesc">
        /// The cpu dev desc.
        /// </param>
        /// <returns>
        /// Number of inputs.
        /// </returns>
        public static int NumberOfIntegratedDigitalInputs(IDeviceDescription cpuDevDesc)
        {
            return ParameterHelper.GetIntegerValue(cpuDevDesc, DeviceCategories.DigitalCategoryId, DeviceCategories.NumberOfInputs, 0);
        }

        /// <summary>
        /// Number of digital outputs.
        /// </summary>
        /// <param name="cpuDevDesc">
        /// The cpu dev desc.
        /// </param>
        /// <returns>
        /// Number of outputs.
        /// </returns>
        public static int NumberOfIntegratedDigitalOutputs(IDeviceDescription cpuDevDesc)
        {
            return ParameterHelper.GetIntegerValue(cpuDevDesc, DeviceCategories.DigitalCategoryId, DeviceCategories.NumberOfOutputs, 0);
        }

        /// <summary>
        /// Gets a range of CPUs that suports IO Modules.
        /// </summary>
        /// <param name="connectors">
        /// The connectors.
        /// </param>
        /// <returns>
        /// The CPUs.
        /// </returns>
        private static int GetLimitOfIOModules(IConnectorCollection connectors)
        {
            // Null connectors give 0, meaning no CPU was found. A CPU with no
            // NumberOfMaxCommonModules parameter on any connector, or one whose value does not
            // parse, gets the default of 128.
            if (connectors != null)
            {
                // The first connector that carries the parameter decides and later ones are not
                // inspected. Example: a value of "32" returns 32, while "" or "n/a" returns 128.
                foreach (IConnector connector in connectors.Cast<IConnector>())
                {
                    IParameter8 parameter = ParameterHelper.GetConnectorParameter(DeviceCategories.NumberOfMaxCommonModulesId, connector);
                    if (parameter != null)
                    {
                        int numberOfMaxCommonModules;
                        numberOfMaxCommonModules = int.TryParse(parameter.Value, out numberOfMaxCommonModules) ? numberOfMaxCommonModules : DefaultLimitOfIOModules;

                        return numberOfMaxCommonModules;
                    }
                }

                return DefaultLimitOfIOModules;
            }

            return 0;
        }

        /// <summary>
        /// Checks if the identifier name is unique in the project.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle..
        /// </param>
        /// <param name="identifier">
        /// The identifier..
        /// </param>
        /// <param name="ownObjectGuid">
        /// The own object identification.
        /// </param>
        /// <returns>
        /// TRUE if it is unique..
        /// </returns>
        private static bool CheckUniqueIdentifier(int projectHandle, string identifier, Guid ownObjectGuid)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return false;
            }

            // Only devices with the same name count as a clash, so a task or POU named the same
            // does not block the name. The object whose Guid is ownObjectGuid is skipped so an
            // object can keep its own name; Guid.Empty skips nothing.
            foreach (Guid objGuid in AP.ObjectMgr.GetAllObjects(projectHandle, identifier))
            {
                if (objGuid != ownObjectGuid)
                {
                    IMetaObjectStub objHandleToRead = AP.ObjectMgr.GetMetaObjectStub(projectHandle, objGuid);

                    if (typeof(IDeviceObject).IsAssignableFrom(objHandleToRead.ObjectType))
                    {
                        return false;
                    }
                }
            }

            // The name must also scan as an identifier: the first token has to be of type ID, so a
            // name the scanner reads as something else, such as one starting with a digit, is
            // rejected.
            IToken token;
            IScanner scanner = AP.LanguageModelMgr.CreateScanner(identifier, false, false, false, false);

            scanner.GetNext(out token);

            return token.Type.Equals(TokenType.ID);
        }

        /// <summary>
        /// Checks whether the text scans as an identifier.
        /// </summary>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        /// <returns>
        /// TRUE if the first token is an identifier.
        /// </returns>
        private static bool ScansAsIdentifier(string identifier)
        {
            IToken token;
            IScanner scanner = AP.LanguageModelMgr.CreateScanner(identifier, false, false, false, false);
            scanner.GetNext(out token);
            return token.Type.Equals(TokenType.ID);
        }

        /// <summary>
        /// This method hides the modbus task of configurator.
        /// </summary>
        /// <param name="metaObject">
        /// The meta object.
        /// </param>
        /// <returns>
        /// if show objects recebe the bool value.
        /// </returns>
        private static bool IsModbusTask(IMetaObjectStub metaObject)
        {
            // Modbus and PID tasks are recognised by name prefix and the configuration task by
            // exact name; all comparisons are ordinal and apply only to task objects.
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) && metaObject.Name.StartsWith("ATModbus", StringComparison.Ordinal);
        }

        /// <summary>
        /// This method hides the configuration task of configurator.
        /// </summary>
        /// <param name="metaObject">
        /// The meta object.
        /// </param>
        /// <returns>
        /// if show objects recebe the bool value.
        /// </returns>
        private static bool IsConfigurationTask(IMetaObjectStub metaObject)
        {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) && metaObject.Name.Equals("Configuration", StringComparison.Ordinal);
        }

        /// <summary>
        /// This method is default Pid Task Callback for Hide Object.
        /// </summary>
        /// <param name="metaObject">
        /// The values for identification of device.
        /// </param>
        /// <returns>
        /// if show objects recebe the bool value.
        /// </returns>
        private static bool IsPidTask(IMetaObjectStub metaObject)
        {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) && metaObject.Name.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
        }

        /// <summary>
        /// This method is from nextoBus..
        /// </summary>
        /// <param name="metaObject">
        /// The values for identification of device.
        /// </param>
        /// <returns>
        /// if show objects recebe the bool value.
        /// </returns>
        private static bool IsNextoBus(IMetaObjectStub metaObject)
        {
            // Objects that are not devices, and devices without the NextoBus category, do not
            // count as bus objects.
            IDeviceObject device = GetDevice(metaObject.ProjectHandle, metaObject.ObjectGuid);
            return device != null && DeviceCategories.HasCategory(device.DeviceInfo.Categories, DeviceCategories.NextoBus);
        }
    }
}
