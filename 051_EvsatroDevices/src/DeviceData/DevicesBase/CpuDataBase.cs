/*
 * Holds the shared data and verification logic for CPU modules. It exposes the CPU's diagnostic,
 * retain and persistent IEC memory ranges and its instance and producer ids. All of these come
 * from parameters found through ParameterHelper using the subclass's CPUConnectorModuleType.
 * Subclasses supply that module type and may override the redundancy, slot and NX8000 flags.
 * Verify is the entry point for checking: before compilation it runs the base checks and then a
 * fixed series of checks. These cover memory ranges, rack compatibility, rack numbering and count,
 * Profibus master and slave addresses, and how many NX5001 and NX3810 devices the project holds.
 * Each check reports problems through the verifier's NotifyError rather than returning a result.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using Configurations;
    using Configurations.Helpers;
    using DiagramEditor;
    using DiagramEditor.Verifications;
    using Protocols;
    using ShapeControllers;
    using ShapeControllers.DevicesBase;
    using ShapeControllers.Modules;
    using ShapeControllers.Racks;
    using Resources;
    using Utilities;
    using Utilities.IecVar;

    /// <summary>
    /// The base class for all CPU modules.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "The method is the first of the region.")]
    public abstract class CpuDataBase : ModuleDataBase, ICpuDevice
    {
        public const int AddressRangeSize = 20;

        public const int MaxSerialDataBits = 11;

        public const int RackSlotForStandAloneProjects = 255;
        private const int DefaultMaxExtensionsProfibus = 0;
        /// <summary>
        /// Written into the EtherCAT address dictionary as decimal text, so
        /// GetNewValuesEthercatAddress stores the string "65520" for it.
        /// </summary>
        private const int CpuFixedEtherCatAddress = 0xFFF0;
        /// <summary>
        /// Compared with the first entry of a device's category list in
        /// VerifyAddressSlavesProfibus; a device whose first category equals this value is treated
        /// as a slave whose station address is checked.
        /// </summary>
        private const int ProfibusType = 33;

        /// <summary>
        /// Built once, when the type is first used, from a new NX5001 instance; device ids compared
        /// against it use ordinal comparison, so case and culture must match exactly.
        /// </summary>
        protected static readonly string ProfibusDeviceId = new NX5001().DeviceId;

        /// <summary>
        /// Like ProfibusDeviceId, this is taken from a new NX4000 instance the first time the type
        /// is used.
        /// </summary>
        protected static readonly string BusExpansionDeviceId = new NX4000().DeviceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuDataBase"/> class.
        /// </summary>
        /// <remarks>Serialization use only.</remarks>
        protected CpuDataBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuDataBase"/> class.
        /// </summary>
        /// <param name="uniqueId">The unique id of the created device data.</param>
        /// <param name="configuration">The configuration to which the device belongs.</param>
        protected CpuDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the module type of the CPU connector.
        /// </summary>
        public abstract int CPUConnectorModuleType
        {
            // Every CPU parameter lookup in this class passes this value to ParameterHelper to
            // pick the CPU connector, so a subclass must return the module type of its own
            // connector or all those lookups fall back to their missing-parameter paths.
            get;
        }

        /// <summary>
        /// The default is non-redundant; subclasses for redundant CPUs override this.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsRedundant
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The base value is 2; subclasses override it to allow a different slot.
        /// </summary>
        [XmlIgnore]
        public virtual int SlotAllowed
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The base class reports no NX8000 support; subclasses that support it override this.
        /// </summary>
        [XmlIgnore]
        public virtual bool SupportNX8000
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both the getter and the setter delegate to CpuDeviceMethods, so the diagnostic range is
        /// stored and computed there rather than in this object.
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                return CpuDeviceMethods.GetDiagInfo(this);
            }

            set
            {
                CpuDeviceMethods.SetDiagInfo(this, value);
            }
        }

        /// <summary>
        /// Gets the PLC retain location.
        /// </summary>
        public IecVariableRange RetainInfo
        {
            // Start address comes from the CPU connector parameter, and length comes from
            // CpuDeviceMethods. When the parameter is absent, the result is a zero-start,
            // zero-length range. Convert.ToInt32 with the invariant culture throws if the stored
            // value is not an integer.
            get
            {
                IParameter retainStartAddressP = ParameterHelper.GetParameter(
                    2147483776,
                    DeviceObject,
                    CPUConnectorModuleType);

                if (retainStartAddressP == null)
                {
                    return DeviceHelper.MakeRetainAddress(0, 0);
                }

                return DeviceHelper.MakeRetainAddress(
                    Convert.ToInt32(retainStartAddressP.Value, CultureInfo.InvariantCulture),
                    CpuDeviceMethods.GetRetainableMemoryLength(this));
            }
        }

        /// <summary>
        /// Gets the PLC persistent location.
        /// </summary>
        public IecVariableRange PersistentInfo
        {
            // Mirrors RetainInfo but reads a different start parameter and takes the length from
            // the persistent memory size. A missing parameter yields a zero range.
            get
            {
                IParameter retainStartAddressP = ParameterHelper.GetParameter(
                    2147483778,
                    DeviceObject,
                    CPUConnectorModuleType);

                if (retainStartAddressP == null)
                {
                    return DeviceHelper.MakePersistentAddress(0, 0);
                }

                return DeviceHelper.MakePersistentAddress(
                    Convert.ToInt32(retainStartAddressP.Value, CultureInfo.InvariantCulture),
                    CpuDeviceMethods.GetPersistentableMemoryLength(this));
            }
        }

        /// <summary>
        /// The size is computed by CpuDeviceMethods. GetAllIecVariables only publishes the
        /// diagnostic range when this is above zero.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                return CpuDeviceMethods.GetDiagInfoSize(this);
            }
        }

        [XmlIgnore]
        public override int InstanceId
        {
            // Returns 0 when the parameter is missing. It also returns 0 when the "InstanceID"
            // sub-element cannot be converted from its IEC text form, so callers cannot tell an
            // unset id from an id of zero.
            get
            {
                IParameter diagVariableRefP = ParameterHelper.GetParameter(
                    2147483728, // InstanceID
                    DeviceObject,
                    CPUConnectorModuleType);

                if (diagVariableRefP == null)
                {
                    return 0;
                }
                else
                {
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, ((IDataElement)diagVariableRefP).SubElements["InstanceID"].Value, out int instanceId))
                    {
                        return 0;
                    }

                    return instanceId;
                }
            }
        }

        [XmlIgnore]
        public override int ProducerID
        {
            // Reads the same parameter as InstanceId but takes its "ProducerId" sub-element. A
            // missing parameter or a failed conversion gives 0.
            get
            {
                IParameter diagVariableRefP = ParameterHelper.GetParameter(
                    2147483728, // InstanceID
                    DeviceObject,
                    CPUConnectorModuleType);

                if (diagVariableRefP == null)
                {
                    return 0;
                }
                else
                {
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, ((IDataElement)diagVariableRefP).SubElements["ProducerId"].Value, out int producerId))
                    {
                        return 0;
                    }

                    return producerId;
                }
            }
        }

        /// <summary>
        /// Resolved in priority order. A configuration option of zero or more wins outright.
        /// Otherwise the nested target setting "max_interfaces" is used. If that is absent, the
        /// flat setting "max_extensions_interfaces_profibus" is used, and if that is also absent
        /// the text "0" is used. For example, option -1, nested setting absent and flat setting "4"
        /// give 4. A value that does not parse as an integer gives 0.
        /// </summary>
        public int MaxExtentionsInterfacesProfibus
        {
            get
            {
                if (ConfigurationOptions.MaxNX5001Count.Value >= 0)
                {
                    return ConfigurationOptions.MaxNX5001Count.Value;
                }

                object targetMaxExtensionsProfibus = TargetDevice.GetTargetSetting(
                this.Configuration.Target.DeviceObject.DeviceIdentification,
                "mastertool_configuration",
                "profibus_extension_interface_config",
                "max_interfaces");

                if (targetMaxExtensionsProfibus == null)
                {
                    string val = "max_extensions_interfaces_profibus";
                    targetMaxExtensionsProfibus = TargetDevice.GetTargetSetting(
                        this.Configuration.Target.DeviceObject.DeviceIdentification,
                        "mastertool_configuration",
                        val);

                    // Substituting "0" keeps the later ToString call from running on null when
                    // neither target setting exists.
                    targetMaxExtensionsProfibus = targetMaxExtensionsProfibus ?? 0.ToString(CultureInfo.InvariantCulture);
                }

                bool notParsed = !int.TryParse(targetMaxExtensionsProfibus.ToString(), out int tplc);

                if (notParsed)
                {
                    return 0;
                }
                else
                {
                    return tplc;
                }
            }
        }

        /// <summary>
        /// The connector used to name the diagnostic variable is chosen by CpuDeviceMethods.
        /// </summary>
        [XmlIgnore]
        protected override IConnector DiagVariableNameConnector
        {
            get
            {
                return CpuDeviceMethods.GetDiagVariableNameConnector(this);
            }
        }

        /// <summary>
        /// Reads a boolean from the tool-specific connector; it falls back to false when the
        /// parameter is missing.
        /// </summary>
        [XmlIgnore]
        protected bool IsRedundantEnabled
        {
            get
            {
                return ParameterHelper.GetBoolValue(ParameterHelper.GetMasterToolConnector(this.DeviceObject), 2231369733, false);
            }
        }

        /// <summary>
        /// Up to three read-only, exclusive variable references are published, each tied to the
        /// object guid of the child connector's device and named after this device. Because this is
        /// an iterator, the size checks run only when the caller enumerates. Each range is yielded
        /// only when its size is positive, so a CPU with no diagnostic, retain or persistent memory
        /// yields nothing.
        /// </summary>
        public override IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            if (DiagInfoSize > 0)
            {
                yield return new IecVariableRef(
                    DiagInfo,
                    Access.Read,
                    ShareOption.ReadOnly,
                    ShareOption.Exclusive,
                    this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                    default(Guid),
                    this.DeviceName,
                    Strings.CpuDataBase_Diagnostics);
            }

            if (CpuDeviceMethods.GetRetainableMemoryLength(this) > 0)
            {
                yield return new IecVariableRef(
                    RetainInfo,
                    Access.Read,
                    ShareOption.ReadOnly,
                    ShareOption.Exclusive,
                    this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                    default(Guid),
                    this.DeviceName,
                    Strings.CpuDataBase_Retain);
            }

            if (CpuDeviceMethods.GetPersistentableMemoryLength(this) > 0)
            {
                yield return new IecVariableRef(
                    PersistentInfo,
                    Access.Read,
                    ShareOption.ReadOnly,
                    ShareOption.Exclusive,
                    this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                    default(Guid),
                    this.DeviceName,
                    Strings.CpuDataBase_Persistent);
            }
        }

        /// <summary>
        /// After compilation nothing is checked. Before it, the base checks run first and then each
        /// CPU check in turn. Each check reports through the verifier independently, but an
        /// exception thrown by one check leaves the following checks unrun.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (afterCompile)
            {
                return;
            }

            base.Verify(verifier, afterCompile);
            VerifyDiagnosticsAddressSize(verifier);
            VerifyPersistentMemoryRange(verifier);
            VerifyRetainMemoryRange(verifier);
            VerifyIsSupportedRack(verifier);
            VerifySoeMemoryRange(verifier);
            PerformExtensionsProfibusVerifications(verifier);
            VerifyHighestAddressProfibus(verifier);
            VerifyAddressSlavesProfibus(verifier);
            PerformSafetyCpuVerifications(verifier);
            VerifyBusExpansionRackId(verifier);
            VerifyMaximumRacks(verifier);
        }

        /// <summary>
        /// The configuration option turns this check off entirely. With no maximum-racks parameter
        /// on the CPU connector, no limit is applied. int.Parse throws if the parameter holds
        /// non-integer text. Example: a maximum of 2 with three racks counted gives one error.
        /// </summary>
        protected void VerifyMaximumRacks(IVerifier verifier)
        {
            if (ConfigurationOptions.NotVerifyMaxRacks.Value)
            {
                return;
            }

            int racks = GetNumberOfRacks();
            IParameter cpuMaxRacksValue = ParameterHelper.GetParameter(
                2147483762,
                DeviceObject,
                CPUConnectorModuleType);
            if (cpuMaxRacksValue != null)
            {
                int maxRacks = int.Parse(cpuMaxRacksValue.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                if (racks > maxRacks)
                {
                    string error = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CNFG_MaxNumberOfRacks,
                        maxRacks);
                    verifier.NotifyError(this.UniqueId, error);
                }
            }
        }

        /// <summary>
        /// Counts racks that have a bus-expansion module in slot 0 or in slot TotalSlots - 2; with
        /// 10 total slots, the candidate slots are 0 and 8. A rack is counted at most once, because
        /// the inner loop breaks on the first bus expansion found. Racks without connected devices
        /// are never examined.
        /// </summary>
        protected int GetNumberOfRacks()
        {
            int racks = 0;
            foreach (DeviceDataBase device in this.Configuration)
            {
                RackDataBase rack = device as RackDataBase;
                if (rack != null && rack.HasConnectedDevices)
                {
                    // Remembers the last candidate-slot module that was not a bus expansion, so
                    // that later entries with the same uid are skipped instead of being looked up
                    // again.
                    Guid lastBasicRack = Guid.Empty;
                    foreach (Guid uid in rack.GetDeviceList())
                    {
                        if (uid != Guid.Empty && uid != lastBasicRack)
                        {
                            ModuleDataBase rackDevice = this.Configuration.GetDevice(uid) as ModuleDataBase;
                            if (rackDevice != null &&
                                (rackDevice.RackSlot == (rackDevice.Rack.TotalSlots - 2) || rackDevice.RackSlot == 0))
                            {
                                if (this.Configuration.GetDevice(uid) is IBusExpansion)
                                {
                                    racks++;
                                    break;
                                }

                                lastBasicRack = uid;
                            }
                        }
                    }
                }
            }

            return racks;
        }

        /// <summary>
        /// Returns an empty dictionary when the CPU is not on a rack. Otherwise it fills two
        /// parameter ids with text values: the fixed CPU address and the slave address computed for
        /// this CPU's position by RackPositionExtension.
        /// </summary>
        protected override IDictionary<Int64, string> GetNewValuesEthercatAddress()
        {
            var returnableDictionary = new Dictionary<Int64, string>();
            if (this.Rack != null)
            {
                returnableDictionary.Add(
                    1074855936,
                    string.Format("{0}", CpuFixedEtherCatAddress));

                returnableDictionary.Add(
                    2147483664,
                    string.Format("{0}", RackPositionExtension.GetCytatroSlaveAddress(this)));
            }

            return returnableDictionary;
        }

        /// <summary>
        /// Works on the primary project rather than on this configuration, and does nothing when
        /// there is no primary project. For every device with ProfibusDeviceId, the "hsa" value
        /// from connector 1 sets the limit. The master's own "fdlAdd" and the address of each
        /// sub-device are then checked against it. Example: with hsa 30, an address of 31 is
        /// reported. An address of 126 is reported whatever the hsa.
        /// </summary>
        protected static void VerifyHighestAddressProfibus(IVerifier verifier)
        {
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                int projectHandle = project.Handle;

                List<IDeviceObject> profibus = new List<IDeviceObject>(
                    CoDeSysDeviceHelper.GetDevicesById(projectHandle, ProfibusDeviceId));

                int hsa = 0;
                int fdlAddParent = 0;

                foreach (IDeviceObject deviceObj in profibus)
                {
                    // get hsa param
                    IParameter parameters = deviceObj.Connectors[1].HostParameterSet.GetParameter(327680);

                    // int.Parse throws when "hsa" is empty or non-numeric, which ends the whole
                    // verification run.
                    hsa = int.Parse(parameters.SubElements["hsa"].Value, CultureInfo.InvariantCulture);

                    // get fdlAdd param
                    if (!string.IsNullOrWhiteSpace(parameters.SubElements["fdlAdd"].Value))
                    {
                        fdlAddParent = int.Parse(parameters.SubElements["fdlAdd"].Value, CultureInfo.InvariantCulture);
                    }

                    if (fdlAddParent > hsa || fdlAddParent == 126)
                    {
                        string error = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.NX5001_ErrorHSA,
                            deviceObj.MetaObject.Name);
                        verifier.NotifyError(deviceObj.MetaObject.ObjectGuid, error);
                    }

                    // Sub-devices read their address from connector 0 under a different parameter
                    // id than the master uses. Sub-object guids that resolve to no device are
                    // ignored.
                    foreach (Guid subObj in deviceObj.MetaObject.SubObjectGuids)
                    {
                        IDeviceObject sub = CoDeSysDeviceHelper.GetDevice(projectHandle, subObj);

                        if (sub != null)
                        {
                            int fdlAddSon = 0;

                            // get fdlAdd param
                            fdlAddSon = int.Parse(sub.Connectors[0].HostParameterSet.GetParameter(327681).Value, CultureInfo.InvariantCulture);

                            if (fdlAddSon > hsa || fdlAddSon == 126)
                            {
                                string error = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.NX5001_ErrorHSA,
                                        sub.MetaObject.Name);
                                verifier.NotifyError(sub.MetaObject.ObjectGuid, error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts devices in this configuration whose identification id matches ProfibusDeviceId
        /// exactly; devices without a DeviceObject are not counted.
        /// </summary>
        protected int GetNumberOfProfibusInConfiguration()
        {
            int numberOfProfibus = 0;
            foreach (DeviceDataBase device in this.Configuration)
            {
                if (device.DeviceObject != null && device.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                {
                    numberOfProfibus++;
                }
            }

            return numberOfProfibus;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        protected void VerifyBusExpansionRackId(IVerifier verifier)
        {
            Hashtable rackTable = new Hashtable();        // rackNumber = [index];
            int basicRackNumberIndex = 0;
            int busExpansionNumber = 0;

            bool containsZero;

            try
            {
                foreach (DeviceDataBase device in this.Configuration)
                {
                    // Collection happens only when this CPU is the primary CPU in its project. On
                    // a non-primary CPU the table stays empty, and none of the checks below report
                    // anything.
                    if (RedundancyHelper.IsPrimaryCpu(this.MetaObject.ProjectHandle, this.MetaObject.ObjectGuid))
                    {
                        RackDataBase basicRack = device as RackDataBase;
                        // Only racks with connected devices get an index, so empty racks count
                        // neither toward duplicates nor toward the number of racks that need a bus
                        // expansion.
                        if (typeof(RackDataBase).IsAssignableFrom(device.GetType()) && basicRack.HasConnectedDevices)
                        {
                            int rackNumber = basicRack.Number;

                            if (rackTable[rackNumber] == null)
                            {
                                rackTable[rackNumber] = new ArrayList();
                            }

                            ((ArrayList)rackTable[rackNumber]).Add(basicRackNumberIndex);
                            basicRackNumberIndex++;
                        }

                        if (device.MetaObject != null && Configuration.FindDevice(device.MetaObject) is IBusExpansion)
                        {
                            busExpansionNumber++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string error = string.Format(
                    CultureInfo.InvariantCulture,
                    "Clean and rebuild the project, exception: {0}",
                    ex.Message);
                verifier.NotifyError(this.UniqueId, error);
            }

            containsZero = false;
            foreach (int rackNumber in rackTable.Keys)
            {
                if (rackTable.ContainsKey(0))
                {
                    containsZero = true;
                }

                if (((ArrayList)rackTable[rackNumber]).Count > 1)
                {
                    string error = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CNFG_DuplicateRackid,
                        rackNumber);
                    verifier.NotifyError(Guid.Empty, error);
                }
            }

            // The requirement for a rack numbered 0 applies only when at least one populated rack
            // was collected.
            if (rackTable.Count > 0)
            {
                if (!containsZero)
                {
                    string error = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CNFG_Onerackshouldbezero);
                    verifier.NotifyError(this.UniqueId, error);
                }
            }

            if (basicRackNumberIndex > 1 && busExpansionNumber < basicRackNumberIndex)
            {
                string error = string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.CNFG_BCforRackinMultiRackcnfg);
                verifier.NotifyError(this.UniqueId, error);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        protected void VerifyAddressSlavesProfibus(IVerifier verifier)
        {
            int address = 0;
            Dictionary<Tuple<Guid, int>, DeviceDataBase> visited = new Dictionary<Tuple<Guid, int>, DeviceDataBase>();
            Dictionary<Guid, int> fatherAddress = new Dictionary<Guid, int>();

            foreach (DeviceDataBase device in this.Configuration)
            {
                IProject prim = AP.Deps.Engine.Projects.PrimaryProject;

                if (prim != null)
                {
                    string error = string.Empty;

                    bool redundancEnabled = RedundancyHelper.GetRedundancyInfo(prim.Handle) == RedundancyInfoEnum.Master;

                    if (device.DeviceObject != null && device.DeviceObject.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                    {
                        int tempStat = 0;
                        // The TryParse result is ignored on purpose; a missing or non-numeric
                        // "fdlAdd" leaves tempStat at 0. Under redundancy, that 0 is then reported
                        // as an unset station address.
                        int.TryParse(((IDataElement)device.DeviceObject.Connectors[1].HostParameterSet.GetParameter(327680)).SubElements["fdlAdd"].Value, out tempStat);
                        if (tempStat == 0 & redundancEnabled)
                        {
                            error = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.CpuDataBase_UsedZeroStationAddressNX5001);

                            verifier.NotifyError(device.UniqueId, error);
                        }

                        fatherAddress.Add(device.MetaObject.ObjectGuid, tempStat);
                    }

                    if (device.DeviceObject != null && device.DeviceObject.DeviceInfo.Categories.FirstOrDefault() == ProfibusType)
                    {
                        // Unlike the master's address, the slave address is read with int.Parse,
                        // so non-numeric text throws instead of becoming 0.
                        address = int.Parse(((IDataElement)device.DeviceObject.Connectors[0].HostParameterSet.GetParameter(327681)).Value, CultureInfo.InvariantCulture);

                        // ContainsValue is only a quick filter. The loop below reports an error
                        // only when the matching address belongs to this slave's own parent, so a
                        // slave that shares an address with another master is accepted.
                        if (fatherAddress.ContainsValue(address))
                        {
                            foreach (KeyValuePair<Guid, int> guids in fatherAddress)
                            {
                                if (device.ParentUniqueId == guids.Key && address == guids.Value)
                                {
                                    IMetaObject aux = AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, guids.Key);

                                    error = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.NX5001_ErrosSameAddress,
                                        device.DeviceName,
                                        aux.Name);
                                    verifier.NotifyError(device.UniqueId, error);
                                }
                            }
                        }

                        // visited keeps the first device seen at each address on each parent. A
                        // later device with the same address on the same parent is reported, so
                        // equal addresses under different masters are allowed.
                        var visitedKey = Tuple.Create(device.ParentUniqueId, address);
                        if (visited.ContainsKey(visitedKey))
                        {
                            // The earlier device's parent is read back through its meta object,
                            // and the clash is reported only if that parent is also this slave's
                            // parent.
                            IMetaObject aux = AP.Deps.ObjectMgr.GetObjectToRead(prim.Handle, visited[visitedKey].MetaObject.ObjectGuid);

                            if (aux.ParentObjectGuid == device.ParentUniqueId)
                            {
                                error = string.Format(
                                    CultureInfo.InvariantCulture,
                                    Strings.NX5001_ErrosSameAddress,
                                    device.DeviceName,
                                    aux.Name);
                                verifier.NotifyError(device.UniqueId, error);
                            }
                        }
                        else
                        {
                            visited.Add(visitedKey, device);
                        }

                        // Example: with a master at station 5, a slave at 4 on that master is
                        // reported here, whereas a slave at 6 is not.
                        if (redundancEnabled)
                        {
                            foreach (KeyValuePair<Guid, int> guids in fatherAddress)
                            {
                                if (device.ParentUniqueId == guids.Key)
                                {
                                    if ((guids.Value - 1).Equals(address))
                                    {
                                        IMetaObject aux = AP.Deps.ObjectMgr.GetObjectToRead(prim.Handle, guids.Key);

                                        error = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.NX5001_ErrosSameAddress + " " + Strings.CpuDataBase_UsedPreviousStationAddressNX5001,
                                        device.DeviceName,
                                        aux.Name);
                                        verifier.NotifyError(device.UniqueId, error);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports an error when the number of NX5001 interfaces is above
        /// MaxExtentionsInterfacesProfibus. The check is skipped when the configuration option
        /// disables it or when the simulation toggle command is checked. The message gives this
        /// CPU's device name, the limit, the NX5001 name and the actual count.
        /// </summary>
        private void VerifyMaxExtensionsProfibus(IVerifier verifier, int numOfInterfaces)
        {
            int maxTotalInterfaces = this.MaxExtentionsInterfacesProfibus;
            IToggleCommand switchOfflineCmd = AP.Deps.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSwitchSimulationModeActiveApplication) as IToggleCommand;

            if (!ConfigurationOptions.NotVerifyMaxNextoProfibusInterfaces.Value &&
                numOfInterfaces > maxTotalInterfaces &&
                !switchOfflineCmd.Checked)
            {
                string error = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_ExtensionsInterfacesEthInstances,
                        (this.MetaObject.Object as IDeviceObject).DeviceInfo.Name,
                        maxTotalInterfaces,
                        new NX5001().Name,
                        numOfInterfaces);
                verifier.NotifyError(this.MetaObject.ObjectGuid, error);
            }
        }

        /// <summary>
        /// Counts NX5001 devices in the project that owns this CPU, looked up by
        /// NX5001.DeviceIdentificationId, and checks that count against the limit.
        /// </summary>
        private void PerformExtensionsProfibusVerifications(IVerifier verifier)
        {
            // Verify Max Extensions Interfaces Profibus
            List<IDeviceObject> profibus = new List<IDeviceObject>(
                CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX5001.DeviceIdentificationId)
            );
            VerifyMaxExtensionsProfibus(verifier, profibus.Count);
        }

        /// <summary>
        /// Allows at most one NX3810 device. It reuses the extension-interface message, passing a
        /// limit of 1 and the NX3810 name, so a count of 2 reads as "1 allowed, 2 found".
        /// </summary>
        private void VerifyMaxSafetyCpus(IVerifier verifier, int numOfSafetyCpus)
        {
            if (numOfSafetyCpus > 1)
            {
                string error = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_ExtensionsInterfacesEthInstances,
                        (this.MetaObject.Object as IDeviceObject).DeviceInfo.Name,
                        1,
                        new NX3810().Name,
                        numOfSafetyCpus);
                verifier.NotifyError(this.MetaObject.ObjectGuid, error);
            }
        }

        /// <summary>
        /// Counts NX3810 devices in the project that owns this CPU and passes the count to
        /// VerifyMaxSafetyCpus.
        /// </summary>
        private void PerformSafetyCpuVerifications(IVerifier verifier)
        {
            // Verify Max Safety Cpus
            List<IDeviceObject> safetyCpus = CoDeSysDeviceHelper.GetDevicesById(this.MetaObject.ProjectHandle, NX3810.DeviceIdentificationId).ToList();
            VerifyMaxSafetyCpus(verifier, safetyCpus.Count);
        }

        /// <summary>
        /// The check runs only when all three diagnostic parameters exist; any value that fails to
        /// parse counts as 0. The extra size is added to the base size, and the range is built as
        /// an output byte range from the address. Its end address must be below the target's output
        /// size, so an end equal to OutputSize is already an error.
        /// </summary>
        private void VerifyDiagnosticsAddressSize(IVerifier verifier)
        {
            IConnector cpuConnector = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);

            IParameter8 diagAddressParameter = ParameterHelper.GetConnectorParameter(2147483729, cpuConnector);
            IParameter8 diagSizeParameter = ParameterHelper.GetConnectorParameter(2147483730, cpuConnector);
            IParameter8 diagExtraSizeParameter = ParameterHelper.GetConnectorParameter(2147483733, cpuConnector);

            if (diagAddressParameter != null && diagSizeParameter != null && diagExtraSizeParameter != null)
            {
                int.TryParse(diagAddressParameter.Value, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int diagAddress);
                int.TryParse(diagSizeParameter.Value, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int diagSize);
                int.TryParse(diagExtraSizeParameter.Value, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int diagExtraSize);

                diagSize += diagExtraSize;

                int devEnd = new IecVariableRange(string.Format(System.Globalization.CultureInfo.InvariantCulture, "%QB{0}", diagAddress.ToString(System.Globalization.CultureInfo.InvariantCulture)), diagSize).End.Address;
                if (devEnd >= Configuration.Target.OutputSize)
                {
                    var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_DiagMemSizeExceeded, Configuration.Target.OutputSize);
                    verifier.NotifyError(this.UniqueId, errorMessage);
                }
            }
        }

        /// <summary>
        /// The SOE area is taken to start at address 0 and to run for Q_RETAIN_SIZE bytes. With an
        /// output size of 1000, a size of 1000 ends at 999 and passes, while 1001 ends at 1000 and
        /// is reported. A size that does not parse is reported too.
        /// </summary>
        private void VerifySoeMemoryRange(IVerifier verifier)
        {
            var soeParameter = ParameterHelper.GetParameter(2147484930, this.DeviceObject, this.CPUConnectorModuleType);

            if (soeParameter != null)
            {
                var qRetainSizeParameter = soeParameter.SubElements["Q_RETAIN_SIZE"];
                int soeStartAddress = 0; // hardcoded

                bool checkEndAddress = int.TryParse(
                    qRetainSizeParameter.Value,
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture,
                    out int soeEndAddress);

                if (!checkEndAddress || soeStartAddress + soeEndAddress - 1 >= Configuration.Target.OutputSize)
                {
                    string errorMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_SoeStartAddressOutsideMemory,
                        Configuration.Target.OutputSize);

                    verifier.NotifyError(this.UniqueId, errorMessage);
                }
            }
        }

        /// <summary>
        /// The range is checked only when the boolean on the tool-specific connector is true;
        /// bool.Parse throws if that value is not "True" or "False". The upper-limit parameter is
        /// used as the length of the output byte range that starts at the retain start. Values that
        /// fail to parse become 0, and an end at or past OutputSize is reported.
        /// </summary>
        private void VerifyRetainMemoryRange(IVerifier verifier)
        {
            IConnector cpuConnector = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);
            bool masterToolEnabled = bool.Parse(ParameterHelper.GetConnectorParameter(
                2231369736,
                ParameterHelper.GetMasterToolConnector(this.DeviceObject)).Value);

            if (masterToolEnabled)
            {
                IParameter8 retainableMemoryStart = ParameterHelper.GetConnectorParameter(2147483776, cpuConnector);
                IParameter8 retainableMemoryUpperMemoryLimit = ParameterHelper.GetConnectorParameter(2147483777, cpuConnector);

                if (retainableMemoryStart != null && retainableMemoryUpperMemoryLimit != null)
                {
                    int.TryParse(retainableMemoryStart.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainStart);
                    int.TryParse(retainableMemoryUpperMemoryLimit.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainSize);

                    string errorMessage = null;

                    int devEnd = new IecVariableRange(string.Format(System.Globalization.CultureInfo.InvariantCulture, "%QB{0}", retainStart.ToString(System.Globalization.CultureInfo.InvariantCulture)), retainSize).End.Address;
                    if (devEnd >= Configuration.Target.OutputSize)
                    {
                        errorMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.CpuDataBase_RetainOutsideMemory,
                            Configuration.Target.OutputSize);

                        verifier.NotifyError(this.UniqueId, errorMessage);
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        private void VerifyIsSupportedRack(IVerifier verifier)
        {
            // The first connector that holds the hot-swap parameter decides: a value of 3 counts
            // as disabled and any other value as enabled. A device with no such connector counts
            // as disabled.
            bool IsHotSwapDisable(IDeviceObject devObj)
            {
                foreach (IConnector connector in devObj.Connectors)
                {
                    if (connector.HostParameterSet.Contains(2147483744))
                    {
                        if (int.Parse(ParameterHelper.GetConnectorParameter(
                                         2147483744,
                                         connector).Value) == 3)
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

            // Racks of type ITE9004 are exempt from both compatibility checks.
            bool IsIntraCompanyRack(RackBase rackBase)
            {
                if (rackBase is ITE9004)
                {
                    return true;
                }

                return false;
            }

            int primaryProjectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(primaryProjectHandle);

            if (cpuDevice != null)
            {
                ModuleDataBase moduleData = Configuration.FindDevice(cpuDevice.MetaObject) as ModuleDataBase;

                if (moduleData != null)
                {
                    RackDataBase rackData = moduleData.Rack;

                    // A CPU that is not placed on a rack, or whose device description cannot be
                    // found, skips the check with no error.
                    if (rackData == null)
                    {
                        return;
                    }

                    RackBase rackBase = (RackBase)DeviceBuilder.FindDevice(rackData);
                    string rackName = rackBase.Name;

                    if (IsIntraCompanyRack(rackBase))
                    {
                        return;
                    }

                    IDeviceObject8 plc = CoDeSysDeviceHelper.GetNextoPlcDevice(primaryProjectHandle, false) as IDeviceObject8;

                    IDeviceDescription idmDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(0x9C81, cpuDevice.DeviceIdentification.Id);

                    if (idmDescription == null)
                    {
                        return;
                    }

                    // The supported rack names are the custom item names of one parameter on the
                    // description's child connector. They are compared with the rack's Name by
                    // exact string match through Contains.
                    string[] rackSupportedInsideCpu = ConnectorCollectionExtensions
                        .GetConnector(idmDescription.Connectors, 0x9C81, ConnectorRole.Child)
                        .HostParameterSet.GetParameter(2231369728)
                        .CustomItems.Cast<ICustomItem>()
                        .Select(customItem => customItem.Name)
                        .ToArray();

                    var linkingCpuFunction = TargetDevice.GetTargetSetting(plc.DeviceIdentificationNoSimulation, "mastertool_configuration", "supports_racks_without_hotswap");
                    // When the target has no "supports_racks_without_hotswap" setting, false is
                    // used, so a rack with bus connectors then needs its own hot-swap support.
                    var hasLinkFunction = linkingCpuFunction != null ? (bool)linkingCpuFunction : false;
                    var isNoBusRackAllowed = NoBusRackBase.AllowedTargets.Contains(plc.DeviceIdentificationNoSimulation.Id);

                    if (!((rackSupportedInsideCpu.Contains(rackName) && rackData.HasBusConnectors)
                        ? (rackData.HasHotSwapSupport || hasLinkFunction)
                        : isNoBusRackAllowed))
                    {
                        verifier.NotifyError(this.MetaObject.ObjectGuid, string.Format(
                          CultureInfo.InvariantCulture,
                          Strings.CpuDataBase_RackNotCompatible,
                          rackName));
                    }

                    if (!rackData.HasHotSwapSupport && !IsHotSwapDisable(cpuDevice))
                    {
                        verifier.NotifyError(this.MetaObject.ObjectGuid, string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.CpuDataBase_HotswapShouldBeDisabled,
                            rackData.Number));
                    }
                }
            }
        }

        /// <summary>
        /// Same procedure as VerifyRetainMemoryRange, but it uses the persistent start and limit
        /// parameters and the persistent error message. The local names reused from the retain
        /// check still hold the persistent values.
        /// </summary>
        private void VerifyPersistentMemoryRange(IVerifier verifier)
        {
            IConnector cpuConnector = ParameterHelper.GetConnector(this.DeviceObject, this.CPUConnectorModuleType);
            bool masterToolEnabled = bool.Parse(ParameterHelper.GetConnectorParameter(
                2231369736,
                ParameterHelper.GetMasterToolConnector(this.DeviceObject)).Value);

            if (masterToolEnabled)
            {
                var persistentableMemoryStart = ParameterHelper.GetConnectorParameter(2147483778, cpuConnector);
                var persistentableMemoryUpperMemoryLimit = ParameterHelper.GetConnectorParameter(2147483779, cpuConnector);

                if (persistentableMemoryStart != null && persistentableMemoryUpperMemoryLimit != null)
                {
                    int.TryParse(persistentableMemoryStart.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainStart);
                    int.TryParse(persistentableMemoryUpperMemoryLimit.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retainSize);

                    string errorMessage = null;

                    int devEnd = new IecVariableRange(string.Format(System.Globalization.CultureInfo.InvariantCulture, "%QB{0}", retainStart.ToString(System.Globalization.CultureInfo.InvariantCulture)), retainSize).End.Address;

                    if (devEnd >= Configuration.Target.OutputSize)
                    {
                        errorMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.CpuDataBase_PersistentOutsideMemory,
                            Configuration.Target.OutputSize);

                        verifier.NotifyError(this.UniqueId, errorMessage);
                    }
                }
            }
        }
    }
}
