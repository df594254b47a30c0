/*
 * Provides the shared behaviour of CPU modules in a device configuration. Properties read the CPU
 * connector's diagnostic, retain, persistent and identity parameters, and a compile-time
 * verification pass checks the CPU setup. Verify runs a fixed series of checks that read
 * parameters, target settings and the project tree, and they report problems through the
 * IVerifier. Static walkers collect devices below the CPU's connectors. The Modbus branch checks
 * those devices' mappings and then rebuilds their tasks through UpdateModbusTasks, so verification
 * also changes the project. Several checks look up the primary project and its CPU rather than
 * this instance, and the memory-range checks compare against the target's output size.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.SystemInstances;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.TaskConfig;
    using CodeBase.DeviceBinding;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using CodeBase.Verifiers;
    using Protocols.Verifiers;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.Modules.Modbus;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Devices.Verification;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// Represents a CPU module.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "The method is the first of the region.")]
    [Serializable]
    public abstract class CpuDataBase : ModuleDataBase, ICpuDevice, IVerifiableOnCompilation
    {
        /// <summary>
        /// Address range size for CPU channels.
        /// </summary>
        public const int AddressRangeSize = 20;

        /// <summary>
        /// Maximum number of serial/parallel data bits
        /// </summary>
        public const int MaxSerialDataBits = 11;

        /// <summary>
        /// Slot number for projects created in standalone mode
        /// </summary>
        public const int RackSlotForStandAloneProjects = 255;

        /// <summary>
        /// Modbus Pou Suffix.
        /// </summary>
        public const string ModbusPouSuffix = "_Instance.Task";

        /// <summary>
        /// Module type of the serial interfaces.
        /// </summary>
        private const int SerialModuleType = 60003;

        /// <summary>
        /// Maximum number of permitted mappings per instance.
        /// </summary>
        private const int MaximumPermitedMappingsPerInstance = 128;

        /// <summary>
        /// Fixed EtherCAT address.
        /// </summary>
        private const int CpuFixedEtherCatAddress = 65520;

        /// <summary>
        /// Default maximum number of Ethernet extensions.
        /// </summary>
        private const int DefaultMaxExtensionsEthernet = 0;

        /// <summary>
        /// Default maximum number of Profibus extensions.
        /// </summary>
        private const int DefaultMaxExtensionsProfibus = 0;

        /// <summary>
        /// Profibus type.
        /// </summary>
        private const int ProfibusType = 33;

        /// <summary>
        /// Device id of the Profibus interface.
        /// </summary>
        protected static readonly string ProfibusDeviceId = new NX5001().DeviceId;

        /// <summary>
        /// Device id of the bus expansion.
        /// </summary>
        protected static readonly string BusExpansionDeviceId = new NX4000().DeviceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuDataBase"/> class.
        /// </summary>
        protected CpuDataBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuDataBase"/> class.
        /// </summary>
        /// <param name="uniqueId">The unique id.</param>
        /// <param name="configuration">The configuration.</param>
        protected CpuDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the CPU connector module type.
        /// </summary>
        public abstract int CPUConnectorModuleType { get; }

        /// <summary>
        /// Gets the allowed slot.
        /// </summary>
        [XmlIgnore]
        public virtual int SlotAllowed
        {
            get
            {
                // The same slot number is returned for every CPU unless a derived class overrides
                // this virtual getter.
                return 2;
            }
        }

        /// <summary>
        /// Gets or sets the size of the diagnostic information.
        /// </summary>
        /// <value>
        /// The size of the diagnostic information.
        /// </value>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // The diagnostic range is held by CpuDeviceMethods rather than in a field of this
                // class, so the getter and the setter below both route through that helper.
                return CpuDeviceMethods.GetDiagInfo(this);
            }

            set
            {
                // The assigned range is passed to CpuDeviceMethods for storage, and the getter
                // reads it back from the same place.
                CpuDeviceMethods.SetDiagInfo(this, value);
            }
        }

        /// <summary>
        /// Read the diagnostics address size
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                // The size comes from the same helper as DiagInfo, and GetAllIecVariables uses it
                // to decide whether a diagnostics reference is produced.
                return CpuDeviceMethods.GetDiagInfoSize(this);
            }
        }

        /// <summary>
        /// Retentive address.
        /// </summary>
        /// <value>
        /// The size of the Retentive information.
        /// </value>
        public IecVariableRange RetainInfo
        {
            get
            {
                // The start address is read from parameter 0x80000080 of the CPU connector, which
                // is the same id VerifyRetainMemoryRange checks against the target's output size.
                var retainAddress = ParameterHelper.GetParameter(
                    0x80000080,
                    DeviceObject,
                    CPUConnectorModuleType);

                if (retainAddress == null)
                {
                    // With no parameter the property still returns a range, with start 0 and
                    // length 0, so callers never receive null.
                    return DeviceHelper.MakeRetainAddress(0, 0);
                }

                // Convert.ToInt32 throws FormatException on a non-numeric value. The length comes
                // from CpuDeviceMethods, not from parameter 0x80000081 that
                // VerifyRetainMemoryRange reads as the size.
                return DeviceHelper.MakeRetainAddress(Convert.ToInt32(retainAddress.Value, CultureInfo.InvariantCulture), CpuDeviceMethods.GetRetainableMemoryLength(this));
            }
        }

        /// <summary>
        /// Persistent address.
        /// </summary>
        /// <value>
        /// The size of the Persistent information.
        /// </value>
        public IecVariableRange PersistentInfo
        {
            get
            {
                // The start address is read from parameter 0x80000082, the same id
                // VerifyPersistentMemoryRange checks.
                var persistentAddress = ParameterHelper.GetParameter(
                    0x80000082,
                    DeviceObject,
                    CPUConnectorModuleType);

                if (persistentAddress == null)
                {
                    // A missing parameter yields a zero-start, zero-length persistent range
                    // instead of null.
                    return DeviceHelper.MakePersistentAddress(0, 0);
                }

                // The length comes from CpuDeviceMethods, while the verification reads the size
                // from parameter 0x80000083. A non-numeric address makes Convert.ToInt32 throw.
                return DeviceHelper.MakePersistentAddress(Convert.ToInt32(persistentAddress.Value, CultureInfo.InvariantCulture), CpuDeviceMethods.GetPersistentableMemoryLength(this));
            }
        }

        /// <summary>
        /// Gets the instance id.
        /// </summary>
        [XmlIgnore]
        public override int InstanceId
        {
            get
            {
                // Parameter 0x80000050 carries both the InstanceID and the ProducerId
                // sub-elements. This property and ProducerID each fetch it on every read.
                var parameter = ParameterHelper.GetParameter(0x80000050, DeviceObject, CPUConnectorModuleType);
                if (parameter != null)
                {
                    // A value the IEC converter cannot turn into an Int32 gives 0. Callers
                    // therefore cannot tell a failed conversion from a missing parameter or a real
                    // 0.
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, parameter.SubElements["InstanceID"].Value, out int instanceId))
                    {
                        return 0;
                    }

                    return instanceId;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the producer id.
        /// </summary>
        [XmlIgnore]
        public override int ProducerID
        {
            get
            {
                var parameter = ParameterHelper.GetParameter(0x80000050, DeviceObject, CPUConnectorModuleType);
                if (parameter != null)
                {
                    // Same pattern as InstanceId on the ProducerId sub-element: a failed
                    // conversion and a missing parameter both give 0.
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, parameter.SubElements["ProducerId"].Value, out int producerId))
                    {
                        return 0;
                    }

                    return producerId;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the maximum number of Ethernet extensions/interfaces supported by the target.
        /// </summary>
        public int MaxExtentionsInterfacesEthernet
        {
            get
            {
                // The nested setting ethernet_extension_interface_config/max_interfaces is tried
                // first. Only when it is absent does the flat max_extensions_interfaces_ethernet
                // key apply.
                object setting = TargetDevice.GetTargetSetting(this.Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "ethernet_extension_interface_config", "max_interfaces");
                if (setting == null)
                {
                    string settingName = "max_extensions_interfaces_ethernet";
                    setting = TargetDevice.GetTargetSetting(this.Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", settingName);
                    // When neither setting exists, DefaultMaxExtensionsEthernet is used as a
                    // string so the parse below handles every case alike. The target then allows
                    // no Ethernet extensions.
                    setting = setting != null ? setting : DefaultMaxExtensionsEthernet.ToString(CultureInfo.InvariantCulture);
                }

                // A setting whose text is not an integer, for example "two", also yields 0, the
                // strictest limit.
                if (!int.TryParse(setting.ToString(), out int maxInterfaces))
                {
                    return 0;
                }

                return maxInterfaces;
            }
        }

        /// <summary>
        /// Gets the maximum number of Profibus extensions/interfaces supported by the target.
        /// </summary>
        public int MaxExtentionsInterfacesProfibus
        {
            get
            {
                // The lookup order matches the Ethernet property: nested
                // profibus_extension_interface_config/max_interfaces first, then the flat key.
                object setting = TargetDevice.GetTargetSetting(this.Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "profibus_extension_interface_config", "max_interfaces");
                if (setting == null)
                {
                    string settingName = "max_extensions_interfaces_profibus";
                    setting = TargetDevice.GetTargetSetting(this.Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", settingName);
                    // Missing settings fall back to DefaultMaxExtensionsProfibus, so no Profibus
                    // extension is permitted.
                    setting = setting != null ? setting : DefaultMaxExtensionsProfibus.ToString(CultureInfo.InvariantCulture);
                }

                // Unparsable text yields 0, and VerifyMaxExtensionsProfibus then reports any
                // NX5001 in the project outside simulation mode.
                if (!int.TryParse(setting.ToString(), out int maxInterfaces))
                {
                    return 0;
                }

                return maxInterfaces;
            }
        }

        /// <summary>
        /// Gets the connector that holds the diagnostic variable name.
        /// </summary>
        [XmlIgnore]
        protected override IConnector DiagVariableNameConnector
        {
            get
            {
                // The connector is resolved by CpuDeviceMethods each time it is read, not cached.
                return CpuDeviceMethods.GetDiagVariableNameConnector(this);
            }
        }

        /// <summary>
        /// Gets the IEC variables.
        /// </summary>
        /// <returns>The IEC variable references of all diagnostic variables.</returns>
        public override IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            // This is a lazy iterator, so the sizes and ranges are evaluated only when the caller
            // enumerates. Zero, one, two or three references come out, in the order diagnostics,
            // retain, persistent.
            if (this.DiagInfoSize > 0)
            {
                // Each reference is a read-only input bound to the object GUID of the device
                // behind ChildConnector and labelled with this device's name plus a localized area
                // title.
                yield return new IecVariableRef(this.DiagInfo, Access.Read, ShareOption.Input, ShareOption.None, this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, Guid.Empty, this.DeviceName, Strings.CpuDataBase_Diagnostics);
            }

            // The retain reference is only produced when CpuDeviceMethods reports a non-zero
            // length, so a CPU with no retainable memory exposes no empty variable.
            if (CpuDeviceMethods.GetRetainableMemoryLength(this) > 0)
            {
                yield return new IecVariableRef(this.RetainInfo, Access.Read, ShareOption.Input, ShareOption.None, this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, Guid.Empty, this.DeviceName, Strings.CpuDataBase_Retain);
            }

            // The persistent area follows the same rule: a length of 0 suppresses the reference.
            if (CpuDeviceMethods.GetPersistentableMemoryLength(this) > 0)
            {
                yield return new IecVariableRef(this.PersistentInfo, Access.Read, ShareOption.Input, ShareOption.None, this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, Guid.Empty, this.DeviceName, Strings.CpuDataBase_Persistent);
            }
        }

        /// <summary>
        /// Gets all devices connected to this CPU.
        /// </summary>
        /// <param name="moduleType">The module type.</param>
        /// <param name="onlyModbus">The only modbus.</param>
        /// <returns>
        /// IEnumerable of <see cref="IDeviceObject"/>.
        /// </returns>
        public IEnumerable<IDeviceObject> GetConnectedDevices(int moduleType, bool onlyModbus)
        {
            // The walk starts from this CPU's own meta object. The result is lazy, so project
            // objects are read only while it is enumerated.
            return GetConnectedDevicesRecursive(moduleType, onlyModbus, MetaObject);
        }

        /// <summary>
        /// Gets all devices connected to this CPU recursively.
        /// </summary>
        /// <param name="moduleType">The module type.</param>
        /// <param name="onlyModbus">The only modbus.</param>
        /// <param name="dev">The dev.</param>
        /// <returns>
        /// IEnumerable of <see cref="IDeviceObject"/>.
        /// </returns>
        public static IEnumerable<IDeviceObject> GetConnectedDevicesRecursive(int moduleType, bool onlyModbus, IMetaObject dev)
        {
            // Each sub-object is fetched for reading by its GUID in the same project as the
            // starting object.
            foreach (Guid childGuid in dev.SubObjectGuids)
            {
                var childMetaObj = SystemInstances.ObjectMgr.GetObjectToRead(dev.ProjectHandle, childGuid);
                // Only children that are explicit connectors have their attached devices inspected
                // here. Every other child is only descended into by the recursion below.
                var connector = childMetaObj.Object as IExplicitConnector;
                if (connector != null)
                {
                    foreach (Guid devChildGuid in connector.MetaObject.SubObjectGuids)
                    {
                        var devMetaObj = SystemInstances.ObjectMgr.GetObjectToRead(dev.ProjectHandle, devChildGuid);
                        var device = devMetaObj.Object as IDeviceObject;
                        if (device != null)
                        {
                            // With onlyModbus false every device passes. With it true, only
                            // devices whose identification id ModbusDataBase recognises are
                            // considered.
                            if (!onlyModbus || ModbusDataBase.IsModbusDeviceId(device.DeviceIdentification.Id))
                            {
                                bool connectorExist = false;

                                // A device qualifies if at least one of its connectors has the
                                // requested module type. The scan stops at the first match, so a
                                // device is yielded once per connector it sits under, however many
                                // matching connectors it has.
                                foreach (IConnector conn in device.Connectors)
                                {
                                    if (conn.ModuleType == moduleType)
                                    {
                                        connectorExist = true;
                                        break;
                                    }
                                }

                                if (connectorExist)
                                {
                                    yield return device;
                                }
                            }
                        }
                    }
                }

                // Recursion follows the child itself, so devices nested under every device below
                // a connector are reached.
                if (childMetaObj.SubObjectGuids.Length > 0)
                {
                    // Results are produced depth first: devices directly under this level's
                    // connectors come before devices found in nested levels.
                    foreach (var x in GetConnectedDevicesRecursive(moduleType, onlyModbus, childMetaObj))
                    {
                        yield return x;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the connected modbus devices by category.
        /// </summary>
        /// <param name="dev">The dev.</param>
        /// <param name="categories">The categories.</param>
        /// <returns>
        /// IEnumerable of <see cref="IDeviceObject"/>.
        /// </returns>
        public static IEnumerable<IDeviceObject> GetConnectedModbusDevicesByCategory(IMetaObject dev, params int[] categories)
        {
            // Mirrors GetConnectedDevicesRecursive, but filters by device category instead of
            // connector module type and always requires a Modbus device id.
            foreach (Guid childGuid in dev.SubObjectGuids)
            {
                var childMetaObj = SystemInstances.ObjectMgr.GetObjectToRead(dev.ProjectHandle, childGuid);
                var connector = childMetaObj.Object as IExplicitConnector;
                if (connector != null)
                {
                    foreach (Guid devChildGuid in connector.MetaObject.SubObjectGuids)
                    {
                        var devMetaObj = SystemInstances.ObjectMgr.GetObjectToRead(dev.ProjectHandle, devChildGuid);
                        var devObj = devMetaObj.Object as IDeviceObject;
                        if (devObj != null && ModbusDataBase.IsModbusDeviceId(devObj.DeviceIdentification.Id))
                        {
                            // This query keeps the requested categories that the device also
                            // lists. With no categories passed it is always empty and nothing is
                            // yielded.
                            var devCategories = from category in categories
                                                where devObj.DeviceInfo.Categories.Contains(category)
                                                select category;

                            // A LINQ query is never null, so only the count matters: one shared
                            // category is enough. Count() enumerates the query each time it runs.
                            if (devCategories != null && devCategories.Count() > 0)
                            {
                                yield return devObj;
                            }
                        }
                    }
                }

                // As in GetConnectedDevicesRecursive, recursion follows the child itself.
                if (childMetaObj.SubObjectGuids.Length > 0)
                {
                    foreach (var x in GetConnectedModbusDevicesByCategory(childMetaObj, categories))
                    {
                        yield return x;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the modbus tasks.
        /// </summary>
        /// <param name="devices">The devices.</param>
        /// <param name="target">The target.</param>
        public static void UpdateModbusTasks(IEnumerable<IDeviceObject> devices, IMetaObjectStub target)
        {
            // Without a target there is no task configuration to update, so the method leaves all
            // tasks untouched.
            if (target == null)
            {
                return;
            }

            int projectHandle = target.ProjectHandle;
            // The task configuration is searched for beneath the target in the same project. If
            // none exists, nothing is created or removed.
            var stubTaskConfigEquipament = CoDeSysDeviceHelper.FindObjectInProject(projectHandle, target.ObjectGuid, typeof(ITaskConfigObject));
            if (stubTaskConfigEquipament == null)
            {
                return;
            }

            var originalTasks = new List<ITaskObject>();

            // Only tasks whose names start with "ATModbus" (ordinal, case-sensitive) are
            // collected. Other tasks under the task configuration are never touched.
            foreach (var stubObj in stubTaskConfigEquipament.SubObjectGuids)
            {
                var task = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, stubObj);
                if (task.Name.StartsWith("ATModbus", StringComparison.Ordinal))
                {
                    var meta = SystemInstances.ObjectMgr.GetObjectToRead(task.ProjectHandle, task.ObjectGuid);
                    // An object that is not an ITaskObject is added as null. The name lookup below
                    // treats such entries as non-matching through its NullReferenceException
                    // handler.
                    originalTasks.Add(meta.Object as ITaskObject);
                }
            }

            // All devices are resolved through the configuration found for the target, so every
            // device passed in must belong to that configuration.
            var config = Configuration.FindConfigurationForTarget(target.ProjectHandle, target.ObjectGuid);
            foreach (var device in devices)
            {
                // The device's data object supplies the task name it expects, and that name is
                // matched against the existing tasks.
                var modbusDevice = config.GetDevice(device.MetaObject.ObjectGuid) as ModbusDataBase;

                string taskName = modbusDevice.Task.Name;

                // The first existing task whose name equals the expected name is reused. An entry
                // whose name cannot be read is treated as no match rather than aborting the
                // update.
                var task = originalTasks.Find(t =>
                {
                    try
                    {
                        return t.Name == taskName;
                    }
                    catch (NullReferenceException)
                    {
                        return false;
                    }
                });

                if (task != null)
                {
                    // Removing the matched task means it is kept and no later device can claim it.
                    // Whatever stays in originalTasks after the loop is deleted.
                    originalTasks.Remove(task);

                    if (task.POUs.Count > 0)
                    {
                        // The first POU is renamed to the device name plus ModbusPouSuffix. For a
                        // device named Slave1 this gives "Slave1_Instance.Task", and the
                        // assignment only happens when the current name differs.
                        var pouInstanceName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", device.MetaObject.Name, ModbusPouSuffix);
                        if (!task.POUs[0].Name.Equals(pouInstanceName, StringComparison.Ordinal))
                        {
                            task.POUs[0].Name = pouInstanceName;
                        }
                    }
                }
                else
                {
                    // When no existing task has the expected name, the device's task object
                    // creates a new one.
                    modbusDevice.Task.Create();
                }

                // Parameters and bus-cycle information are applied for every device, whether its
                // task was reused or newly created.
                modbusDevice.Task.ApplyModbusParameters();
                modbusDevice.UpdateBusCycleTaskInformation();
            }

            // These are ATModbus tasks no current device claimed. For example, if tasks for
            // devices A and B exist but only A is passed in, B's task is removed.
            foreach (var task in originalTasks)
            {
                // Removal only happens when the task has a meta object and it still exists in the
                // project, so a task already deleted elsewhere is skipped.
                if (task.MetaObject != null && SystemInstances.ObjectMgr.ExistsObject(projectHandle, task.MetaObject.ObjectGuid))
                {
                    SystemInstances.ObjectMgr.RemoveObject(projectHandle, task.MetaObject.ObjectGuid);
                }
            }
        }

        /// <summary>
        /// Verifies the CPU configuration.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="afterCompile">Whether the verification runs after the compilation.</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // The checks run before compilation only. A post-compile call does nothing, not even
            // the base verification.
            if (afterCompile)
            {
                return;
            }

            // Base-class checks run first, and then the CPU-specific checks below run in this
            // fixed order. Each check reports errors through the verifier and does not stop the
            // ones after it.
            base.Verify(verifier, afterCompile);

            // Memory-area checks come first, comparing the diagnostics, persistent, retain and
            // sequence-of-events areas against the target's output size.
            this.VerifyDiagnosticsAddressSize(verifier);
            this.VerifyPersistentMemoryRange(verifier);
            this.VerifyRetainMemoryRange(verifier);
            this.VerifyIsSupportedRack(verifier);
            this.VerifySoeMemoryRange(verifier);
            // These are serial port, Ethernet, EtherNet/IP and Modbus checks.
            // PerformModbusVerifications also rewrites the Modbus tasks, so a verification run can
            // change the project.
            this.PerformComConnectorVerifications(verifier);
            EthernetHelper.ValidateEthernetConnectors(DeviceObject, verifier);
            this.PerformExtensionsEthernetVerifications(verifier);
            this.PerformEthernetIPVerifications(verifier);
            this.PerformModbusVerifications(verifier);
            // These are Profibus checks: the interface count, the network and device addresses
            // against each network's hsa, and the station addresses of slaves.
            this.PerformExtensionsProfibusVerifications(verifier);
            VerifyHighestAddressProfibus(verifier);
            this.VerifyAddressSlavesProfibus(verifier);
            // The last group checks the number of safety CPUs, the bus expansion rack ids and the
            // total rack count.
            this.PerformSafetyCpuVerifications(verifier);
            this.VerifyBusExpansionRackId(verifier);
            this.VerifyMaximumRacks(verifier);
        }

        /// <summary>
        /// Verify maximum number of racks.
        /// </summary>
        /// <param name="verifier">The verifier</param>
        protected void VerifyMaximumRacks(IVerifier verifier)
        {
            // Only racks that hold a bus expansion in a checked slot are counted, as
            // GetNumberOfRacks does.
            int numbRacksUsed = this.GetNumberOfRacks();

            // The limit comes from parameter 0x80000072 of the CPU connector. Without it the rack
            // count is not limited.
            var parameter = ParameterHelper.GetParameter(0x80000072, this.DeviceObject, this.CPUConnectorModuleType);

            if (parameter != null)
            {
                // int.Parse throws FormatException on non-integer text, so a malformed limit stops
                // this check with an exception instead of an error message.
                var numberMaxRacks = int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                // Only exceeding the limit is an error. For example, 3 racks against a limit of 2
                // is reported, and 2 against 2 is not.
                if (numbRacksUsed > numberMaxRacks)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, Strings.CNFG_MaxNumberOfRacks, numberMaxRacks);
                    verifier.NotifyError(this.UniqueId, message);
                }
            }
        }

        /// <summary>
        /// Returns the total number of racks used in the configuration
        /// </summary>
        /// <returns>The number of racks that hold a bus expansion.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The method not is like a property.")]
        protected int GetNumberOfRacks()
        {
            // The count walks every device in this CPU's configuration and considers only racks
            // that have connected devices.
            int numberOfRacks = 0;
            foreach (DeviceDataBase device in this.Configuration)
            {
                var rack = device as RackDataBase;

                if (rack != null && rack.HasConnectedDevices)
                {
                    var lastModuleGuid = Guid.Empty;
                    // The rack's device list is walked in order. A module spanning several slots
                    // may appear under several entries with the same GUID.
                    var slot1ModuleGuids = rack.GetDeviceList();

                    foreach (Guid deviceGuid in slot1ModuleGuids)
                    {
                        // Empty entries are skipped, and so are repeats of the module just
                        // checked, so a multi-slot module is inspected once.
                        if (deviceGuid == Guid.Empty || deviceGuid == lastModuleGuid)
                        {
                            continue;
                        }

                        var module = this.Configuration.GetDevice(deviceGuid) as ModuleDataBase;
                        if (module != null)
                        {
                            // Only check devices in the first and last slot because we only need to detect the presence of a BC or CPU.
                            // If the device is in the first or last slot check it.
                            if (module.RackSlot == module.Rack.TotalSlots - 2 || module.RackSlot == 0)
                            {
                                // If a BusExpansion is present in the rack, just count it.
                                if (this.Configuration.GetDevice(deviceGuid) is IBusExpansion)
                                {
                                    // The first bus expansion found counts the rack and stops its
                                    // scan, so each rack adds at most 1.
                                    numberOfRacks++;
                                    break;
                                }

                                // Only modules in the two checked slots are remembered as the last
                                // inspected, so the repeat skip applies to them alone. With
                                // TotalSlots 10, the checked slots are 0 and 8.
                                lastModuleGuid = deviceGuid;
                            }
                        }
                    }
                }
            }

            return numberOfRacks;
        }

        /// <summary>
        /// New value ethercat address
        /// </summary>
        /// <returns>dictionary</returns>
        protected override IDictionary<long, string> GetNewValuesEthercatAddress()
        {
            // Only parameters whose current value differs end up in the dictionary. An empty
            // result means nothing needs to be written.
            Dictionary<long, string> changesDictionary = new Dictionary<long, string>();
            var rackSlot = this.RackSlot;

            if (this.Rack != null)
            {
                // Both addresses are only produced for a CPU placed in a rack. The slot address is
                // also only considered when the first parameter exists.
                var parameter = ParameterHelper.GetConnectorParameter(0x40110000, this.ChildConnector);
                if (parameter != null)
                {
                    // The first parameter is compared, as ordinal text, against the fixed value
                    // CpuFixedEtherCatAddress.
                    string fixedAddress = CpuFixedEtherCatAddress.ToString(CultureInfo.InvariantCulture);
                    if (string.CompareOrdinal(fixedAddress, parameter.Value) != 0)
                    {
                        changesDictionary.Add(parameter.Id, fixedAddress);
                    }

                    // The second parameter holds a combined rack and slot value, computed below.
                    parameter = ParameterHelper.GetConnectorParameter(0x80000010, this.ChildConnector);
                    if (parameter != null)
                    {
                        // The rack number goes in the high byte and the slot in the low byte. For
                        // example, rack 2 and slot 3 give (2 << 8) + 3 = 515.
                        string sampleToValue = ((this.Rack.Number << 8) + rackSlot).ToString(CultureInfo.InvariantCulture);
                        if (string.CompareOrdinal(sampleToValue, parameter.Value) != 0)
                        {
                            changesDictionary.Add(parameter.Id, sampleToValue);
                        }
                    }
                }
            }

            return changesDictionary;
        }

        /// <summary>
        /// Verify highest address profibus.
        /// </summary>
        /// <param name="verifier">The verifier</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Not is Hungarian notation.")]
        protected static void VerifyHighestAddressProfibus(IVerifier verifier)
        {
            // The check works on the primary project as a whole, not on this CPU's configuration,
            // and does nothing when no primary project is open.
            var project = SystemInstances.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                int prjHandle = project.Handle;
                int hsa = 0;
                int fdlAdd = 0;

                // Every NX5001 device in the project is treated as a Profibus network and checked
                // on its own.
                var profibusNetworks = CoDeSysDeviceHelper.GetDevicesById(prjHandle, CpuDataBase.ProfibusDeviceId);
                foreach (var networkDevice in profibusNetworks)
                {
                    // Read network properties.
                    var parameter = networkDevice.Connectors[1].HostParameterSet.GetParameter(0x50000);
                    // hsa is read from parameter 0x50000 of the second connector. int.Parse throws
                    // on a blank or non-numeric value.
                    hsa = int.Parse(parameter.SubElements["hsa"].Value, CultureInfo.InvariantCulture);

                    // A blank fdlAdd is not parsed. fdlAdd then keeps the value read for the
                    // previous network, or 0 for the first one.
                    if (!string.IsNullOrWhiteSpace(parameter.SubElements["fdlAdd"].Value))
                    {
                        fdlAdd = int.Parse(parameter.SubElements["fdlAdd"].Value, CultureInfo.InvariantCulture);
                    }

                    // The network's own fdlAdd must not exceed its hsa and must not be 126. With
                    // hsa 30, an fdlAdd of 31 or 126 is reported against the network.
                    if (fdlAdd > hsa || fdlAdd == 126)
                    {
                        var errorMessages = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.NX5001_ErrorHSA, networkDevice.MetaObject.Name);
                        verifier.NotifyError(networkDevice.MetaObject.ObjectGuid, errorMessages);
                    }

                    // Read device properties.
                    foreach (var guid in networkDevice.MetaObject.SubObjectGuids)
                    {
                        var deviceNode = CoDeSysDeviceHelper.GetDevice(prjHandle, guid);
                        if (deviceNode != null)
                        {
                            int deviceHsa = 0;
                            // Each child device's address is read from parameter 0x50001 of its
                            // first connector, and int.Parse throws on non-numeric text.
                            deviceHsa = int.Parse(deviceNode.Connectors[0].HostParameterSet.GetParameter(0x50001).Value, CultureInfo.InvariantCulture);
                            // Every child device is held to the same rule as the network's fdlAdd.
                            // With hsa 30, a device at 31 or at 126 is reported against that
                            // device.
                            if (deviceHsa > hsa || deviceHsa == 126)
                            {
                                var errorMessages = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.NX5001_ErrorHSA, deviceNode.MetaObject.Name);
                                verifier.NotifyError(deviceNode.MetaObject.ObjectGuid, errorMessages);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of profibus.
        /// </summary>
        /// <returns>Number of profibus.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        protected int GetNumberOfProfibusInConfiguration()
        {
            // Counts the devices in this configuration whose identification id equals
            // ProfibusDeviceId. Devices without a device object are skipped.
            int numberOfProfibus = 0;

            foreach (DeviceDataBase device in this.Configuration)
            {
                // The id comparison is ordinal, so it is exact and case-sensitive.
                if (device.DeviceObject != null && device.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                {
                    numberOfProfibus++;
                }
            }

            return numberOfProfibus;
        }

        /// <summary>
        /// Gets the number of profibus networks no debug mode.
        /// </summary>
        /// <returns>Number of profibus.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        protected int GetNumberOfProfibusNetworksInConfiguration()
        {
            // Counts the same NX5001 devices, but only those whose parameter 0x80000006 still
            // holds its default value.
            int numberOfProfibus = 0;

            foreach (DeviceDataBase device in this.Configuration)
            {
                if (device.DeviceObject != null && device.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                {
                    // The parameter is taken from the device's first connector and is used without
                    // a null check.
                    var parameter = ParameterHelper.GetConnectorParameter(0x80000006, device.DeviceObject.Connectors[0]);
                    // A device whose parameter was changed from its default is left out of the
                    // count.
                    if (parameter.Value == parameter.DefaultValue)
                    {
                        numberOfProfibus++;
                    }
                }
            }

            return numberOfProfibus;
        }

        /// <summary>
        /// Verifies whether there are BusExpansion devices connected and they are inserted on the correct
        /// Rack ( RackId = 0 ). It also checks whether shifted RackIds are used but they do not include a
        /// rack id 0.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        protected void VerifyBusExpansionRackId(IVerifier verifier)
        {
            // Maps each rack number to an ArrayList of the ordinal positions of the racks that use
            // that number. A list with more than one entry means a duplicated rack id.
            Hashtable rackIdBusexpSlots = new Hashtable();
            int numberOfRacks = 0;
            int numberOfBusExpansions = 0;

            try
            {
                foreach (DeviceDataBase item in this.Configuration)
                {
                    // Data is only collected when this CPU is the primary CPU of its project.
                    // Otherwise the map and counters stay empty and none of the checks below can
                    // report anything.
                    if (RedundancyHelper.IsPrimaryCpu(this.MetaObject.ProjectHandle, this.MetaObject.ObjectGuid))
                    {
                        RackDataBase rack = item as RackDataBase;

                        // Only racks with connected devices take part. An empty rack neither
                        // claims a number nor counts toward numberOfRacks.
                        if (typeof(RackDataBase).IsAssignableFrom(item.GetType()) && rack.HasConnectedDevices)
                        {
                            // The rack's number is the key. For example, racks numbered 0, 1 and 1
                            // give key 0 with [0] and key 1 with [1, 2].
                            int key = rack.Number;

                            if (rackIdBusexpSlots[key] == null)
                            {
                                // The list for a rack number is created on first use.
                                rackIdBusexpSlots[key] = new ArrayList();
                            }

                            ((ArrayList)rackIdBusexpSlots[key]).Add(numberOfRacks);
                            // The counter is both the next ordinal stored in the lists and the
                            // total number of populated racks used by the multi-rack check.
                            numberOfRacks++;
                        }

                        // Bus expansions are counted across the whole configuration, independently
                        // of which rack they sit in.
                        if (item.MetaObject != null && Configuration.FindDevice(item.MetaObject) is IBusExpansion)
                        {
                            numberOfBusExpansions++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception while collecting becomes a verifier error that suggests a clean
                // rebuild. The checks below still run on whatever was collected before the
                // exception.
                string message = string.Format(CultureInfo.InvariantCulture, "Clean and rebuild the project, exception: {0}", ex.Message);
                verifier.NotifyError(this.UniqueId, message);
            }

            // Check for shifted RackIds that do not contain rackId = 0.
            bool primaryRackExists = false;
            // Each rack number is checked for duplicates. primaryRackExists becomes true on the
            // first pass when key 0 exists anywhere in the map.
            foreach (int rackId in rackIdBusexpSlots.Keys)
            {
                if (rackIdBusexpSlots.ContainsKey(0))
                {
                    primaryRackExists = true;
                }

                // Two or more racks sharing a number are reported once per duplicated number, with
                // an empty GUID, so the error is not tied to a device.
                if (((ArrayList)rackIdBusexpSlots[rackId]).Count > 1)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, Strings.CNFG_DuplicateRackid, rackId);
                    verifier.NotifyError(default(Guid), message);
                }
            }

            // When racks exist but none uses number 0, one error is raised. Racks numbered 1 and
            // 2, for example, trigger it.
            if (rackIdBusexpSlots.Count > 0 && !primaryRackExists)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.CNFG_Onerackshouldbezero);
                verifier.NotifyError(this.UniqueId, message);
            }

            // Multi-rack setups need at least one bus expansion per populated rack. For example, 3
            // racks with 2 bus expansions is an error, while a single rack needs none.
            if (numberOfRacks > 1 && numberOfBusExpansions < numberOfRacks)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.CNFG_BCforRackinMultiRackcnfg);
                verifier.NotifyError(this.UniqueId, message);
            }
        }

        /// <summary>
        /// Check the validity of the station address for  a slave
        /// </summary>
        /// <param name="verifier">The verifier</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Not is Hungarian notation.")]
        protected void VerifyAddressSlavesProfibus(IVerifier verifier)
        {
            // staddr holds the station address of the slave currently checked. devs keys each
            // slave by its parent and address, and hsas maps each NX5001 network's GUID to its
            // fdlAdd.
            int staddr = 0;
            Dictionary<Tuple<Guid, int>, DeviceDataBase> devs = new Dictionary<Tuple<Guid, int>, DeviceDataBase>();
            Dictionary<Guid, int> hsas = new Dictionary<Guid, int>();
            // Everything happens in one pass over the configuration. Only networks already visited
            // are in hsas when a slave is compared against them.
            foreach (DeviceDataBase dev in this.Configuration)
            {
                var prj = SystemInstances.Engine.Projects.PrimaryProject;
                if (prj != null)
                {
                    int prjHandle = prj.Handle;
                    string message = string.Empty;
                    // Redundancy is read from the primary project on each iteration and enables
                    // the zero-address and previous-address rules below.
                    bool redundant = CodeBase.Enuns.RedundancyInfoEnum.RedundancyEnabled == RedundancyHelper.GetRedundancyInfo(prj.Handle);

                    if (dev.DeviceObject != null && dev.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                    {
                        int hsa = 0;
                        // Although named hsa, this value is the network's fdlAdd sub-element. The
                        // TryParse result is ignored, so text that does not parse counts as 0.
                        int.TryParse(dev.DeviceObject.Connectors[1].HostParameterSet.GetParameter(0x50000).SubElements["fdlAdd"].Value, out hsa);

                        // Under redundancy a network address of 0 is an error. Because failed
                        // parses also give 0, an unreadable fdlAdd is reported here too.
                        if (hsa == 0 && redundant)
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_UsedZeroStationAddressNX5001);
                            verifier.NotifyError(dev.UniqueId, message);
                        }

                        // The network's address is recorded so later slaves on the same parent can
                        // be compared with it. Dictionary.Add throws if the same GUID is added
                        // twice.
                        hsas.Add(dev.MetaObject.ObjectGuid, hsa);
                    }

                    // Slaves are recognised by a first category equal to ProfibusType. Only the
                    // first category is checked.
                    if (dev.DeviceObject != null && dev.DeviceObject.DeviceInfo.Categories[0] == ProfibusType)
                    {
                        // The slave's station address comes from parameter 0x50001 of its first
                        // connector. int.Parse throws on non-numeric text.
                        staddr = int.Parse(dev.DeviceObject.Connectors[0].HostParameterSet.GetParameter(0x50001).Value, CultureInfo.InvariantCulture);

                        // A slave whose station address equals the address of its own parent
                        // network is reported. The ContainsValue test only skips the loop when no
                        // network uses that address.
                        if (hsas.ContainsValue(staddr))
                        {
                            foreach (var item in hsas)
                            {
                                if (dev.ParentUniqueId == item.Key)
                                {
                                    if (staddr == item.Value)
                                    {
                                        var metaObj = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, item.Key);
                                        message = string.Format(CultureInfo.InvariantCulture, Strings.NX5001_ErrosSameAddress, dev.DeviceName, metaObj.Name);
                                        verifier.NotifyError(dev.UniqueId, message);
                                    }
                                }
                            }
                        }

                        // The first device seen with a given address on each parent is stored, and
                        // later devices with that address on the same parent clash with it.
                        var devKey = Tuple.Create(dev.ParentUniqueId, staddr);
                        // The first slave with a given address on a parent is kept as the
                        // reference. Each later one, for example a second slave at 5 under the
                        // same network, is reported naming the first.
                        if (devs.ContainsKey(devKey))
                        {
                            var dev2Meta = SystemInstances.ObjectMgr.GetObjectToRead(prjHandle, devs[devKey].MetaObject.ObjectGuid);
                            if (dev2Meta.ParentObjectGuid == dev.ParentUniqueId)
                            {
                                message = string.Format(CultureInfo.InvariantCulture, Strings.NX5001_ErrosSameAddress, dev.DeviceName, dev2Meta.Name);
                                verifier.NotifyError(dev.UniqueId, message);
                            }
                        }
                        else
                        {
                            devs.Add(devKey, dev);
                        }

                        // Under redundancy, the address just below the network's fdlAdd is also
                        // reserved. With fdlAdd 5, a slave at 4 on that network is reported.
                        if (redundant)
                        {
                            foreach (var item in hsas)
                            {
                                if (dev.ParentUniqueId == item.Key)
                                {
                                    if ((item.Value - 1).Equals(staddr))
                                    {
                                        var metaObj = SystemInstances.ObjectMgr.GetObjectToRead(prj.Handle, item.Key);
                                        message = string.Format(CultureInfo.InvariantCulture, Strings.NX5001_ErrosSameAddress + " " + Strings.CpuDataBase_UsedPreviousStationAddressNX5001, dev.DeviceName, metaObj.Name);
                                        verifier.NotifyError(dev.UniqueId, message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify same mapping index.
        /// </summary>
        /// <param name="devices">List of devices.</param>
        /// <param name="verifier">The verifier.</param>
        private static void VerifySameMappingIndex(IEnumerable<IDeviceObject> devices, IVerifier verifier)
        {
            // Indexes are only compared within one device, so two different devices may use the
            // same mapping index.
            foreach (var device in devices)
            {
                // The list is rebuilt per device, but it gathers mappings from every configuration
                // that contains the device.
                List<string> mappingIndexes = new List<string>();
                foreach (var config in Configuration.FindConfigurationsForDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle))
                {
                    foreach (var map in (config.GetDevice(device.MetaObject.ObjectGuid) as ModbusDataBase).GetMappings(false))
                    {
                        // The key joins the mapping's parent id and its index, for example
                        // "<parent>_3". The same index under different parents therefore does not
                        // clash.
                        string index = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}_{1}",
                            map.ParentUniqueId,
                            map.MappingIndex);

                        // Each repeat of a key is reported against the device. The first
                        // occurrence is the one kept in the list.
                        if (mappingIndexes.Contains(index))
                        {
                            var message = string.Format(CultureInfo.InvariantCulture, Strings.ModuleDataBase_ValidationEqualIndex, map.MappingIndex, device.DeviceInfo.Name);
                            verifier.NotifyError(device.MetaObject.ObjectGuid, message);
                        }
                        else
                        {
                            mappingIndexes.Add(index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify maximum mappings.
        /// </summary>
        /// <param name="devices">List of devices.</param>
        /// <param name="verifier">The verifier.</param>
        private static void VerifyMaxMappings(IEnumerable<IDeviceObject> devices, IVerifier verifier)
        {
            // Only Modbus devices whose DeviceId is one of the four listed values are passed on.
            // Other Modbus devices do not count toward the mapping and point limits.
            List<ModbusDataBase> modbusDevices = new List<ModbusDataBase>();

            foreach (var device in devices)
            {
                foreach (var config in Configuration.FindConfigurationsForDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle))
                {
                    var modbusDevice = config.GetDevice(device.MetaObject.ObjectGuid) as ModbusDataBase;
                    // A device found in several configurations is added once per configuration, so
                    // its mappings are counted that many times.
                    switch (modbusDevice.DeviceId)
                    {
                        case "1026 F004":
                            modbusDevices.Add(modbusDevice);
                            break;
                        case "1026 F002":
                            modbusDevices.Add(modbusDevice);
                            break;
                        case "1026 F003":
                            modbusDevices.Add(modbusDevice);
                            break;
                        case "1026 F001":
                            modbusDevices.Add(modbusDevice);
                            break;
                    }
                }
            }

            // The collected list, possibly empty, goes to the helper, which also applies the
            // project-wide mapping limit.
            VerifyMaxMappingsHelper(verifier, modbusDevices);
        }

        /// <summary>
        /// Verify maximum mappings helper.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="modbusDevices">List of modbus devices.</param>
        private static void VerifyMaxMappingsHelper(IVerifier verifier, List<ModbusDataBase> modbusDevices)
        {
            // Limits are read for the primary project's CPU, not necessarily for the CPU being
            // verified. Without a primary project nothing is checked.
            var project = SystemInstances.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                int prjHandle = project.Handle;
                // The limits below stay unset unless the CPU, its device data and its first
                // configuration can all be found.
                var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(prjHandle);
                var engine = SystemInstances.Engine as IEngine3;
                int maxPoints = 0;
                int maxDirectPoints = 0;
                bool hasMaxPoints = false;
                bool hasMaxDirectPoints = false;
                bool hasMaxMapping = false;
                int maxMapping = 0;
                if (cpuDevice != null && engine != null)
                {
                    DeviceDataBase cpuDeviceMeta = Configuration.FindDevice(cpuDevice.MetaObject);
                    if (cpuDeviceMeta != null)
                    {
                        // Only the first configuration containing the CPU supplies the target
                        // whose settings are read.
                        var configForTarget = Configuration.FindConfigurationsForDevice(cpuDeviceMeta, true).FirstOrDefault();
                        if (configForTarget != null)
                        {
                            // Three target settings are read: max_points, max_direct_points and
                            // max_mappings. Each counts as set only when present and an integer,
                            // which the TryParse calls below decide.
                            var value = TargetDevice.GetTargetSetting(configForTarget.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "max_points");
                            var maxDirectPointsValue = TargetDevice.GetTargetSetting(configForTarget.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "max_direct_points");
                            var maxMappingValue = TargetDevice.GetTargetSetting(configForTarget.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "max_mappings");

                            if (value != null)
                            {
                                hasMaxPoints = int.TryParse(value.ToString(), out maxPoints);
                            }

                            if (maxDirectPointsValue != null)
                            {
                                hasMaxDirectPoints = int.TryParse(maxDirectPointsValue.ToString(), out maxDirectPoints);
                            }

                            if (maxMappingValue != null)
                            {
                                hasMaxMapping = int.TryParse(maxMappingValue.ToString(), out maxMapping);
                            }
                        }
                    }
                }

                // numberOfMappings sums the mappings of every collected device, and a device
                // counted in two configurations adds its mappings twice.
                int numberOfMappings = 0;
                foreach (var modbusDevice in modbusDevices)
                {
                    var mappings = modbusDevice.GetMappings(false);
                    numberOfMappings += mappings.Count;

                    // The per-instance limit of MaximumPermitedMappingsPerInstance applies only to
                    // two of the four accepted device ids. For example, 130 mappings on one such
                    // device is reported.
                    if (modbusDevice.DeviceId == "1026 F004" || modbusDevice.DeviceId == "1026 F002")
                    {
                        if (mappings.Count > MaximumPermitedMappingsPerInstance)
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintVerifier_MaxMappingsPerInstance, modbusDevice.DeviceName, mappings.Count, MaximumPermitedMappingsPerInstance);
                            // The error is attached to an empty GUID and its message data is set
                            // with an empty GUID as well, so it is not bound to one device.
                            verifier.SetMessageData(verifier.NotifyError(default(Guid), message), default(Guid));
                        }
                    }
                }

                // Direct mappings only count toward points when the target defines
                // max_direct_points.
                var directPoints = hasMaxDirectPoints ? numberOfMappings : 0;
                // Points used elsewhere are only counted when the target defines max_points.
                // Otherwise the total starts at 0.
                var pointsUsed = hasMaxPoints ? PointsVerifier.GetNumberOfPoints() : 0;

                if (hasMaxDirectPoints)
                {
                    // Without max_points, the direct-point limit becomes the overall limit.
                    maxPoints = !hasMaxPoints ? maxDirectPoints : maxPoints;
                    // Each mapping costs maxPoints / maxDirectPoints points in integer division.
                    // For example, with 1000 and 250 each mapping costs 4, so 900 points plus 20
                    // mappings gives 980, which is within 1000.
                    pointsUsed += directPoints * (maxPoints / maxDirectPoints);
                }

                // With neither limit set, both sides are 0 and no error is raised. The else-branch
                // then applies the max_mappings rule only when the points limit was not exceeded.
                if (pointsUsed > maxPoints)
                {
                    // The message names a general points overflow when no direct limit exists, and
                    // the Modbus mapping overflow otherwise.
                    string pointsValidationMsg = !hasMaxDirectPoints ? CodeBase.Strings.PointsVerifier_LimitExceeded : Strings.ModuleDataBase_ValidationModbusMapping;
                    string message = string.Format(CultureInfo.InvariantCulture, pointsValidationMsg, pointsUsed, maxPoints);
                    verifier.SetMessageData(verifier.NotifyError(default(Guid), message), default(Guid));
                }
                else if (hasMaxMapping)
                {
                    // The mapping limit counts the device bindings from every registered binding
                    // type, not only the Modbus mappings summed above.
                    var mappingServices = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreMappingDeviceBinding>();
                    if (mappingServices != null)
                    {
                        DeviceAdapter deviceInf = new DeviceAdapter();
                        deviceInf.AddDeviceBindType(mappingServices.GetTypes().ToArray());

                        // LoadDevices runs over the whole project, and only the number of bindings
                        // it returns is compared with max_mappings.
                        int numberOfMappings2 = deviceInf.LoadDevices(prjHandle, false, true).Count();
                        if (numberOfMappings2 > maxMapping)
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_MaxMappings, numberOfMappings2, maxMapping);
                            verifier.NotifyError(Guid.Empty, message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify comm status address.
        /// </summary>
        /// <param name="devices">Device list.</param>
        /// <param name="verifier">The verifier.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static void VerifyCommStatusAddress(List<IDeviceObject> devices, IVerifier verifier)
        {
            // Each entry pairs a start address with the mapping that claimed it. Later mappings
            // are compared against every range already accepted.
            List<object[]> infoList = new List<object[]>();

            foreach (var device in devices)
            {
                foreach (var config in Configuration.FindConfigurationsForDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle))
                {
                    var modbusDevice = config.GetDevice(device.MetaObject.ObjectGuid) as ModbusDataBase;
                    if (modbusDevice.DeviceId == "1026 F004" || modbusDevice.DeviceId == "1026 F002")
                    {
                        foreach (var map in modbusDevice.GetMappings(false))
                        {
                            // The communication status address starts a block of AddressRangeSize
                            // addresses.
                            int addr1 = map.CommunicationStatus;
                            // For a start of 100, the block ends at 100 + 20 - 1 = 119.
                            int endAddr1 = addr1 + AddressRangeSize - 1;
                            object[] conflictedObj = null;

                            foreach (object[] intfAddr in infoList)
                            {
                                int addr2 = (int)intfAddr[0];
                                int endAddr2 = addr2 + AddressRangeSize - 1;

                                // The four tests detect any overlap, including when one block
                                // contains the other. Blocks 100–119 and 110–129 overlap, while
                                // 100–119 and 120–139 do not.
                                if ((addr1 >= addr2 && addr1 <= endAddr2) ||
                                    (endAddr1 >= addr2 && endAddr1 <= endAddr2) ||
                                    (addr2 >= addr1 && addr2 <= endAddr1) ||
                                    (endAddr2 >= addr1 && endAddr2 <= endAddr1))
                                {
                                    conflictedObj = intfAddr;
                                    break;
                                }
                            }

                            // Only the first conflicting range is named in the message.
                            if (conflictedObj != null)
                            {
                                string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_CommAddrConflict, map.MetaObject.Name, (conflictedObj[1] as ModbusMappingData).MetaObject.Name);
                                verifier.NotifyError(modbusDevice.UniqueId, message);
                            }
                            else
                            {
                                // A conflicting mapping is not stored, so only accepted ranges
                                // block later mappings.
                                infoList.Add(new object[] { addr1, map });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify whether the number of Extensions/Interfaces is supported.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="numOfInterfaces">The number of NX Extension/Interfaces.</param>
        private void VerifyMaxExtensionsEthernet(IVerifier verifier, int numOfInterfaces)
        {
            // The limit falls back to 0 when the target defines no usable setting, which forbids
            // any extension.
            int maxEth = this.MaxExtentionsInterfacesEthernet;
            // The simulation toggle is read so that the count limit is not enforced while
            // simulation mode is active.
            var simulationCommand = SystemInstances.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSwitchSimulationModeActiveApplication) as IToggleCommand;

            // For example, 3 NX5000 devices against a limit of 2 is reported outside simulation.
            // The message names this CPU, the limit, the extension type and the count found.
            if (numOfInterfaces > maxEth && !simulationCommand.Checked)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_ExtensionsInterfacesEthInstances, (this.MetaObject.Object as IDeviceObject).DeviceInfo.Name, maxEth, new NX5000().Name, numOfInterfaces);
                verifier.NotifyError(this.MetaObject.ObjectGuid, message);
            }

            // The license operation mode is checked on its own, regardless of simulation mode or
            // the target limit.
            string carrierType = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
            // In the "Basic" and "BigProgram" modes any Ethernet extension is an error, even when
            // the count is within the target's limit.
            if (carrierType == "Basic" || carrierType == "BigProgram")
            {
                if (numOfInterfaces > 0)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_ExtensionsBasicInterfacesEthInstances, OperationModesToString.ToString(carrierType));
                    verifier.NotifyError(this.MetaObject.ObjectGuid, message);
                }
            }
        }

        /// <summary>
        /// Perform modbus verifications.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void PerformModbusVerifications(IVerifier verifier)
        {
            // The first set is Modbus devices below this CPU in categories 43111 or 43112. The
            // list forces the lazy walk to run once, so the steps below share one result.
            List<IDeviceObject> devices = new List<IDeviceObject>(GetConnectedModbusDevicesByCategory(this.MetaObject, 43111, 43112));

            // Modbus devices reached through a connector of SerialModuleType are appended. A
            // device matching both searches is listed twice.
            devices.AddRange(this.GetConnectedDevices(CpuDataBase.SerialModuleType, true));

            // Both checks run on the combined list before the tasks are updated.
            VerifySameMappingIndex(devices, verifier);

            VerifyMaxMappings(devices, verifier);

            // The task update targets the device that owns this CPU, and it also runs when the
            // checks above reported errors.
            var configurationStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(this.MetaObject.ProjectHandle, this.MetaObject.ObjectGuid);
            CpuDataBase.UpdateModbusTasks(devices, configurationStub);
        }

        /// <summary>
        /// Perform ethernet ip verifications.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void PerformEthernetIPVerifications(IVerifier verifier)
        {
            // The check starts from the project's CPU device found by CoDeSysDeviceHelper, which
            // may differ from this instance, and it uses that CPU's external Ethernet connectors.
            var cpuDev = (Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(this.Configuration.ProjectHandle).MetaObject) as CpuDataBase);

            int numAdapters = 0;
            // The limits are fixed here: 50 mappings per device and 32 devices of category 101 in
            // total.
            int maxMappingsPerEquipment = 50;
            int maxAdapters = 32;

            // Each external Ethernet connector is scanned for EtherNet/IP devices, and null
            // entries are skipped.
            foreach (IExplicitConnector connector in cpuDev.GetExternalEthernetConnectors())
            {
                foreach (var ethernetIPDevice in EthernetIPHelper.GetEthernetIpDevicesInConnector(this.Configuration.ProjectHandle, connector.MetaObject))
                {
                    if (ethernetIPDevice != null)
                    {
                        var meta = SystemInstances.ObjectMgr.GetObjectToRead(this.Configuration.ProjectHandle, ethernetIPDevice.ObjectGuid).Object;
                        var dev = meta as IDeviceObject;

                        // Only devices with category 101 are counted and checked. Other
                        // EtherNet/IP devices are ignored by this method.
                        if (DeviceCategories.HasCategory(dev.DeviceInfo.Categories, 101))
                        {
                            numAdapters++;

                            // Map out the number of mappings for an EthernetIPScanner device
                            int numberOfMappingsForCurrentEquip = 0;
                            // Mappings are summed over every connector, then every input or output
                            // parameter, then every sub-element.
                            foreach (IConnector con in dev.Connectors)
                            {
                                foreach (IParameter par in con.HostParameterSet)
                                {
                                    if (par.ChannelType == ChannelType.Input || par.ChannelType == ChannelType.Output)
                                    {
                                        foreach (IDataElement sub in par.SubElements)
                                        {
                                            // Every variable mapped to a sub-element counts, so
                                            // one sub-element can add several mappings.
                                            int mappingCount = sub.IoMapping.VariableMappings.Count;

                                            if (mappingCount != 0)
                                            {
                                                numberOfMappingsForCurrentEquip += mappingCount;
                                            }
                                        }
                                    }

                                    // The RPI is read from the sub-elements of the parameter whose
                                    // visible name is "Connection Settings".
                                    if (par.VisibleName == "Connection Settings")
                                    {
                                        foreach (IDataElement el in par.SubElements)
                                        {
                                            if (el.Identifier == "RPI")
                                            {
                                                // The RPI is compared against the interval of the
                                                // first task named "MainTask". Without that task no
                                                // check is made.
                                                ITaskObject mainTask = SystemInstances.ObjectMgr.GetFirstObject<ITaskObject>(this.Configuration.ProjectHandle, "MainTask");
                                                if (mainTask != null && int.Parse(el.Value) != 0)
                                                {
                                                    // The last three characters are dropped, dividing
                                                    // the value by 1000 with truncation. "25000" becomes
                                                    // 25.
                                                    int rpi = int.Parse(el.Value.Substring(0, el.Value.Length - 3));
                                                    // The main task interval is parsed as an integer.
                                                    int phase = int.Parse(mainTask.Interval);

                                                    // The RPI must be a multiple of the interval of the Main task.
                                                    // A value of 0 takes the interval of the Main task and is not checked.
                                                    if (rpi % phase != 0)
                                                    {
                                                        verifier.NotifyError(dev.MetaObject.ObjectGuid, Strings.EthernetIPScannerAdapter_NotIsDivisible);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // For example, 51 mappings on one device exceeds the limit of 50. The
                            // message uses the current culture because no culture is passed to
                            // Format.
                            if (numberOfMappingsForCurrentEquip > maxMappingsPerEquipment)
                            {
                                string message = string.Format(Strings.EthernetIPScannerAdapter_MaximumMappings, meta.MetaObject.Name, numberOfMappingsForCurrentEquip.ToString(), maxMappingsPerEquipment);
                                verifier.NotifyError(dev.MetaObject.ObjectGuid, message);
                            }
                        }
                    }
                }
            }

            // The adapter count is checked once after all connectors are scanned. A 33rd device of
            // category 101 triggers a single error not tied to any device.
            if (numAdapters > maxAdapters)
            {
                string message = string.Format(Strings.EthernetIPScannerAdapter_MaximumAdapters, numAdapters.ToString(), maxAdapters);
                verifier.NotifyError(Guid.Empty, message);
            }
        }

        /// <summary>
        /// Perform extensions ethernet verifications.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void PerformExtensionsEthernetVerifications(IVerifier verifier)
        {
            // NX5000 devices are counted across the whole project, not only below this CPU.
            List<IDeviceObject> devices = new List<IDeviceObject>(CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX5000.DeviceIdentificationId));
            this.VerifyMaxExtensionsEthernet(verifier, devices.Count);
        }

        /// <summary>
        /// Verify whether the number of Extensions/Interfaces is supported.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="numOfInterfaces">The number of NX Extension/Interfaces.</param>
        private void VerifyMaxExtensionsProfibus(IVerifier verifier, int numOfInterfaces)
        {
            // The limit comes from MaxExtentionsInterfacesProfibus and is 0 when the target sets
            // nothing usable.
            int maxProfibus = this.MaxExtentionsInterfacesProfibus;
            var simulationCommand = SystemInstances.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSwitchSimulationModeActiveApplication) as IToggleCommand;

            // Only the count limit is enforced, and not in simulation mode. The Ethernet extension
            // message text is reused with the NX5001 name.
            if (numOfInterfaces > maxProfibus && !simulationCommand.Checked)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_ExtensionsInterfacesEthInstances, (this.MetaObject.Object as IDeviceObject).DeviceInfo.Name, maxProfibus, new NX5001().Name, numOfInterfaces);
                verifier.NotifyError(this.MetaObject.ObjectGuid, message);
            }
        }

        /// <summary>
        /// Perform extensions Profibus verifications.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void PerformExtensionsProfibusVerifications(IVerifier verifier)
        {
            List<IDeviceObject> devices = new List<IDeviceObject>(CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX5001.DeviceIdentificationId));
            this.VerifyMaxExtensionsProfibus(verifier, devices.Count);
        }

        /// <summary>
        /// Verify whether the number of safety cpus are supported.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="numOfSafetyCpus">The number of NX safety Cpus devices.</param>
        private void VerifyMaxSafetyCpus(IVerifier verifier, int numOfSafetyCpus)
        {
            // At most one NX3810 is allowed per project. Two or more are reported with the limit 1
            // in the message.
            if (numOfSafetyCpus > 1)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_ExtensionsInterfacesEthInstances, (this.MetaObject.Object as IDeviceObject).DeviceInfo.Name, 1, new NX3810().Name, numOfSafetyCpus);
                verifier.NotifyError(this.MetaObject.ObjectGuid, message);
            }
        }

        /// <summary>
        /// Perform safety Cpu Verifications.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void PerformSafetyCpuVerifications(IVerifier verifier)
        {
            // The count covers every NX3810 in the project, found by device identification id.
            List<IDeviceObject> devices = CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX3810.DeviceIdentificationId).ToList();
            this.VerifyMaxSafetyCpus(verifier, devices.Count);
        }

        /// <summary>
        /// Perform com connector verifications.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void PerformComConnectorVerifications(IVerifier verifier)
        {
            // Only the CPU's direct sub-objects are checked, and only explicit connectors of
            // module type 60002 among them.
            foreach (Guid guid in this.MetaObject.SubObjectGuids)
            {
                var connector = SystemInstances.ObjectMgr.GetObjectToRead(this.MetaObject.ProjectHandle, guid).Object as IExplicitConnector;
                if (connector != null && connector.ModuleType == 60002)
                {
                    // Data bits, parity and stop bits are parameters 0x4, 0x5 and 0x3 of the
                    // connector. They are used without null checks.
                    var parameterDataBits = ParameterHelper.GetConnectorParameter(0x4, connector);
                    var parameterParity = ParameterHelper.GetConnectorParameter(0x5, connector);
                    var parameterStopBits = ParameterHelper.GetConnectorParameter(0x3, connector);

                    // The raw values are compared as text in the combination test below, while the
                    // enumeration texts are used for messages and sums.
                    var intValueDataBits = parameterDataBits.Value;
                    var intValueParity = parameterParity.Value;

                    // The enumeration texts must parse as decimals in the else-branch. Text that
                    // does not parse makes decimal.Parse throw.
                    string dataBits = ParameterHelper.GetEnumerationValue(parameterDataBits);
                    string parity = ParameterHelper.GetEnumerationValue(parameterParity);
                    string stopBits = ParameterHelper.GetEnumerationValue(parameterStopBits);

                    // Two raw combinations are rejected outright: data bits "5" with parity "2",
                    // and data bits other than "5" with parity "3". The message shows their
                    // enumeration texts.
                    if (intValueDataBits == "5" && intValueParity == "2" ||
                        intValueDataBits != "5" && intValueParity == "3")
                    {
                        string message = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.ComPageControl_DataStopBits_Invalid,
                            dataBits,
                            parity);
                        verifier.NotifyError(guid, message);
                    }
                    else
                    {
                        decimal decDataBits = decimal.Parse(dataBits, CultureInfo.InvariantCulture);
                        // Any raw value of parameter 3 (parity) other than "0" counts as a single bit.
                        decimal decStopBits = parameterStopBits.Value != "0" ? 1 : 0;
                        // The parity enumeration text is parsed as a number and added as its bit
                        // count.
                        decimal decParity = decimal.Parse(parity, CultureInfo.InvariantCulture);

                        // The total may not exceed MaxSerialDataBits. For example, 8 + 2 + 1 = 11
                        // passes and 9 + 2 + 1 = 12 is reported.
                        if (decDataBits + decParity + decStopBits > MaxSerialDataBits)
                        {
                            verifier.NotifyError(guid, Strings.ComPageControl_BitsPerChar_Invalid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifies the size of the diagnostics address.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        private void VerifyDiagnosticsAddressSize(IVerifier verifier)
        {
            // All three diagnostic parameters are read from the CPU's own connector. The check is
            // skipped when any one of them is missing.
            var connector = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);

            IParameter8 parameterDiagAddress = ParameterHelper.GetConnectorParameter(0x80000051, connector);
            IParameter8 parameterDiagSize = ParameterHelper.GetConnectorParameter(0x80000052, connector);
            IParameter8 parameterDiagOffset = ParameterHelper.GetConnectorParameter(0x80000055, connector);

            if (parameterDiagAddress != null && parameterDiagSize != null && parameterDiagOffset != null)
            {
                // TryParse results are ignored, so unreadable values count as 0 in the range
                // computed below.
                int.TryParse(parameterDiagAddress.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int address);

                int.TryParse(parameterDiagSize.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int size);
                int.TryParse(parameterDiagOffset.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int offset);

                // The offset extends the size. Address 100, size 40 and offset 10 give a range
                // starting at %QB100 that is 50 bytes long.
                size = size + offset;

                // The range is built as an output byte address so its end can be compared with the
                // target's output size.
                var range = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QB{0}", address.ToString(CultureInfo.InvariantCulture)), size);

                // An end address equal to or beyond OutputSize is reported.
                if (range.End.Address >= this.Configuration.Target.OutputSize)
                {
                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_DiagMemSizeExceeded,
                        this.Configuration.Target.OutputSize);
                    verifier.NotifyError(this.UniqueId, message);
                }
            }
        }

        /// <summary>
        /// Verifies that the sequence of events recording memory fits in the output memory.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifySoeMemoryRange(IVerifier verifier)
        {
            // The parameter is looked up on the CPU connector. When it is absent the check is
            // skipped.
            var parameter = ParameterHelper.GetParameter(2147484930, this.DeviceObject, this.CPUConnectorModuleType);
            if (parameter != null)
            {
                // Only the Q_RETAIN_SIZE sub-element is read, and it is used without a null check.
                IDataElement size = parameter.SubElements["Q_RETAIN_SIZE"];

                int address = 0;
                bool hasAddress = true;
                // A size that does not parse is itself reported as an error.
                bool hasSize = int.TryParse(size.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int addressSize);

                // With address 0, the test is whether size - 1 reaches OutputSize. With OutputSize
                // 4096, a size of 4096 passes and 4097 is reported.
                if (!hasAddress || !hasSize || address + addressSize - 1 >= this.Configuration.Target.OutputSize)
                {
                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_SoeStartAddressOutsideMemory,
                        this.Configuration.Target.OutputSize);
                    verifier.NotifyError(this.UniqueId, message);
                }
            }
        }

        /// <summary>
        /// Verifies the retain memory range.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        private void VerifyRetainMemoryRange(IVerifier verifier)
        {
            // The address and size come from the CPU connector, while the on/off switch comes from
            // the MasterTool connector.
            var cpuConnector = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);

            var connector = ParameterHelper.GetMasterToolConnector(this.DeviceObject);
            // bool.Parse accepts only "True" or "False", ignoring case, and throws on any other
            // text. When the switch is off, the range is not checked.
            var isEnable = bool.Parse(ParameterHelper.GetConnectorParameter(0x85000008, connector).Value);
            if (isEnable)
            {
                // These are the same address id that RetainInfo reads, plus a separate size
                // parameter.
                IParameter8 address = ParameterHelper.GetConnectorParameter(0x80000080, cpuConnector);
                IParameter8 size = ParameterHelper.GetConnectorParameter(0x80000081, cpuConnector);
                if (address != null && size != null)
                {
                    string message = null;
                    // Unparsable values become 0 because the TryParse results are ignored.
                    int.TryParse(address.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainAddress);
                    int.TryParse(size.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainSize);
                    // The range starts at output byte %QB<address> and spans the configured size.
                    var range = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QB{0}", retainAddress.ToString(CultureInfo.InvariantCulture)), retainSize);

                    // An end address at or beyond the target's output size is reported against
                    // this CPU.
                    if (range.End.Address >= this.Configuration.Target.OutputSize)
                    {
                        message = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.CpuDataBase_RetainOutsideMemory,
                            this.Configuration.Target.OutputSize);
                        verifier.NotifyError(this.UniqueId, message);
                    }
                }
            }
        }

        /// <summary>
        /// Verify if the rack has an CPU supported
        /// </summary>
        /// <param name="verifier">The verifier</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private void VerifyIsSupportedRack(IVerifier verifier)
        {
            // Decides whether hot swap is off on the given device. The first connector that holds
            // parameter 0x80000060 decides, and only the value 3 counts as disabled.
            bool IsHotSwapDisable(IDeviceObject devObj)
            {
                foreach (IConnector con in devObj.Connectors)
                {
                    // Connectors without the parameter are skipped. int.Parse throws on a
                    // non-numeric value.
                    if (con.HostParameterSet.Contains(0x80000060))
                    {
                        var value = int.Parse(ParameterHelper.GetConnectorParameter(0x80000060, con).Value);
                        if (value == 3)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // A device with no such parameter on any connector is treated as having hot swap
                // disabled.
                return true;
            }

            // The check uses the primary project's CPU, not this instance, and stops when the
            // project has no CPU.
            int primaryProjectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(primaryProjectHandle);
            if (cpu == null)
            {
                return;
            }

            // The CPU's rack is taken from its module data. A device that is not a module leaves
            // nothing to check.
            ModuleDataBase mod = Configuration.FindDevice(cpu.MetaObject) as ModuleDataBase;

            if (mod != null)
            {
                RackDataBase rack = mod.Rack;

                // A rack without a device name is identified as "NX" followed by its rack type,
                // and that name is looked up in the target's list.
                var rackName = rack.DeviceName != null ? rack.DeviceName : "NX" + rack.RackType;
                IDeviceIdentification currentTarget = CoDeSysDeviceHelper.GetNextoPlcDevice(primaryProjectHandle, false).DeviceIdentification;

                // The supported rack names are the custom item names of parameter 0x85000000 on
                // the parent connector of type 40065, in the newest description of the CPU device.
                string[] targetSupportedRacks = CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, cpu.DeviceIdentification.Id)
                    .Connectors.GetConnector(40065, ConnectorRole.Parent)
                    .HostParameterSet.GetParameter(0x85000000)
                    .CustomItems.Cast<ICustomItem>()
                    .Select(customItem => customItem.Name)
                    .ToArray();

                // The target setting is cast directly to bool when present. Its absence means
                // racks without hot swap are not accepted.
                var value = TargetDevice.GetTargetSetting(currentTarget, "mastertool_configuration", "supports_racks_without_hotswap");
                // A missing setting is treated as false.
                var racksWithoutHotswapSupport = value != null ? (bool)value : false;

                // Racks outside the bus-rack case are accepted only for targets in
                // NoBusRackBase.AllowedTargets.
                var supportedTargetRack = ShapeControllers.DevicesBase.NoBusRackBase.AllowedTargets.Contains(currentTarget.Id);

                // A bus rack listed by the target needs hot swap support or a target that accepts racks without it;
                // any other rack must be allowed for the target.
                bool rackSupported = targetSupportedRacks.Contains(rackName) && rack.HasBusConnectors
                    ? rack.HasHotSwapSupport || racksWithoutHotswapSupport
                    : supportedTargetRack;

                // For example, a listed bus rack without hot swap support on a target whose
                // setting is false is reported as incompatible.
                if (!rackSupported)
                {
                    verifier.NotifyError(this.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_RackNotCompatible, rackName));
                }

                // On a rack without hot swap support, the CPU must have hot swap disabled.
                // Otherwise an error naming the rack number is added, and it can appear alongside
                // the compatibility error.
                if (!rack.HasHotSwapSupport && !IsHotSwapDisable(cpu))
                {
                    verifier.NotifyError(this.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_HotswapShouldBeDisabled, rack.Number));
                }
            }
        }

        /// <summary>
        /// Verifies the persistent memory range.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        private void VerifyPersistentMemoryRange(IVerifier verifier)
        {
            // Works like VerifyRetainMemoryRange, using the persistent address and size parameters
            // 0x80000082 and 0x80000083.
            var cpuConnector = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);

            var connector = ParameterHelper.GetMasterToolConnector(this.DeviceObject);
            // The same MasterTool switch as the retain check gates this check, and bool.Parse
            // throws on text other than true or false.
            var isEnable = bool.Parse(ParameterHelper.GetConnectorParameter(0x85000008, connector).Value);
            if (isEnable)
            {
                // The address parameter is the one PersistentInfo reads, so the checked range
                // starts where the exposed variable does.
                IParameter8 address = ParameterHelper.GetConnectorParameter(0x80000082, cpuConnector);
                IParameter8 size = ParameterHelper.GetConnectorParameter(0x80000083, cpuConnector);
                if (address != null && size != null)
                {
                    string message = null;
                    // Unparsable values count as 0 because the TryParse results are ignored. The
                    // local names reuse the retain wording but hold the persistent values.
                    int.TryParse(address.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainAddress);
                    int.TryParse(size.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainSize);
                    var range = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QB{0}", retainAddress.ToString(CultureInfo.InvariantCulture)), retainSize);

                    // A persistent area ending at or beyond OutputSize is reported with the
                    // persistent-specific message.
                    if (range.End.Address >= this.Configuration.Target.OutputSize)
                    {
                        message = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.CpuDataBase_PersistentOutsideMemory,
                            this.Configuration.Target.OutputSize);
                        verifier.NotifyError(this.UniqueId, message);
                    }
                }
            }
        }
    }
}
