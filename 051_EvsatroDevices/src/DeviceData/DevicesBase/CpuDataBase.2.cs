/*
 * CpuDataBase is an abstract, serializable base for CPU modules. It exposes the CPU's diagnostics,
 * retain and persistent memory areas, which it builds from parameters on the connector picked by
 * CPUConnectorModuleType. It also runs the CPU's checks before compiling. Verify calls a fixed
 * chain of checks: memory ranges against Target.OutputSize, rack compatibility and numbering, COM
 * port settings, how many Ethernet, Profibus and safety devices there are, Profibus station
 * addresses, and Modbus mappings. Each check reports problems through IVerifier.NotifyError
 * instead of returning a result. The Modbus step also calls UpdateModbusTasks, which creates,
 * renames or removes task objects, so a verification pass changes the project. The static checks
 * and the task update go to the primary project through AP and CoDeSysDeviceHelper rather than
 * through the instance's own Configuration.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.TaskConfig;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using CodeObject;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.Modules.Modbus;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Devices.ShapeControllers.Racks;
    using Evsatro.Devices.Verification;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Resources = Evsatro.Resources.Strings;

    /// <summary>
    /// Hold all the runtime information shared by all CPUs.
    /// </summary>
    [Serializable, SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "The method is the first of the region.")]
    public abstract class CpuDataBase : ModuleDataBase, ICpuDevice, IVerifiableOnCompilation
    {
        /// <summary>
        /// Default address range size for all Devices
        /// </summary>
        public const int AddressRangeSize = 20;

        /// <summary>
        /// Represents the maximum number of data bits per serial character
        /// </summary>
        public const int MaxSerialDataBits = 11;

        /// <summary>
        /// Represents the Slot for standalone Projects
        /// </summary>
        public const int RackSlotForStandAloneProjects = 255;

        /// <summary>
        /// Represents the suffix for modbus POUS
        /// </summary>
        public const string ModbusPouSuffix = "_Instance.Task";

        /// <summary>
        /// Represents the maximum mappings per modbus instance
        /// </summary>
        private const int MaximumPermitedMappingsPerInstance = 128;

        /// <summary>
        /// Represents the CPU Fixed EtherCAT Address
        /// </summary>
        private const int CpuFixedEtherCatAddress = 65520;

        /// <summary>
        /// Represente the max number of extensions of ethernet when the target doesn't have this information.
        /// </summary>
        private const int DefaultMaxExtensionsEthernet = 0;

        /// <summary>
        /// Represente the max number of extensions of profibus when the target doesn't have this information.
        /// </summary>
        private const int DefaultMaxExtensionsProfibus = 0;

        /// <summary>
        /// Represents the ProfibusType
        /// </summary>
        private const int ProfibusType = 33;

        /// <summary>
        /// Represents the profibus device identification
        /// </summary>
        protected static readonly string ProfibusDeviceId = new NX5001().DeviceId;

        /// <summary>
        /// Represents the bus expansion device identification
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
        /// <param name="uniqueId">The unique identifier.</param>
        /// <param name="configuration">The configuration.</param>
        protected CpuDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets CPU connector module type.
        /// </summary>
        /// <value>A <see cref="int"/> with the module type.</value>
        public abstract int CPUConnectorModuleType { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is redundant.
        /// </summary>
        /// <value>
        /// If this instance is redundant; then <c>true</c>, otherwise <c>false</c>.
        /// </value>
        [XmlIgnore]
        public virtual bool IsRedundant
        {
            // This is the base answer for CPUs that are not redundant. It is virtual so that a
            // derived CPU can report true.
            get { return false; }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public virtual int SlotAllowed
        {
            // Every CPU that does not override this property reports the fixed value 2.
            get { return 2; }
        }

        /// <summary>
        /// Gets a value indicating whether CPU supports 8000 modules.
        /// </summary>
        /// <value>This instance is able to support Nexto stop blocks; then <c>true</c>, otherwise <c>false</c>.</value>
        [XmlIgnore]
        public virtual bool SupportNX8000
        {
            // The default is false. A derived CPU overrides it to report support.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets diagnostic information.
        /// </summary>
        /// <value>A <see cref="IecVariableRange"/> refering to a memory region.</value>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // This class keeps no field for the diagnostics range. Both the getter and the
                // setter pass this instance to CpuDeviceMethods.
                return CpuDeviceMethods.GetDiagInfo(this);
            }

            set
            {
                CpuDeviceMethods.SetDiagInfo(this, value);
            }
        }

        /// <summary>
        /// Gets RetainInfo.
        /// </summary>
        /// <value>Retain is global retain memory map</value>
        public IecVariableRange RetainInfo
        {
            get
            {
                 // The offset comes from the same parameter id that VerifyRetainMemoryRange reads
                 // as the retain offset, looked up on the connector selected by
                 // CPUConnectorModuleType.
                 IParameter parameter = ParameterHelper.GetParameter(2147483776, this.DeviceObject, this.CPUConnectorModuleType);

                if (parameter == null)
                {
                    // If the CPU connector has no such parameter, the range is built from offset 0
                    // and length 0 instead of failing.
                    return DeviceHelper.MakeRetainAddress(0, 0);
                }

                // The offset text is converted with the invariant culture, so a value that is not
                // numeric makes Convert.ToInt32 throw. The length does not come from a size
                // parameter here; it comes from CpuDeviceMethods.GetRetainableMemoryLength.
                return DeviceHelper.MakeRetainAddress(Convert.ToInt32(((IDataElement)parameter).Value, CultureInfo.InvariantCulture), CpuDeviceMethods.GetRetainableMemoryLength(this));
            }
        }

        /// <summary>
        /// Gets PersistentInfo.
        /// </summary>
        /// <value>Persistent is global retain memory map</value>
        public IecVariableRange PersistentInfo
        {
            get
            {
                // This is the persistent counterpart of RetainInfo. The parameter id is the one
                // VerifyPersistentMemoryRange reads as the persistent offset.
                IParameter parameter = ParameterHelper.GetParameter(2147483778, this.DeviceObject, this.CPUConnectorModuleType);

                if (parameter == null)
                {
                    return DeviceHelper.MakePersistentAddress(0, 0);
                }

                // As with retain, the length comes from
                // CpuDeviceMethods.GetPersistentableMemoryLength and not from the size parameter.
                // A start value that is not numeric throws.
                return DeviceHelper.MakePersistentAddress(Convert.ToInt32(((IDataElement)parameter).Value, CultureInfo.InvariantCulture), CpuDeviceMethods.GetPersistentableMemoryLength(this));
            }
        }

        /// <summary>
        /// Gets the DiagInfoSize.
        /// </summary>
        /// <value>The DiagInfo Size.</value>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                // The size is computed by CpuDeviceMethods. GetAllIecVariables yields the
                // diagnostics reference only when this value is above zero.
                return CpuDeviceMethods.GetDiagInfoSize(this);
            }
        }

        /// <summary>
        /// Gets the InstanceId of this module.
        /// </summary>
        /// <value>The InstanceId.</value>
        [XmlIgnore]
        public override int InstanceId
        {
            get
            {
                // InstanceId and ProducerID read the same structured parameter and differ only in
                // the sub-element they pick: InstanceID here, ProducerId there.
                IParameter parameter = ParameterHelper.GetParameter(2147483728, this.DeviceObject, this.CPUConnectorModuleType);
                if (parameter != null)
                {
                    int value;
                    // The sub-element is converted with the IEC-format converter. An unconvertible
                    // value returns 0, the same as a missing parameter, so callers cannot tell a
                    // bad or missing value from a real 0.
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, ((IDataElement)parameter).SubElements["InstanceID"].Value, out value))
                    {
                        return 0;
                    }

                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the ProducerID.
        /// </summary>
        /// <value>The ProducerID.</value>
        [XmlIgnore]
        public override int ProducerID
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(2147483728, this.DeviceObject, this.CPUConnectorModuleType);
                if (parameter != null)
                {
                    int value;
                    // The same fallback applies: if the parameter is missing or the conversion
                    // fails, the result is 0.
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, ((IDataElement)parameter).SubElements["ProducerId"].Value, out value))
                    {
                        return 0;
                    }

                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the Max Extentions Interfaces Ethernet
        /// </summary>
        /// <value>Number of max extentions interfaces ethernet.</value>
        public int MaxExtentionsInterfacesEthernet
        {
            get
            {
                // The lookup order is: first the target's nested
                // ethernet_extension_interface_config/max_interfaces setting, then the flat
                // max_extensions_interfaces_ethernet key, then DefaultMaxExtensionsEthernet, which
                // is 0.
                object maxExtensions = TargetDevice.GetTargetSetting(Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "ethernet_extension_interface_config", "max_interfaces");

                if (maxExtensions == null)
                {
                    string key = "max_extensions_interfaces_ethernet";
                    maxExtensions = TargetDevice.GetTargetSetting(Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", key);
                    maxExtensions = maxExtensions != null ? maxExtensions : DefaultMaxExtensionsEthernet.ToString(CultureInfo.InvariantCulture);
                }

                int result;

                // The setting comes back as an object, so it is turned into text before parsing.
                // For example, "4" gives 4, while text that is not an integer gives 0 instead of
                // throwing.
                if (!int.TryParse(maxExtensions.ToString(), out result))
                {
                    return 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the Max Extentions Interfaces Profibus
        /// </summary>
        /// <value>Number of max extentions interfaces profibus.</value>
        public int MaxExtentionsInterfacesProfibus
        {
            get
            {
                // A non-negative MaxNX5001Count option wins over the target completely. For
                // example, an option value of 2 returns 2 even if the target allows 4. Only a
                // negative option value falls through to the target settings.
                if (ConfigurationOptions.MaxNX5001Count.Value >= 0)
                {
                    return ConfigurationOptions.MaxNX5001Count.Value;
                }

                // If the option falls through, the order matches the Ethernet lookup: the nested
                // profibus_extension_interface_config/max_interfaces setting, then the flat
                // max_extensions_interfaces_profibus key, then DefaultMaxExtensionsProfibus, which
                // is 0.
                object maxExtensions = TargetDevice.GetTargetSetting(Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", "profibus_extension_interface_config", "max_interfaces");

                if (maxExtensions == null)
                {
                    string key = "max_extensions_interfaces_profibus";
                    maxExtensions = TargetDevice.GetTargetSetting(Configuration.Target.DeviceObject.DeviceIdentification, "mastertool_configuration", key);
                    maxExtensions = maxExtensions != null ? maxExtensions : DefaultMaxExtensionsProfibus.ToString(CultureInfo.InvariantCulture);
                }

                int result;

                // Text that does not parse as an integer gives 0, which means no NX5001 is allowed
                // in VerifyMaxExtensionsProfibus.
                if (!int.TryParse(maxExtensions.ToString(), out result))
                {
                    return 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the diagnostics variable name connector.
        /// </summary>
        /// <value>The diagnostics variable name connector.</value>
        [XmlIgnore]
        protected override IConnector DiagVariableNameConnector
        {
            get
            {
                // The connector that names the diagnostics variable is resolved by
                // CpuDeviceMethods, not by this class.
                return CpuDeviceMethods.GetDiagVariableNameConnector(this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is redundant enabled.
        /// </summary>
        /// <value>
        /// If this instance is redundant enabled; then <c>true</c>, otherwise <c>false</c>.
        /// </value>
        [XmlIgnore]
        protected bool IsRedundantEnabled
        {
            get
            {
                // The flag is read from the connector returned by GetMasterToolConnector, not from
                // the CPU connector used by the other properties. If the parameter is absent, the
                // value is false.
                return ParameterHelper.GetBoolValue(ParameterHelper.GetMasterToolConnector(this.DeviceObject), 2231369733, false);
            }
        }

        /// <summary>
        /// Updates modbus tasks
        /// </summary>
        /// <param name="referenceStub">the reference stub</param>
        public static void UpdateModbusTasksFrom(IMetaObjectStub referenceStub)
        {
            // This resolves the PLC that owns the reference stub and that PLC's non-symbolic
            // Modbus devices. It then runs the same task synchronisation that
            // PerformModbusVerifications triggers.
            var plcStub = Finder.GetPlcDeviceFrom(referenceStub);
            UpdateModbusTasks(ModbusHelper.GetAllModbusNonSymbolicFrom(referenceStub), plcStub);
        }

        /// <summary>
        /// Updates modbus tasks
        /// </summary>
        /// <param name="modbusStubs">the modbus stubs</param>
        /// <param name="plcStub">the plc stub</param>
        public static void UpdateModbusTasks(IEnumerable<IMetaObjectStub> modbusStubs, IMetaObjectStub plcStub)
        {
            // If either argument is null there is nothing to synchronise, so no task is created,
            // renamed or removed.
            if (plcStub == null || modbusStubs == null)
            {
                return;
            }

            var strcmp = CodeObject.MetaObjectStubExtension.DefaultNameComparison;

            // This takes a list of the existing tasks under the PLC's task configuration whose
            // names start with ATModbus. Tasks matched to a current Modbus device are taken out of
            // this list below. Whatever is left at the end has no device and gets deleted.
            var modbusTaskStubs = Finder.GetTaskConfigFrom(plcStub).GetChildren()
                                         .WhereMatch<ITaskObject>(s => s.Name.StartsWith("ATModbus", strcmp))
                                         .ToList();

            foreach (var modbusStub in modbusStubs)
            {
                // Each stub is resolved through Configuration.FindDevice and cast to
                // ModbusDataBase. The cycle and timeout are validated before the device's task is
                // looked up or created.
                var modbusDevice = Configuration.FindDevice(modbusStub) as ModbusDataBase;
                modbusDevice.ValidateCycle();
                modbusDevice.ValidateTimeOut();

                // The existing task is found by the name the device's Task object carries, using
                // the name comparison chosen above.
                var taskName = modbusDevice.Task.Name;
                var modbusTaskStub = modbusTaskStubs.GetStub(taskName);

                if (modbusTaskStub != null)
                {
                    // Removing the matched stub here keeps it out of the deletion loop at the end.
                    // As a result, a task shared by name is kept after its first match.
                    modbusTaskStubs.Remove(modbusTaskStub);
                    // The task is read first with GetObject(false). It is fetched with
                    // GetObject(true) only when its first POU name differs from the device name
                    // plus ModbusPouSuffix. For example, device MB1 expects MB1_Instance.Task. A
                    // task with no POUs is left unchanged.
                    EditorHelper.ToGenericEditor(modbusTaskStub).TryModifyAndSaveObject(editor =>
                    {
                        var obj = editor.GetObject<ITaskObject>(false);
                        if (obj.POUs.Count > 0)
                        {
                            var name = modbusStub.Name + ModbusPouSuffix;
                            if (obj.POUs[0].Name != name)
                            {
                                editor.GetObject<ITaskObject>(true).POUs[0].Name = name;
                            }
                        }
                    });
                }
                else
                {
                    // No task with this name exists, so the device's Task object creates one
                    // before the parameters are applied.
                    modbusDevice.Task.Create();
                }

                // These two calls run for both reused and newly created tasks, so they always see
                // a task that exists.
                modbusDevice.Task.ApplyModbusParameters();
                modbusDevice.UpdateBusCycleTaskInformation();
            }

            // Tasks still in the list belong to no current Modbus device. Each one is removed only
            // if the object manager still knows it, so a stub that is already gone is skipped.
            foreach (var oldStub in modbusTaskStubs)
            {
                if (AP.ObjectMgr.ExistsObject(oldStub.ProjectHandle, oldStub.ObjectGuid))
                {
                    AP.ObjectMgr.RemoveObject(oldStub.ProjectHandle, oldStub.ObjectGuid);
                }
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            // Entries are yielded lazily and only when their size is positive. A CPU therefore
            // yields anywhere from zero to three references, in the order diagnostics, retain,
            // persistent.
            if (this.DiagInfoSize > 0)
            {
                // All three references are read-only inputs. Each is tied to the object guid of
                // ChildConnector's device and labelled with DeviceName and a resource text.
                yield return new IecVariableRef(this.DiagInfo, Access.ReadOnly, ShareOption.Input, ShareOption.None, this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, Guid.Empty, this.DeviceName, Resources.CpuDataBase_Diagnostics);
            }

            if (CpuDeviceMethods.GetRetainableMemoryLength(this) > 0)
            {
                // The guard uses the retainable length from CpuDeviceMethods, which is the same
                // value RetainInfo uses as its length.
                yield return new IecVariableRef(this.RetainInfo, Access.ReadOnly, ShareOption.Input, ShareOption.None, this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, Guid.Empty, this.DeviceName, Resources.CpuDataBase_Retain);
            }

            if (CpuDeviceMethods.GetPersistentableMemoryLength(this) > 0)
            {
                yield return new IecVariableRef(this.PersistentInfo, Access.ReadOnly, ShareOption.Input, ShareOption.None, this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, Guid.Empty, this.DeviceName, Resources.CpuDataBase_Persistent);
            }
        }

        /// <inheritdoc/>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // Everything here runs only before compile. After compile the whole pass, including
            // the base class checks, is skipped.
            if (afterCompile)
            {
                return;
            }

            // The checks run in this order, and each one reports through the verifier instead of
            // ending the pass. PerformModbusVerifications also rewrites the Modbus tasks, so that
            // side effect happens on every verification run before compile.
            base.Verify(verifier, afterCompile);
            this.VerifyDiagnosticsAddressSize(verifier);
            this.VerifyPersistentMemoryRange(verifier);
            this.VerifyRetainMemoryRange(verifier);
            this.VerifyIsSupportedRack(verifier);
            this.VerifySoeMemoryRange(verifier);
            this.PerformComConnectorVerifications(verifier);
            EthernetHelper.ValidateEthernetConnectors(this.DeviceObject, verifier);
            this.PerformExtensionsEthernetVerifications(verifier);
            this.PerformModbusVerifications(verifier);
            this.PerformExtensionsProfibusVerifications(verifier);
            VerifyHighestAddressProfibus(verifier);
            this.VerifyAddressSlavesProfibus(verifier);
            this.PerformSafetyCpuVerifications(verifier);
            this.VerifyBusExpansionRackId(verifier);
            this.VerifyMaximumRacks(verifier);
        }

        /// <summary>
        /// Verifies the total max racks.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        protected void VerifyMaximumRacks(IVerifier verifier)
        {
            // The NotVerifyMaxRacks option turns the rack limit off completely.
            if (ConfigurationOptions.NotVerifyMaxRacks.Value)
            {
                return;
            }

            // GetNumberOfRacks counts only racks that have a bus expansion module in slot 0 or in
            // slot TotalSlots - 2, so a rack without one is not counted against the limit.
            int racks = this.GetNumberOfRacks();
            var parameter = ParameterHelper.GetParameter(2147483762, DeviceObject, this.CPUConnectorModuleType);

            if (parameter != null)
            {
                // int.Parse throws if the limit is not an integer. For example, with a limit of 2,
                // three counted racks give one error, while two pass.
                var configurationMaxRacks = int.Parse(((IDataElement)parameter).Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                if (racks > configurationMaxRacks)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, Resources.CNFG_MaxNumberOfRacks, configurationMaxRacks);
                    verifier.NotifyError(this.UniqueId, message);
                }
            }
        }

        /// <summary>
        /// Gets the number of racks.
        /// </summary>
        /// <returns>
        /// number of racks
        /// </returns>
        protected int GetNumberOfRacks()
        {
            // This counts racks that have connected devices and an IBusExpansion module in slot 0
            // or in slot TotalSlots - 2. Each rack adds at most one to the count.
            int racksWithDevices = 0;
            foreach (DeviceDataBase device in Configuration)
            {
                if (device is RackDataBase rack && rack.HasConnectedDevices)
                {
                    System.Guid processedSlotId = System.Guid.Empty;

                    foreach (System.Guid deviceId in rack.GetDeviceList())
                    {
                        // Empty slots are skipped. An id that equals the last boundary-slot module
                        // already checked is also skipped, so consecutive repeats of that module
                        // are not examined again.
                        if (deviceId != System.Guid.Empty && deviceId != processedSlotId)
                        {
                            if (Configuration.GetDevice(deviceId) is ModuleDataBase deviceInSlot)
                            {
                                // The slot test uses the module's own Rack. For example, with
                                // TotalSlots 12, only modules in slot 0 or slot 10 are considered.
                                if (deviceInSlot.RackSlot == deviceInSlot.Rack.TotalSlots - 2 || deviceInSlot.RackSlot == 0)
                                {
                                    if (Configuration.GetDevice(deviceId) is IBusExpansion)
                                    {
                                        racksWithDevices++;
                                        // The break stops scanning this rack after its first bus
                                        // expansion, so the rack is counted once.
                                        break;
                                    }

                                    processedSlotId = deviceId;
                                }
                            }
                        }
                    }
                }
            }

            return racksWithDevices;
        }

        /// <summary>
        /// Gets the new values for the control on EthercatAddress
        /// </summary>
        /// <returns>the values</returns>
        protected override IDictionary<long, string> GetNewValuesEthercatAddress()
        {
            // The dictionary is empty when the CPU has no rack. Otherwise it holds two entries
            // keyed by parameter id: the fixed CPU EtherCAT address 65520 and the value from
            // GetCytatroSlaveAddress, both as text.
            var ethercatAddress = new Dictionary<long, string>();
            if (this.Rack != null)
            {
                ethercatAddress.Add(1074855936, $"{CpuFixedEtherCatAddress}");
                ethercatAddress.Add(2147483664, $"{this.GetCytatroSlaveAddress()}");
            }

            return ethercatAddress;
        }

        /// <summary>
        /// Verifies the highest address profibus.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        protected static void VerifyHighestAddressProfibus(IVerifier verifier)
        {
            // For every NX5001 device in the primary project, this reads hsa and fdlAdd from a
            // parameter on connector 1. The interface's own fdlAdd, and the station address of
            // each child device, must not be above hsa and must not equal 126. If there is no
            // primary project, nothing is checked.
            var project = AP.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                int projectHandle = project.Handle;
                int highestStationAddress = 0;
                // st is declared outside the loop. When a device's fdlAdd is blank, the value left
                // by the previous device is compared instead; for the first device that value is
                // 0.
                int st = 0;

                foreach (IDeviceObject deviceObject in CoDeSysDeviceHelper.GetDevicesById(projectHandle, ProfibusDeviceId))
                {
                    IParameter parameter = deviceObject.Connectors[1].HostParameterSet.GetParameter(327680);
                    // int.Parse throws if hsa is empty or not numeric. This value is the upper
                    // bound for the interface and all its children.
                    highestStationAddress = int.Parse(((IDataElement)parameter).SubElements["hsa"].Value, CultureInfo.InvariantCulture);
                    if (!string.IsNullOrWhiteSpace(((IDataElement)parameter).SubElements["fdlAdd"].Value))
                    {
                        st = int.Parse(((IDataElement)parameter).SubElements["fdlAdd"].Value, CultureInfo.InvariantCulture);
                    }

                    // For example, with hsa 30, an fdlAdd of 31 is reported and 30 passes. An
                    // fdlAdd of 126 is reported whatever hsa is.
                    if (st > highestStationAddress || st == 126)
                    {
                        var verifyHsaMessage = string.Format(CultureInfo.InvariantCulture, Resources.NX5001_ErrorHSA, deviceObject.MetaObject.Name);
                        verifier.NotifyError(deviceObject.MetaObject.ObjectGuid, verifyHsaMessage);
                    }

                    // Every sub-object that resolves to a device is checked as a slave. Its
                    // station address is read from connector 0 and compared with the same hsa.
                    foreach (Guid child in deviceObject.MetaObject.SubObjectGuids)
                    {
                        var devExtension = CoDeSysDeviceHelper.GetDevice(projectHandle, child);

                        if (devExtension != null)
                        {
                            int stationAddress = 0;
                            // int.Parse throws if the station address text is not numeric. For
                            // example, hsa 20 with a slave at 21 gives one error naming that
                            // slave.
                            stationAddress = int.Parse(((IDataElement)devExtension.Connectors[0].HostParameterSet.GetParameter(327681)).Value, CultureInfo.InvariantCulture);
                            if (stationAddress > highestStationAddress || stationAddress == 126)
                            {
                                var verifyHsaMessage = string.Format(CultureInfo.InvariantCulture, Resources.NX5001_ErrorHSA, devExtension.MetaObject.Name);
                                verifier.NotifyError(devExtension.MetaObject.ObjectGuid, verifyHsaMessage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of profibus in configuration.
        /// </summary>
        /// <returns>number of profibus in configuration.</returns>
        protected int GetNumberOfProfibusInConfiguration()
        {
            // This counts configuration devices whose identification id equals ProfibusDeviceId
            // using ordinal comparison. Devices without a DeviceObject are skipped.
            int profibusCounter = 0;
            foreach (DeviceDataBase device in Configuration)
            {
                if (device.DeviceObject != null && device.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                {
                    profibusCounter++;
                }
            }

            return profibusCounter;
        }

        /// <summary>
        /// Verifies the bus expansion rack id.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        protected void VerifyBusExpansionRackId(IVerifier verifier)
        {
            // lines maps a rack Number to a list with one entry per connected rack that uses that
            // number. A list with more than one item means the number is duplicated.
            var lines = new Hashtable();

            // rackSlot counts racks that have connected devices, and busExpSlot counts devices
            // that resolve to IBusExpansion. The final check compares these two counts.
            int rackSlot = 0;
            int busExpSlot = 0;

            try
            {
                foreach (DeviceDataBase device in this.Configuration)
                {
                    // The primary-CPU test uses this CPU's MetaObject, and its arguments do not
                    // change between iterations. When it is false, nothing is collected and the
                    // checks after the loop see empty data.
                    if (RedundancyHelper.IsPrimaryCpu(MetaObject.ProjectHandle, MetaObject.ObjectGuid))
                    {
                        RackDataBase rac = device as RackDataBase;

                        // The IsAssignableFrom test is true exactly when the as-cast gave a rack,
                        // so HasConnectedDevices is read only on RackDataBase instances.
                        if (typeof(RackDataBase).IsAssignableFrom(device.GetType()) && rac.HasConnectedDevices)
                        {
                            int number = rac.Number;
                            if (lines[number] == null)
                            {
                                lines[number] = new ArrayList();
                            }

                            ((ArrayList)lines[number]).Add(rackSlot);
                            rackSlot++;
                        }

                        // Devices without a MetaObject are skipped. Bus expansions are counted
                        // whether or not their rack has connected devices.
                        if (device.MetaObject != null && Configuration.FindDevice(device.MetaObject) is IBusExpansion)
                        {
                            busExpSlot++;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception while collecting becomes one verifier error that includes the
                // exception message. The checks below still run on whatever was gathered before
                // the failure.
                var message = string.Format(CultureInfo.InvariantCulture, "Clean and rebuild the project, exception: {0}", ex.Message);
                verifier.NotifyError(this.UniqueId, message);
            }

            var shouldBeZero = false;
            // One error is reported for each rack number used by two or more racks. The zero test
            // does not depend on rackId, so it is settled on the first iteration whenever some
            // rack uses number 0.
            foreach (int rackId in lines.Keys)
            {
                if (lines.ContainsKey(0))
                {
                    shouldBeZero = true;
                }

                if (((ArrayList)lines[rackId]).Count > 1)
                {
                    string stringError = string.Format(CultureInfo.InvariantCulture, Resources.CNFG_DuplicateRackid, rackId);
                    verifier.NotifyError(System.Guid.Empty, stringError);
                }
            }

            // For example, connected racks numbered 1 and 2 only give the "one rack should be
            // zero" error. With no connected racks, neither message appears.
            if (lines.Count > 0 && !shouldBeZero)
            {
                string stringError = string.Format(CultureInfo.InvariantCulture, Resources.CNFG_Onerackshouldbezero);
                verifier.NotifyError(this.UniqueId, stringError);
            }

            // With more than one rack, there must be at least as many bus expansion devices as
            // racks. For example, 3 racks and 2 bus expansions give an error. A single rack never
            // triggers this check.
            if (rackSlot > 1 && busExpSlot < rackSlot)
            {
                string stringError = string.Format(CultureInfo.InvariantCulture, Resources.CNFG_BCforRackinMultiRackcnfg);
                verifier.NotifyError(this.UniqueId, stringError);
            }
        }

        /// <summary>
        /// Verifies the address slaves profibus.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        protected void VerifyAddressSlavesProfibus(IVerifier verifier)
        {
            // address2 keeps the first device seen for each parent and station address, and
            // lastElementAddress maps each NX5001 to its own fdlAdd. Both fill during iteration,
            // so a slave is compared only with NX5001 devices enumerated before it.
            int address = 0;
            Dictionary<Tuple<Guid, int>, DeviceDataBase> address2 = new Dictionary<Tuple<Guid, int>, DeviceDataBase>();
            Dictionary<Guid, int> lastElementAddress = new Dictionary<Guid, int>();
            foreach (DeviceDataBase device in this.Configuration)
            {
                // The primary project and the redundancy state are read again for every device.
                // With no primary project, the device is not checked at all.
                IProject project = AP.Engine.Projects.PrimaryProject;
                if (project != null)
                {
                    string verifyHsaMessage = string.Empty;
                    bool redundant = RedundancyHelper.GetRedundancyInfo(project.Handle) == RedundancyInfoEnum.Redundant;

                    if (device.DeviceObject != null && device.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                    {
                        int val = 0;
                        // A missing or non-numeric fdlAdd leaves val at 0. In a redundant project
                        // an address of 0 is reported as an error; otherwise it is accepted and
                        // stored.
                        int.TryParse(((IDataElement)device.DeviceObject.Connectors[1].HostParameterSet.GetParameter(327680)).SubElements["fdlAdd"].Value, out val);
                        if (val == 0 && redundant)
                        {
                            verifyHsaMessage = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_UsedZeroStationAddressNX5001);
                            verifier.NotifyError(device.UniqueId, verifyHsaMessage);
                        }

                        // Dictionary.Add throws ArgumentException if the same NX5001 object guid
                        // is met twice during this pass.
                        lastElementAddress.Add(device.MetaObject.ObjectGuid, val);
                    }

                    var deviceExt = device.DeviceObject as IDeviceObject;

                    // A slave is recognised when the first DeviceInfo category equals
                    // ProfibusType. Devices whose DeviceObject is not an IDeviceObject are
                    // skipped.
                    if (deviceExt != null && deviceExt.DeviceInfo.Categories[0] == ProfibusType)
                    {
                        // int.Parse throws if the station address on connector 0 is not numeric.
                        address = int.Parse(((IDataElement)device.DeviceObject.Connectors[0].HostParameterSet.GetParameter(327681)).Value, CultureInfo.InvariantCulture);
                        // ContainsValue is only a quick pre-check across all interfaces. The error
                        // is raised only when the matching fdlAdd belongs to this slave's own
                        // parent. For example, a parent fdlAdd of 5 with a slave at 5 gives an
                        // error.
                        if (lastElementAddress.ContainsValue(address))
                        {
                            foreach (var entry in lastElementAddress)
                            {
                                if (device.ParentUniqueId == entry.Key && address == entry.Value)
                                {
                                    var parentMeta = AP.ObjectMgr.GetObjectToRead(AP.Engine.Projects.PrimaryProject.Handle, entry.Key);

                                    verifyHsaMessage = string.Format(CultureInfo.InvariantCulture, Resources.NX5001_ErrosSameAddress, device.DeviceName, parentMeta.Name);
                                    verifier.NotifyError(device.UniqueId, verifyHsaMessage);
                                }
                            }
                        }

                        // The first device with a given address on each parent is stored. A later
                        // duplicate on the same parent is reported.
                        var addressKey = Tuple.Create(device.ParentUniqueId, address);
                        // Before reporting, the first device's parent object guid is compared with
                        // this device's ParentUniqueId. The message names the first device's meta
                        // object.
                        if (address2.ContainsKey(addressKey))
                        {
                            var parentMeta = AP.ObjectMgr.GetObjectToRead(project.Handle, address2[addressKey].MetaObject.ObjectGuid);
                            if (parentMeta.ParentObjectGuid == device.ParentUniqueId)
                            {
                                verifyHsaMessage = string.Format(CultureInfo.InvariantCulture, Resources.NX5001_ErrosSameAddress, device.DeviceName, parentMeta.Name);
                                verifier.NotifyError(device.UniqueId, verifyHsaMessage);
                            }
                        }
                        else
                        {
                            address2.Add(addressKey, device);
                        }

                        // In redundant projects a slave also may not use the address just below
                        // its parent's fdlAdd. For example, a parent fdlAdd of 10 rejects a slave
                        // at 9, while a slave at 8 passes.
                        if (redundant)
                        {
                            foreach (var entry in lastElementAddress)
                            {
                                if (device.ParentUniqueId == entry.Key)
                                {
                                    if ((entry.Value - 1).Equals(address))
                                    {
                                        var parentMeta = AP.ObjectMgr.GetObjectToRead(project.Handle, entry.Key);

                                        verifyHsaMessage = string.Format(CultureInfo.InvariantCulture, Resources.NX5001_ErrosSameAddress + " " + Resources.CpuDataBase_UsedPreviousStationAddressNX5001, device.DeviceName, parentMeta.Name);
                                        verifier.NotifyError(device.UniqueId, verifyHsaMessage);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mapping keys have the form "&lt;ParentUniqueId&gt;_&lt;MappingIndex&gt;" and are
        /// collected across every configuration that contains the device. The key list starts fresh
        /// for each device. Each repeat is reported, so three mappings with index 4 on the same
        /// parent give two errors.
        /// </summary>
        private static void VerifySameMappingIndex(IEnumerable<IDeviceObject> devices, IVerifier verifier)
        {
            foreach (var device in devices)
            {
                var deviceMappings = new List<string>();
                var configurations = Configuration.FindConfigurationsForDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle, null);

                foreach (var config in configurations)
                {
                    var modbusData = config.GetDevice(device.MetaObject.ObjectGuid) as ModbusDataBase;

                    // GetMappings is called with false here, which matches
                    // VerifyDirectMappingsPerIstanceLimit, so both checks look at the same mapping
                    // set.
                    foreach (var mapping in modbusData.GetMappings(false))
                    {
                        var id = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", mapping.ParentUniqueId, mapping.MappingIndex);
                        if (deviceMappings.Contains(id))
                        {
                            var message = string.Format(
                                CultureInfo.InvariantCulture,
                                Resources.ModuleDataBase_ValidationEqualIndex,
                                mapping.MappingIndex,
                                device.DeviceInfo.Name);
                            verifier.NotifyError(device.MetaObject.ObjectGuid, message);
                        }
                        else
                        {
                            deviceMappings.Add(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify if max modbus mappings per instance and total is exceeded
        /// </summary>
        /// <param name="devices">the devices to be verified</param>
        /// <param name="verifier">verifier to be used</param>
        private void VerifyMaxMappings(IEnumerable<IDeviceObject> devices, IVerifier verifier)
        {
            // The per-instance check returns the summed mapped-point size. The mapping-count limit
            // in CpuDeviceMethods runs only when VerifyMappedPointsLimit returns true for that
            // total.
            int totalModbusMappingsSize = this.VerifyDirectMappingsPerIstanceLimit(verifier, devices);
            if (CpuDeviceMethods.VerifyMappedPointsLimit(this, verifier, totalModbusMappingsSize))
            {
                CpuDeviceMethods.VerifyMappingsLimit(this, verifier);
            }
        }

        /// <summary>
        /// Verify if max modbus mappings per instance is exceeded
        /// </summary>
        /// <param name="verifier">the verifier to be used</param>
        /// <param name="devices">the modbus devices</param>
        /// <returns>return the total number of modbus mapped points</returns>
        private int VerifyDirectMappingsPerIstanceLimit(IVerifier verifier, IEnumerable<IDeviceObject> devices)
        {
            // With this option set, the per-instance checks are skipped and 0 is passed on as the
            // total. The total-points check in VerifyMaxMappings still runs.
            if (ConfigurationOptions.NotVerifyModbusMappings.Value)
            {
                return 0;
            }

            var mappedPointsTotal = 0;
            foreach (var device in devices)
            {
                // Devices that do not resolve to ModbusDataBase in this Configuration add nothing
                // to the total.
                var target = this.Configuration.GetDevice(device.MetaObject.ObjectGuid) as ModbusDataBase;
                if (target is null)
                {
                    continue;
                }

                var mappings = target.GetMappings(false);
                // The total adds up Size across all mappings of all devices. For example, mappings
                // of sizes 2, 4 and 10 add 16.
                mappedPointsTotal += mappings.Sum(m => m.Size);

                // The 128-mapping limit applies only to device ids "1026 F004" and "1026 F002".
                // Other Modbus devices count only toward the point total.
                if (target.DeviceId is "1026 F004" || target.DeviceId is "1026 F002")
                {
                    // Exactly 128 mappings pass, and 129 fail.
                    if (mappings.Count > MaximumPermitedMappingsPerInstance)
                    {
                        var tMessages = string.Format(
                            CultureInfo.InvariantCulture,
                            Resources.ProjectConstraintVerifier_MaxMappingsPerInstance,
                            target.DeviceName,
                            mappings.Count,
                            MaximumPermitedMappingsPerInstance);

                        // Guid must be Empty to prevent error source navigation.
                        verifier.SetMessageData(verifier.NotifyError(System.Guid.Empty, tMessages), System.Guid.Empty);
                    }
                }
            }

            return mappedPointsTotal;
        }

        /// <summary>
        /// Verifies the maximum extensions.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        /// <param name="numOfInterfaces">Number of interfaces</param>
        private void VerifyMaxExtensionsEthernet(IVerifier verifier, int numOfInterfaces)
        {
            // The limit comes from the target-settings lookup in MaxExtentionsInterfacesEthernet,
            // which is 0 when nothing is configured.
            var maxExtentionEth = this.MaxExtentionsInterfacesEthernet;

            IToggleCommand swSimulationMode = AP.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSwitchSimulationModeActiveApplication) as IToggleCommand;

            // The count limit is skipped while the simulation toggle is checked or the option
            // disables it. For example, a limit of 2 with 3 NX5000 devices gives one error.
            if (!ConfigurationOptions.NotVerifyMaxNextoEthernetInterfaces.Value && numOfInterfaces > maxExtentionEth && !swSimulationMode.Checked)
            {
                var error = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_ExtensionsInterfacesEthInstances, ((IDeviceObject)this.MetaObject.Object).DeviceInfo.Name, maxExtentionEth, new NX5000().Name, numOfInterfaces);
                verifier.NotifyError(this.MetaObject.ObjectGuid, error);
            }

            // Separately from the count limit, the Lite and Basic license operation modes allow no
            // NX5000 at all, even while simulating.
            string operationMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

            if ((operationMode == "Lite" || operationMode == "Basic") && numOfInterfaces > 0)
            {
                string error = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_ExtensionsBasicInterfacesEthInstances, Key.SoftwareInformation.Instance.License.ProductCode.LicenseName);
                verifier.NotifyError(this.MetaObject.ObjectGuid, error);
            }
        }

        /// <summary>
        /// Performs the modbus verifications.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        private void PerformModbusVerifications(IVerifier verifier)
        {
            // This collects the non-symbolic Modbus devices under the verifier's PLC and checks
            // for duplicate indexes and mapping limits. It then synchronises the tasks, so a
            // verification run can create, rename or remove tasks.
            var plcStub = verifier.Context.GetNextoPlcDeviceStub();
            var devicesStubs = ModbusHelper.GetAllModbusNonSymbolicFrom(plcStub).ToArray();
            var devices = devicesStubs.ToObjects<IDeviceObject>().ToArray();

            VerifySameMappingIndex(devices, verifier);
            this.VerifyMaxMappings(devices, verifier);

            UpdateModbusTasks(devicesStubs, plcStub);
        }

        /// <summary>
        /// Performs the ethernet extensions verifications.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        private void PerformExtensionsEthernetVerifications(IVerifier verifier)
        {
            // This counts the NX5000 devices that CoDeSysDeviceHelper returns for this project
            // handle. The count is compared with MaxExtentionsInterfacesEthernet.
            var ethernetList = new List<IDeviceObject>(CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX5000.DeviceIdentificationId));
            this.VerifyMaxExtensionsEthernet(verifier, ethernetList.Count);
        }

        /// <summary>
        /// Verifies the maximum extensions profibus.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        /// <param name="numOfInterfaces">Number of interfaces</param>
        private void VerifyMaxExtensionsProfibus(IVerifier verifier, int numOfInterfaces)
        {
            var maxExtentionProfibus = this.MaxExtentionsInterfacesProfibus;

            IToggleCommand swSimulationMode = AP.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSwitchSimulationModeActiveApplication) as IToggleCommand;
            // The same skip rules as the Ethernet check apply, and the same message format is
            // filled with NX5001's name. For example, a limit of 1 with 2 NX5001 devices gives one
            // error.
            if (!ConfigurationOptions.NotVerifyMaxNextoProfibusInterfaces.Value && numOfInterfaces > maxExtentionProfibus && !swSimulationMode.Checked)
            {
                var error = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_ExtensionsInterfacesEthInstances, ((IDeviceObject)this.MetaObject.Object).DeviceInfo.Name, maxExtentionProfibus, new NX5001().Name, numOfInterfaces);
                verifier.NotifyError(this.MetaObject.ObjectGuid, error);
            }
        }

        /// <summary>
        /// Performs the profibus verifications.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        private void PerformExtensionsProfibusVerifications(IVerifier verifier)
        {
            var profibusList = new List<IDeviceObject>(CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX5001.DeviceIdentificationId));
            this.VerifyMaxExtensionsProfibus(verifier, profibusList.Count);
        }

        /// <summary>
        /// Verifies the maximum safety cpus.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        /// <param name="numOfSafetyCpus">Number of extensions</param>
        private void VerifyMaxSafetyCpus(IVerifier verifier, int numOfSafetyCpus)
        {
            // More than one NX3810 gives a single error, with the fixed limit 1 passed into the
            // message.
            if (numOfSafetyCpus > 1)
            {
                var error = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_ExtensionsInterfacesEthInstances, ((IDeviceObject)this.MetaObject.Object).DeviceInfo.Name, 1, new NX3810().Name, numOfSafetyCpus);
                verifier.NotifyError(this.MetaObject.ObjectGuid, error);
            }
        }

        /// <summary>
        /// Performs the safety cpu verifications.
        /// </summary>
        /// <param name="verifier">Verifier</param>
        private void PerformSafetyCpuVerifications(IVerifier verifier)
        {
            // The count covers the NX3810 devices that CoDeSysDeviceHelper returns for this
            // project handle.
            var safetyCPUList = CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX3810.DeviceIdentificationId).ToList();
            this.VerifyMaxSafetyCpus(verifier, safetyCPUList.Count);
        }

        /// <summary>
        /// Perform COM Connector Verifications
        /// </summary>
        /// <param name="verifier">The verifier to report the errors.</param>
        private void PerformComConnectorVerifications(IVerifier verifier)
        {
            foreach (var subClass in this.MetaObject.SubObjectGuids)
            {
                // Sub-objects that are not explicit connectors come back null from the as-cast and
                // are skipped.
                var connectors = AP.ObjectMgr.GetObjectToRead(this.MetaObject.ProjectHandle, subClass).Object as IExplicitConnector;

                if (connectors != null && connectors.ModuleType == 60002) // COM Connector
                {
                    // Parameters 4, 5 and 3 are read as data bits, stop bits and parity. Their raw
                    // values are compared as text, while their enumeration values are used in the
                    // message and in the arithmetic.
                    var dataBitsParam = ParameterHelper.GetConnectorParameter(4, connectors);
                    var stopBitsParam = ParameterHelper.GetConnectorParameter(5, connectors);
                    var parityParam = ParameterHelper.GetConnectorParameter(3, connectors);
                    var dataBitsRaw = dataBitsParam.Value;
                    var stopBitsRaw = stopBitsParam.Value;
                    var dataBits = ParameterHelper.GetEnumerationValue(dataBitsParam);
                    var stopBits = ParameterHelper.GetEnumerationValue(stopBitsParam);
                    var parity = ParameterHelper.GetEnumerationValue(parityParam);

                    // Two combinations are rejected: raw data bits "5" with raw stop bits "2", and
                    // any other data bits with raw stop bits "3". The total bit count is checked
                    // only when neither applies.
                    if (dataBitsRaw == "5" && stopBitsRaw == "2" || dataBitsRaw != "5" && stopBitsRaw == "3")
                    {
                        var message = string.Format(CultureInfo.InvariantCulture, Resources.ComPageControl_DataStopBits_Invalid, dataBits, stopBits);
                        verifier.NotifyError(subClass, message);
                    }
                    else
                    {
                        // Bits per character are data bits + one parity bit (unless raw parity is "0")
                        // + stop bits. So 8 + 1 + 2 = 11 passes and 9 + 1 + 2 = 12 fails.
                        // decimal.Parse also accepts a fractional stop-bit text such as "1.5".
                        decimal dataBitsValue = decimal.Parse(dataBits, CultureInfo.InvariantCulture);
                        decimal parityBitValue = parityParam.Value == "0" ? 0 : 1; // If the parity type is no parity the value is 0 otherwise is 1;
                        // decimal.Parse throws if the stop-bit enumeration text is not a number in
                        // the invariant culture.
                        decimal stopBitValue = decimal.Parse(stopBits, CultureInfo.InvariantCulture);

                        if (dataBitsValue + stopBitValue + parityBitValue > MaxSerialDataBits)
                        {
                            // Unlike the data/stop message above, this message is used as it is,
                            // without formatting arguments.
                            var message = Resources.ComPageControl_BitsPerChar_Invalid;
                            verifier.NotifyError(subClass, message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The diagnostics area is a range starting at %QB&lt;offset&gt; whose length is byte size
        /// plus bit size. Its End.Address must stay below Target.OutputSize. If any of the three
        /// parameters is missing, the check is skipped.
        /// </summary>
        private void VerifyDiagnosticsAddressSize(Evsatro.DiagramEditor.Verifications.IVerifier verifier)
        {
            var conn = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);
            int offsetParamValue;
            int bitSizeParamValue;
            int byteSizeParamValue;
            var offset = ParameterHelper.GetConnectorParameter(2147483729, conn);
            var bitSize = ParameterHelper.GetConnectorParameter(2147483730, conn);
            var byteSize = ParameterHelper.GetConnectorParameter(2147483733, conn);

            if (offset != null && bitSize != null && byteSize != null)
            {
                // Parse failures are ignored and leave the value at 0. For example, an unreadable
                // offset makes the range start at %QB0.
                int.TryParse(((IDataElement)offset).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out offsetParamValue);
                int.TryParse(((IDataElement)bitSize).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out bitSizeParamValue);
                int.TryParse(((IDataElement)byteSize).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byteSizeParamValue);

                // The bit-size value is added to the byte count as it is. For example, bytes 10
                // and bits 2 give a range length of 12 starting at the offset.
                byteSizeParamValue += bitSizeParamValue;

                var range = new IecVariableRange($"%QB{offsetParamValue.ToString(CultureInfo.InvariantCulture)}", byteSizeParamValue);
                if (range.End.Address >= this.Configuration.Target.OutputSize)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_DiagMemSizeExceeded, this.Configuration.Target.OutputSize);
                    verifier.NotifyError(this.UniqueId, message);
                }
            }
        }

        /// <summary>
        /// This checks the Q_RETAIN_START and Q_RETAIN_SIZE sub-elements of one parameter. If the
        /// parameter is absent, nothing is checked.
        /// </summary>
        private void VerifySoeMemoryRange(Evsatro.DiagramEditor.Verifications.IVerifier verifier)
        {
            var parameter = ParameterHelper.GetParameter(2147484930, this.DeviceObject, this.CPUConnectorModuleType);
            if (parameter != null)
            {
                var retainStart = ((IDataElement)parameter).SubElements["Q_RETAIN_START"];
                var retainMapping = ((IDataElement)parameter).SubElements["Q_RETAIN_SIZE"];

                int sizeRetainParamValue = 0;
                int offsetRetainParamValue = 0;
                bool offsetOk = int.TryParse(retainStart.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out offsetRetainParamValue);
                bool sizeOk = int.TryParse(retainMapping.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out sizeRetainParamValue);

                // A parse failure is reported with the same message as an overflow. The last byte
                // is start + size - 1; for example, start 1000 and size 24 reach 1023, which must
                // be below OutputSize.
                if (!offsetOk || !sizeOk || sizeRetainParamValue + offsetRetainParamValue - 1 >= this.Configuration.Target.OutputSize)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_SoeStartAddressOutsideMemory, this.Configuration.Target.OutputSize);
                    verifier.NotifyError(this.UniqueId, message);
                }
            }
        }

        /// <summary>
        /// This checks that the retain area, offset plus size, fits inside the target's output
        /// memory.
        /// </summary>
        private void VerifyRetainMemoryRange(IVerifier verifier)
        {
            var conn = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);
            // The check runs only when the memory-area flag on the GetMasterToolConnector
            // connector is true. bool.Parse throws on any text other than true or false.
            bool isMemoryAreasAreEnabled = bool.Parse(((IDataElement)ParameterHelper.GetConnectorParameter(2231369736, ParameterHelper.GetMasterToolConnector(this.DeviceObject))).Value);
            if (isMemoryAreasAreEnabled)
            {
                // These are the offset and size ids of the retain area. RetainInfo reads the same
                // offset id but takes its length from CpuDeviceMethods.
                var offset = ParameterHelper.GetConnectorParameter(2147483776, conn);
                var size = ParameterHelper.GetConnectorParameter(2147483777, conn);

                if (offset != null && size != null)
                {
                    int offsetParamValue = 0;
                    int sizeParamValue = 0;
                    string message = null;

                    // Parse failures leave the value at 0, so the range is still built and
                    // compared.
                    int.TryParse(((IDataElement)offset).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out offsetParamValue);
                    int.TryParse(((IDataElement)size).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out sizeParamValue);

                    var range = new IecVariableRange($"%QB{offsetParamValue.ToString(CultureInfo.InvariantCulture)}", sizeParamValue);

                    if (range.End.Address >= this.Configuration.Target.OutputSize)
                    {
                        message = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_RetainOutsideMemory, this.Configuration.Target.OutputSize);
                        verifier.NotifyError(this.UniqueId, message);
                    }
                }
            }
        }

        /// <summary>
        /// This checks the rack of the primary project's CPU, not necessarily this instance. It
        /// checks whether the rack is allowed for that CPU and whether hot swap must be disabled.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        private void VerifyIsSupportedRack(IVerifier verifier)
        {
            // This looks only at the first connector whose host parameters contain 2147483744, and
            // returns true only when that value is 3. A device with no such connector also counts
            // as disabled.
            bool IsHotSwapDisable(IDeviceObject devObj)
            {
                foreach (IConnector conn in devObj.Connectors)
                {
                    if (conn.HostParameterSet.Contains(2147483744))
                    {
                        if (int.Parse(ParameterHelper.GetConnectorParameter(2147483744, conn).Value) == 3)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            // Racks of type ITE9004 skip both rack checks below.
            bool IsIntraCompanyRack(RackBase rackBase)
            {
                if (rackBase is ITE9004)
                {
                    return true;
                }

                return false;
            }

            var plcHandle = AP.Engine.Projects.PrimaryProject.Handle;

            var plcDevice = CoDeSysDeviceHelper.GetCpuDevice(plcHandle);

            if (plcDevice != null)
            {
                var cpu = Configuration.FindDevice(plcDevice.MetaObject) as ModuleDataBase;
                if (cpu != null)
                {
                    var rackDataBase = cpu.Rack;
                    if (rackDataBase == null)
                    {
                        // A CPU without a rack has nothing to check.
                        return;
                    }

                    var rack = (RackBase)DeviceBuilder.FindDevice(rackDataBase);

                    var supportedRackName = rack.Name;

                    if (IsIntraCompanyRack(rack))
                    {
                        return;
                    }

                    var cpuWithoutSimulation = CoDeSysDeviceHelper.GetNextoPlcDevice(plcHandle, false) as IDeviceObject8;
                    // The supported rack names are the custom item names of parameter 2231369728.
                    // It is read from the newest device description's child connector 40065 for
                    // the PLC's device id.
                    var rackParameter = CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, plcDevice.DeviceIdentification.Id).Connectors.GetConnector(40065, ConnectorRole.Child).HostParameterSet.GetParameter(2231369728);

                    var supportedRacks = ((IDataElement)rackParameter).CustomItems.Cast<ICustomItem>().Select(customItem => customItem.Name).ToArray();

                    var supportsRacksWithoutHotswapSetting = TargetDevice.GetTargetSetting(cpuWithoutSimulation.DeviceIdentificationNoSimulation, "mastertool_configuration", "supports_racks_without_hotswap");
                    // A missing target setting counts as false. A setting that is present is
                    // unboxed straight to bool.
                    var supportsRacksWithoutHotswap = supportsRacksWithoutHotswapSetting != null ? (bool)supportsRacksWithoutHotswapSetting : false;

                    var isNoBusRack = NoBusRackBase.AllowedTargets.Contains(cpuWithoutSimulation.DeviceIdentificationNoSimulation.Id);

                    // The conditional operator binds more loosely than &&. So if the rack name is
                    // supported and the rack has bus connectors, it needs hot-swap support or the
                    // target setting. Otherwise it passes only when the target is listed in
                    // NoBusRackBase.AllowedTargets.
                    if (!(supportedRacks.Contains(supportedRackName) && cpu.Rack.HasBusConnectors ? cpu.Rack.HasHotSwapSupport | supportsRacksWithoutHotswap : isNoBusRack))
                    {
                        verifier.NotifyError(this.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_RackNotCompatible, supportedRackName));
                    }

                    // This check is independent of the one above: a rack without hot-swap support
                    // requires hot swap to be disabled on the PLC device. The error reports the
                    // rack number.
                    if (!cpu.Rack.HasHotSwapSupport && !IsHotSwapDisable(plcDevice))
                    {
                        verifier.NotifyError(this.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_HotswapShouldBeDisabled, cpu.Rack.Number));
                    }
                }
            }
        }

        /// <summary>
        /// This mirrors VerifyRetainMemoryRange, using the persistent offset and size ids. It is
        /// enabled by the same memory-area flag and compared with the same OutputSize bound.
        /// </summary>
        private void VerifyPersistentMemoryRange(IVerifier verifier)
        {
            var conn = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);
            bool isMemoryAreasAreEnabled = bool.Parse(((IDataElement)ParameterHelper.GetConnectorParameter(2231369736, ParameterHelper.GetMasterToolConnector(this.DeviceObject))).Value);
            if (isMemoryAreasAreEnabled)
            {
                var offset = ParameterHelper.GetConnectorParameter(2147483778, conn);
                var size = ParameterHelper.GetConnectorParameter(2147483779, conn);

                if (offset != null && size != null)
                {
                    int offsetParamValue = 0;
                    int sizeParamValue = 0;
                    string message = null;

                    // As in the retain check, parse failures leave 0. For example, offset 0 with
                    // an unreadable size builds a range of length 0.
                    int.TryParse(((IDataElement)offset).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out offsetParamValue);
                    int.TryParse(((IDataElement)size).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out sizeParamValue);

                    var range = new IecVariableRange($"%QB{offsetParamValue.ToString(CultureInfo.InvariantCulture)}", sizeParamValue);

                    if (range.End.Address >= this.Configuration.Target.OutputSize)
                    {
                        message = string.Format(CultureInfo.InvariantCulture, Resources.CpuDataBase_PersistentOutsideMemory, this.Configuration.Target.OutputSize);
                        verifier.NotifyError(this.UniqueId, message);
                    }
                }
            }
        }
    }
}
