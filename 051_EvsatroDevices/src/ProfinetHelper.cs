namespace Evsatro.Devices
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.TaskConfig;
    using CodeBase;
    using CodeObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.Products;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Racks;
    using Evsatro.Resources;

    #endregion

    using Rack = Evsatro.Devices.Products.Rack;
    using Strings = Evsatro.Resources.Strings;

    /// <summary>
    ///     The PROFINET helper class
    /// </summary>
    public static class ProfinetHelper
    {
        #region Constants

        public const string ProfinetProtocolName = "Profinet";

        public const int Slots = 514;

        public const int SlaveParameter = 512;

        public const int ModuleParameter = 513;

        public const string SubSlotNumberName = "SlotNumber";

        public const string NativeDeviceDescriptionKeyName = "NativeDeviceDescription";

        public const string MaxNumberOfSubModulesAttribute = "NumberOfSubmodules";

        public const string NumberOfSubModulesSubElementName = "NumberOfSubModules";

        public const string SendClockSubElementName = "SendClock";

        public const string ReductionRatioSubElementName = "ReductionRatio";

        public const string MrpDataParameterName = "MRP_Data";

        public const double ProfinetCycleTimeInMicroseconds = 31.25;

        /// <summary>
        /// This must stay equal to ProfinetCycleTimeInMicroseconds / 1000, since 31.25 µs = 0.03125
        /// ms.
        /// </summary>
        public const double ProfinetCycleTimeInMilliseconds = 0.03125;

        public const int MaxWatchdogIntervalInMilliseconds = 1920;

        public const int MinWatchdogIntervalFactor = 3;

        public const string InterfaceDeviceId = "160E E002";

        public const string ConnectorInterface = "Nexto.PN_INTERFACE";

        public const int ProfinetInterfaceIPAddressParameterId = 0;

        public const int ProfinetInterfaceSubnetMaskParameterId = 1;

        public const int ProfinetInterfaceGatewayParameterId = 2;

        public const int ProfinetInterfaceBusSpeedParameterId = 103;

        public const string ControllerDeviceId = "0000 0002";

        public const string ProfinetIoTaskName = "Profinet_IOTask";

        public const int ProfinetControllerDeviceType = 80;

        public const int PnControllerModuleType = 85;

        public const int ProfinetInterfaceIPConfigModeParameterId = 104;

        public const int ProfinetInterfaceDeviceNameParameterId = 105;

        public const int ProfinetInterfaceStateWebServerParameterId = 106;

        public const int ProfinetInterfaceNetworkStatusParameterId = 107;

        public const int ProfinetInterfaceModuleStatusParameterId = 108;

        public const int ProfinetInterfaceMACAddressParameterId = 109;

        public const int ProfinetInterfaceNameParameterId = 10;

        public const int ProfinetInterfaceWNameParameterId = 12;

        public const string NextoProfinetHeadDeviceId = "0x0215_0x5104_IDD_1";

        public const string NX5104DeviceIdFieldName = "NX5104DeviceId";

        public const string UnsedSlotProfinetSlaveModuleId = "IDM_UNUSED_SLOT";

        public const string NX1001ProfinetSlaveModuleId = "IDM_NX1001";

        public const long NX1001ProfinetSlaveFirstMappingId = 77824L;

        public const long NX1001ProfinetSlaveMappingSearchRange = 1L;

        /// <summary>
        /// The high-speed-counter module id literals are repeated as keys in HighSpeedCounterIds,
        /// so a changed id must be changed in both places.
        /// </summary>
        public const string NX1001HscProfinetSlaveModuleId = "IDM_NX1001_HSC";

        public const long NX1001HscProfinetSlaveFirstMappingId = 77824L;

        public const long NX1001HscProfinetSlaveMappingSearchRange = 81920L;

        public const string NX1005ProfinetSlaveModuleId = "IDM_NX1005";

        public const long NX1005ProfinetSlaveFirstMappingId = 77824L;

        public const long NX1005ProfinetSlaveMappingSearchRange = 819201L;

        public const string NX1005HscProfinetSlaveModuleId = "IDM_NX1005_HSC";

        public const long NX1005HscProfinetSlaveFirstMappingId = 77824L;

        public const long NX1005HscProfinetSlaveMappingSearchRange = 81920L;

        public const string NX2001ProfinetSlaveModuleId = "IDM_NX2001";

        public const long NX2001ProfinetSlaveFirstMappingId = 81920L;

        public const long NX2001ProfinetSlaveMappingSearchRange = 1L;

        public const string NX2020ProfinetSlaveModuleId = "IDM_NX2020";

        public const long NX2020ProfinetSlaveFirstMappingId = 1L;

        public const long NX2020ProfinetSlaveMappingSearchRange = 81920L;

        public const string NX6000ProfinetSlaveModuleId = "IDM_NX6000";

        public const long NX6000ProfinetSlaveFirstMappingId = 77824L;

        public const long NX6000ProfinetSlaveMappingSearchRange = 1L;

        public const string NX6010ProfinetSlaveModuleId = "IDM_NX6010";

        public const long NX6010ProfinetSlaveFirstMappingId = 77824L;

        public const long NX6010ProfinetSlaveMappingSearchRange = 1L;

        public const string NX6014ProfinetSlaveModuleId = "IDM_NX6014";

        public const long NX6014ProfinetSlaveFirstMappingId = 77824L;

        public const long NX6014ProfinetSlaveMappingSearchRange = 1L;

        public const string NX6020ProfinetSlaveModuleId = "IDM_NX6020";

        public const long NX6020ProfinetSlaveFirstMappingId = 77824L;

        public const long NX6020ProfinetSlaveMappingSearchRange = 1L;

        public const string NX6100ProfinetSlaveModuleId = "IDM_NX6100";

        public const long NX6100ProfinetSlaveFirstMappingId = 1L;

        public const long NX6100ProfinetSlaveMappingSearchRange = 81920L;

        public const string NX5104NJDeviceIdFieldName = "NX5104NJDeviceId";

        public const string NJ1001ProfinetSlaveModuleId = "IDM_NJ1001";

        public const long NJ1001ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ1001ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ1005ProfinetSlaveModuleId = "IDM_NJ1005";

        public const long NJ1005ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ1005ProfinetSlaveMappingSearchRange = 81920L;

        public const string NJ1005HscProfinetSlaveModuleId = "IDM_NJ1005_HSC";

        public const long NJ1005HscProfinetSlaveFirstMappingId = 77824L;

        public const long NJ1005HscProfinetSlaveMappingSearchRange = 81920L;

        public const string NJ2001ProfinetSlaveModuleId = "IDM_NJ2001";

        public const long NJ2001ProfinetSlaveFirstMappingId = 1L;

        public const long NJ2001ProfinetSlaveMappingSearchRange = 81920L;

        public const string NJ6000ProfinetSlaveModuleId = "IDM_NJ6000";

        public const long NJ6000ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ6000ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ6001ProfinetSlaveModuleId = "IDM_NJ6001";

        public const long NJ6001ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ6001ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ6005ProfinetSlaveModuleId = "IDM_NJ6005";

        public const long NJ6005ProfinetSlaveFirstMappingId = 1L;

        public const long NJ6005ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ6010ProfinetSlaveModuleId = "IDM_NJ6010";

        public const long NJ6010ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ6010ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ6011ProfinetSlaveModuleId = "IDM_NJ6011";

        public const long NJ6011ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ6011ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ6020ProfinetSlaveModuleId = "IDM_NJ6020";

        public const long NJ6020ProfinetSlaveFirstMappingId = 77824L;

        public const long NJ6020ProfinetSlaveMappingSearchRange = 1L;

        public const string NJ6100ProfinetSlaveModuleId = "IDM_NJ6100";

        public const long NJ6100ProfinetSlaveFirstMappingId = 1L;

        public const long NJ6100ProfinetSlaveMappingSearchRange = 81920L;

        public const string NJ6101ProfinetSlaveModuleId = "IDM_NJ6101";

        public const long NJ6101ProfinetSlaveFirstMappingId = 1L;

        public const long NJ6101ProfinetSlaveMappingSearchRange = 81920L;

        private const string IndexSubElementName = "Index";

        private const string RecordDataSubElementName = "RecordData";

        private const string GeneralParametersStructIndexValue = "1";

        private const string ConstantsStructIndexValue = "100";

        private const string NextoRegexPattern = "NX\\d{4}";

        private const string NextoJetRegexPattern = "NJ\\d{4}";

        #endregion

        #region Static Fields

        /// <summary>
        /// The x5104 device id.
        /// </summary>
        public static readonly string NX5104DeviceId = "0x0215 5104";

        /// <summary>
        /// The x5104 NJ device id.
        /// </summary>
        public static readonly string NX5104NJDeviceId = "0x0215 5104NJ";

        /// <summary>
        ///     The rack selection per rack number.
        /// </summary>
        private static readonly Lazy<Dictionary<int, RackBase>> RackSelection = new Lazy<Dictionary<int, RackBase>>(
            () => new Dictionary<int, RackBase>
                      {
                          { 0, new NX9000() },
                          { 1, new NX9001() },
                          { 2, new NX9002() },
                          { 3, new NX9003() },
                          { 4, new NX9010() }
                      });

        /// <summary>
        ///     The rack data selection per rack number.
        /// </summary>
        private static readonly Lazy<Dictionary<int, RackDataBase>> RackDataSelection = new Lazy<Dictionary<int, RackDataBase>>(
            () => new Dictionary<int, RackDataBase>
                      {
                          { 0, new NX9000Data(Guid.Empty, null) },
                          { 1, new NX9001Data(Guid.Empty, null) },
                          { 2, new NX9002Data(Guid.Empty, null) },
                          { 3, new NX9003Data(Guid.Empty, null) },
                          { 4, new NX9010Data(Guid.Empty, null) }
                      });

        /// <summary>
        ///     The original module id per high speed counter module id.
        /// </summary>
        private static readonly Dictionary<string, string> HighSpeedCounterIds = new Dictionary<string, string>
                    {
                        { "IDM_NX1001_HSC", "IDM_NX1001" },
                        { "IDM_NX1005_HSC", "IDM_NX1005" },
                        { "IDM_NJ1005_HSC", "IDM_NJ1005" }
                    };

        /// <summary>
        /// The is bill of materials process
        /// </summary>
        private static bool isBillofMaterialsProcess = false;

        /// <summary>
        /// Both process flags are static and shared by the whole process. GetRack reads them only
        /// to choose which error message to report.
        /// </summary>
        private static bool isConfigAndConsumptionProcess = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// Is Bill of Materials process.
        /// </summary>
        public static bool IsBillofMaterialsProcess
        {
            get
            {
                return isBillofMaterialsProcess;
            }

            set
            {
                isBillofMaterialsProcess = value;
            }
        }

        /// <summary>
        /// Is Config and Consumption process.
        /// </summary>
        public static bool IsConfigAndConsumptionProcess
        {
            get
            {
                return isConfigAndConsumptionProcess;
            }

            set
            {
                isConfigAndConsumptionProcess = value;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Determines whether a given device is a Profinet device.
        /// </summary>
        /// <param name="device">
        /// The device instance
        /// </param>
        /// <returns>
        /// Whether is a PROFINET device or not
        /// </returns>
        public static bool IsProfinet(this IDeviceObject device)
        {
            // The null-conditional passes a null device on as a null identification, which returns
            // false.
            return IsProfinet(device?.DeviceIdentification);
        }

        /// <summary>
        /// Determines whether the meta object represents a Profinet device.
        /// </summary>
        /// <param name="stub">
        /// The IMetaObjectStub instance
        /// </param>
        /// <returns>
        /// Whether is a PROFINET device or not
        /// </returns>
        public static bool IsProfinet(IMetaObjectStub stub)
        {
            var deviceIdentification = stub.GetDeviceIdentification();
            return IsProfinet(deviceIdentification);
        }

        /// <summary>
        /// Determines whether the specified type represents a Profinet interface.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// Whether is a PROFINET device or not
        /// </returns>
        public static bool IsProfinetInterface(int type)
        {
            return type == (int)ModuleType.TypeProfinetInterface;
        }

        /// <summary>
        /// Determines whether the specified device identification is a Profinet device.
        /// </summary>
        /// <param name="deviceIdetification">
        /// The device idetification.
        /// </param>
        /// <returns>
        /// Whether is a PROFINET device or not
        /// </returns>
        public static bool IsProfinet(this IDeviceIdentification deviceIdetification)
        {
            if (deviceIdetification == null)
            {
                return false;
            }

            switch (deviceIdetification.Type)
            {
                case ProfinetControllerDeviceType:
                case (int)DeviceType.TypeProfinetDevice:
                case (int)ModuleType.TypeProfinetDevice:
                case 83:
                case 84:
                case PnControllerModuleType:
                case 87:
                case (int)ModuleType.TypeProfinetInterface:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether a given array of categories represents a slave device
        /// </summary>
        /// <param name="categories">
        /// A collection of categories per device type
        /// </param>
        /// <returns>
        /// Whether is a slave device or not
        /// </returns>
        public static bool IsProfinetSlave(int[] categories)
        {
            // Array.IndexOf throws ArgumentNullException for a null array, so callers must pass at
            // least an empty one.
            return Array.IndexOf(categories, (int)DeviceType.TypeProfinetDevice) != -1;
        }

        /// <summary>
        /// Determines whether a given array of categories represents a master device
        /// </summary>
        /// <param name="categories">
        /// A collection of categories per device type
        /// </param>
        /// <returns>
        /// Whether is a Master device or not
        /// </returns>
        public static bool IsProfinetMaster(this int[] categories)
        {
            return Array.IndexOf(categories, ProfinetControllerDeviceType) != -1;
        }

        /// <summary>
        /// Determines whether a given task object is a Profinet Io task.
        /// (That means that it starts the IO transmission via Profinet and controls the execution of the Profinet Controller driver.)
        /// </summary>
        /// <param name="taskObject">
        /// The task object.
        /// </param>
        /// <returns>
        /// Whether is the PROFINET IO task or not
        /// </returns>
        public static bool IsProfinetIoTask(ITaskObject taskObject)
        {
            if (taskObject == null)
            {
                return false;
            }

            // The compare is ordinal and ignores case, so "PROFINET_IOTASK" also matches.
            return taskObject.Name.Equals(ProfinetIoTaskName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines if the Profinet head contains modules from Nexto and NextoJet families, what is not allowed.
        /// </summary>
        /// <param name="profinetHead">
        /// The Profinet device.
        /// </param>
        /// <returns>
        /// Whether is a mixed PROFINET machine built with Nexto modules from NXxxxx and NJxxxx families or not
        /// </returns>
        public static bool HasMixedModules(IDeviceObject profinetHead)
        {
            // childNames is deferred, so each Any call walks the modules again and stops at its
            // first match.
            var childNames = from module in GetModules(profinetHead) select module.DeviceInfo.Name;
            // The patterns are unanchored and ignore case, so a name containing "nx1234" anywhere
            // counts. A name matching both families counts for both.
            var hasNextoChildren = childNames.Any(childName => Regex.IsMatch(childName, NextoRegexPattern, RegexOptions.IgnoreCase));
            var hasNextojetChildren = childNames.Any(childName => Regex.IsMatch(childName, NextoJetRegexPattern, RegexOptions.IgnoreCase));
            return hasNextoChildren && hasNextojetChildren;
        }

        /// <summary>
        /// Gets all Nexto related devices and connector covers assigned to the given device structure.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <param name="isIncludeConnectorCover">
        /// If true, the connector covers CAN be also included in the returning List.
        /// </param>
        /// <returns>
        /// An <see cref="IEnumerable{Product}"/> instance.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// If the Nexto Head device is invalid.
        /// </exception>
        public static IEnumerable<Product> GetProducts(int projectHandle, bool isIncludeConnectorCover)
        {
            // This is an iterator, so nothing runs until enumeration. An ArgumentException from
            // GetRack surfaces while the caller is iterating, after earlier heads' products have
            // already been yielded.
            var devices = GetNextoHeads(projectHandle);
            foreach (var device in devices)
            {
                var rack = GetRack(device);
                if (rack != null)
                {
                    for (var i = 0; i < rack.Modules.Count; i++)
                    {
                        yield return rack.Modules[i];
                    }

                    // Connector covers follow each rack's modules, so the sequence stays grouped
                    // per head.
                    if (isIncludeConnectorCover)
                    {
                        foreach (var coverConnector in ProductHelper.GetRequiredConnectorsCover(rack))
                        {
                            yield return coverConnector;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Util method to get all Nexto heads in the project.
        /// </summary>
        /// <param name="projectHandle">
        /// The project handle.
        /// </param>
        /// <returns>
        /// A list of all Nexto head ({@link 0x0215_0x5104_IDD_1}) in the project.
        /// </returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<IDeviceObject> GetNextoHeads(this int projectHandle)
        {
            var nextoHeadsIds = new[] { NextoProfinetHeadDeviceId };
            return CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, (int)DeviceType.TypeProfinetDevice)
                .Where(
                    device =>
                        nextoHeadsIds.Any(
                            deviceId => device.DeviceIdentification.IsMatch(deviceId, string.Empty)));
        }

        /// <summary>
        /// This is a util method to build up the entire Rack by passing a Nexto head.
        /// The equivalent Rack object will be defined based on the rackParameterValue
        /// in the Rack Connector and all modules will be added and organized on the Rack
        /// as they are in the CoDeSys project. In the end, the total consumption and number
        /// of slots will be calculated.
        /// </summary>
        /// <param name="profinetHead">
        /// The sphinx head instance
        /// </param>
        /// <returns>
        /// The equivalent <see cref="Rack"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        public static Products.Rack GetRack(this IDeviceObject profinetHead)
        {
            // We do not want abstract devices to be transformed into component products.
            if (!Devicer.IsDevice(profinetHead.DeviceIdentification, (int)DeviceType.TypeProfinetDevice, ProfinetHelper.NextoProfinetHeadDeviceId))
            {
                // Only the Nexto PROFINET head is expanded. Any other device yields null, which
                // GetProducts skips.
                return null;
            }

            var rackParameterValue = GetRackParameterValue(profinetHead);
            // Both lookups are keyed 0 to 4 and must keep the same key set; a key present in only
            // one of them is reported here as an invalid head. Each dictionary is built once, and
            // its rack objects are shared by every call.
            if (!RackSelection.Value.ContainsKey(rackParameterValue) || !RackDataSelection.Value.ContainsKey(rackParameterValue))
            {
                throw new ArgumentException("Invalid PROFINET Head device! This device does not have a valid rack configuration!");
            }

            // There is a devicedata class (data) and a shapecontroller open class (meta data), we use one reference for each one
            var rackData = RackDataSelection.Value[rackParameterValue];
            var rack = RackSelection.Value[rackParameterValue];

            var profinetRack = CreateRack();
            Products.Rack CreateRack() => new Products.Rack(
                0,
                rack.Name,
                rack.Description,
                rackData.CurrentConsumption,
                rackData.TotalSlots,
                rackData.ConnectorCoverName,
                rackData.ConnectorCoverDescription,
                rackData.LeftRightSideRackEndsName,
                rackData.LeftRightSideRackEndsDescription);

            // Every module gets the rack number given to CreateRack, which is 0, and its slot as
            // invariant-culture text.
            Products.Module CreateModule(string name, string description, int slot, int slotSize, int current, Guid objectId, int projectHandle2) => new Products.Module(
                name,
                description,
                profinetRack.RackNumber,
                slot.ToString(CultureInfo.InvariantCulture),
                slotSize,
                current,
                objectId,
                projectHandle2);

            // Add the Nexto Rack itself as a product too, at slot index 0.
            var slot = 0;
            // The head is sized from its left rack connector, while each module below it is sized
            // from its right rack connector.
            var (slotSize, slotCurrent) = GetSlotsAndConsumptionValues(profinetHead, (int)ConnectorType.TypeNexto_RackPnConnectorLeft);
            var deviceInfo = profinetHead.DeviceInfo;

            var deviceObject = ((IObject)profinetHead).MetaObject;
            var nextoHead = CreateModule(deviceInfo.OrderNumber, deviceInfo.Description, slot, slotSize, slotCurrent, deviceObject.ObjectGuid, deviceObject.ProjectHandle);
            profinetRack.Add(nextoHead);
            // Slots are cumulative. A head of size 2 puts the first module at slot 2, and if that
            // module takes 1 slot the next one starts at slot 3.
            slot += slotSize;
            var couldNotCreateModule = false;
            // Modules are placed in the order GetModules yields them, so that order decides each
            // module's slot number.
            var modules = GetModules(profinetHead);
            foreach (var device in modules)
            {
                var moduleIdentification = device.DeviceIdentification as IModuleIdentification;
                // Unused-slot placeholders and empty slots are skipped without advancing the slot
                // counter.
                if (moduleIdentification != null && moduleIdentification.ModuleId.Equals(UnsedSlotProfinetSlaveModuleId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                else if (device is ISlotDeviceObject && !(device as ISlotDeviceObject2).HasDevice)
                {
                    continue;
                }

                // A failure while reading a module drops only that module. The slot counter is not
                // advanced for it, and the rack is still returned.
                try
                {
                    var orderNumber = device.DeviceInfo.OrderNumber;
                    var description = GetDescription(device.DeviceInfo.Description, moduleIdentification);
                    (slotSize, slotCurrent) = GetSlotsAndConsumptionValues(device, (int)ConnectorType.TypeNexto_RackPnConnectorRight);

                    deviceObject = ((IObject)device).MetaObject;
                    // Module current is stored negated while the head's is stored as read, so the
                    // head and its modules carry opposite signs.
                    var module = CreateModule(orderNumber, description, slot, slotSize, -slotCurrent, deviceObject.ObjectGuid, deviceObject.ProjectHandle);

                    profinetRack.Add(module);
                    slot += slotSize;
                }
                catch
                {
                    // Only a flag is kept, so at most one message is reported per rack however
                    // many modules fail.
                    couldNotCreateModule = true;
                }
            }

            if (couldNotCreateModule)
            {
                // The message depends on the static process flags. With neither flag set a failure
                // is silent; with both set the bill-of-materials message wins.
                if (IsBillofMaterialsProcess)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.BillMaterials_CouldNotAddDevice);
                }
                else if (IsConfigAndConsumptionProcess)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.ConfigAndConsumption_CouldNotAddDevice);
                }
            }

            return profinetRack;

            string GetDescription(string defaultDescription, IModuleIdentification moduleIdentification)
            {
                // High-speed-counter variants take the description of their base module, looked up
                // through HighSpeedCounterIds. If no description is found, the device's own is
                // kept.
                if (moduleIdentification == null || !HighSpeedCounterIds.ContainsKey(moduleIdentification.ModuleId))
                {
                    return defaultDescription;
                }

                var hscDescriptions = moduleIdentification.GetDeviceDescriptions(HighSpeedCounterIds[moduleIdentification.ModuleId]);
                var originalDescription = hscDescriptions.FirstOrDefault();
                return originalDescription == null ? defaultDescription : originalDescription.DeviceInfo.Description;
            }
        }

        /// <summary>
        /// Util method to retrieve the Total Slots of a given Profinet Head.
        /// </summary>
        /// <param name="profinetHead">
        /// The profinet head.
        /// </param>
        /// <returns>
        /// The total slots of the machine, based on the rack parameter.
        /// </returns>
        public static int GetRackTotalSlots(this IDeviceObject profinetHead)
        {
            // There is no key check here, so a rack value outside 0..4 throws KeyNotFoundException
            // instead of the ArgumentException raised by GetRack.
            var rackParameterValue = GetRackParameterValue(profinetHead);
            return RackDataSelection.Value[rackParameterValue].TotalSlots;
        }

        /// <summary>
        /// Util method to retrieve all directly children of a given PN Master
        /// </summary>
        /// <param name="profinetHead">
        /// The profinet head.
        /// </param>
        /// <returns>
        /// An <see cref="IEnumerable{T}"/> instance.
        /// </returns>
        public static IEnumerable<IDeviceObject> GetModules(IDeviceObject profinetHead)
        {
            // Only parent-role connectors of the PROFINET device module type are walked. Module
            // ids that do not resolve to an IDeviceObject in the head's project are dropped. The
            // query is deferred and runs again on every enumeration.
            return from connector in profinetHead.Connectors.Cast<IConnector>().Where(c => c.ModuleType == (int)ModuleType.TypeProfinetDevice && c.ConnectorRole == ConnectorRole.Parent)
                   from adapter in connector.Adapters.Cast<IAdapter>()
                   from deviceId in adapter.Modules
                   let device = Stubber.ToStub(((IObject)profinetHead).MetaObject.ProjectHandle, deviceId).To<IDeviceObject>(false)
                   where device != null
                   select device;
        }

        /// <summary>
        /// For a given Nexto head device, it retrieves the corresponding rack configuration parameter value.
        /// </summary>
        /// <param name="profinetHead">
        /// The profinet head.
        /// </param>
        /// <returns>
        /// The rack parameter value.
        /// </returns>
        private static int GetRackParameterValue(IDeviceObject profinetHead)
        {
            var connector = profinetHead.GetConnector((int)ConnectorType.TypeNexto_RackPnConnectorLeft);

            const int RackTypeMask = 0x0007;
            // The host parameter with Index "1" holds the rack setting, and its RecordData is a
            // single based value such as "16#0C". A malformed value throws from SplitValueBase.
            var rackParameter = ((IDataElement)GetConnectorParameter("1", connector)).SubElements[RecordDataSubElementName].Value; // Parameter unique id
            var (baseKind, valueText) = Decoder.SplitValueBase(rackParameter);
            var value = Decoder.ConvertToInt(valueText, baseKind);

            // A negative result, including the -1 that ConvertToInt returns for a non-numeric
            // base, is passed on as -1. That matches no rack key, so GetRack rejects it.
            if (value < 0)
            {
                return -1;
            }

            // Only bits 0 to 2 are kept, so the result is 0..7. For example, 0x0C (12) & 7 = 4
            // selects NX9010. Values 5 to 7 have no rack entry.
            return value & RackTypeMask; // Apply the nextoRackTypeMask to work on the bits 0...2
        }

        /// <summary>
        /// Get the Current and Slots for the device connector.
        /// </summary>
        /// <param name="profinetDevice">
        /// The Profinet device or Nexto head instance.
        /// </param>
        /// <param name="moduleType">
        /// Profinet Interface or Nexto Rack left or Nexto Rack right.
        /// </param>
        /// <returns>
        /// The slots and current values.
        /// </returns>
        private static (int slotsValue, int currentValue) GetSlotsAndConsumptionValues(IDeviceObject profinetDevice, int moduleType)
        {
            // The constants record is expected to read like "[16#01,16#01,16#2C]". Brackets are
            // stripped and the text is split on commas. Any count other than three bytes gives (0,
            // 0) rather than an error.
            var connector = profinetDevice.GetConnector(moduleType);
            var elementValue = ((IDataElement)GetConnectorParameter(ConstantsStructIndexValue, connector)).SubElements[RecordDataSubElementName].Value; // Parameter unique id
            var bytes = Decoder.SplitBytes(elementValue);
            if (bytes.Length != 3)
            {
                return (0, 0);
            }

            // The slot byte carries its own base; in the example above it yields 1 slot.
            var slotsValue = Decoder.DecodeByte(bytes[0]);
            // Only the high byte's base is used for the current. The low byte's base prefix is
            // split off and then ignored, so both bytes must be written in the same base.
            var (baseKind, mostSignificantByteText) = Decoder.SplitValueBase(bytes[1]);
            var (_, lessSignificantByteText) = Decoder.SplitValueBase(bytes[2]);

            // The current is built by joining the two digit texts and parsing them once, so "01"
            // and "2C" become "012C" = 300. The low byte text must therefore keep its full width,
            // for example "05" rather than "5".
            var currentValue = Decoder.ConvertToInt(mostSignificantByteText + lessSignificantByteText, baseKind);
            return (slotsValue, currentValue);
        }

        /// <summary>
        /// Retrieves the specific PROFINET connector parameter for determining the Rack type and also how many current and slots the Nexto Head is consuming.
        /// </summary>
        /// <param name="indexSubElementValue">
        /// The indexSubElementValue.
        /// </param>
        /// <param name="connector">
        /// The IConnector instance, first parameter in the 'in' direction of the Nexto Head.
        /// The structure containing all parameters/subelements is built-in.
        /// Therefore, maximum performance can be achieved.
        /// </param>
        /// <returns>
        /// The <see cref="IParameter8"/> instance.
        /// </returns>
        private static IParameter8 GetConnectorParameter(string indexSubElementValue, IConnector connector)
        {
            // Exactly one host parameter must carry both Index and RecordData sub-elements with
            // the requested index, compared ignoring case. None or several make Single throw
            // InvalidOperationException.
            return connector.HostParameterSet.Cast<IParameter8>().Where(
                parameter =>
                    parameter.HasSubElements && parameter.SubElements.Contains(IndexSubElementName)
                                             && parameter.SubElements.Contains(RecordDataSubElementName)
                                             && parameter.SubElements[IndexSubElementName].Value.Equals(indexSubElementValue, StringComparison.InvariantCultureIgnoreCase)).Single();
        }
        #endregion

        private static class Decoder
        {
            public static int DecodeByte(string byteText)
            {
                var (baseKind, valueText) = SplitValueBase(byteText);
                return ConvertToInt(valueText, baseKind);
            }

            public static string[] SplitBytes(string elementValue)
            {
                return FilterValue(elementValue).Split(',');
            }

            public static (string bese, string value) SplitValueBase(string byteText)
            {
                // A byte text must hold exactly one '#', so "16#2C" gives ("16", "2C") and
                // anything else throws ArgumentException. Brackets anywhere in the text are
                // removed first.
                var split = FilterValue(byteText).Split('#');
                if (split.Length != 2)
                {
                    throw new ArgumentException("Invalid element value!");
                }

                return (split[0], split[1]);
            }

            /// <summary>
            /// Convert.ToInt32 accepts only bases 2, 8, 10 and 16 and throws for others, while a
            /// non-numeric base returns -1 instead. In base 16, eight-digit values with the top bit
            /// set come back negative.
            /// </summary>
            public static int ConvertToInt(string valueText, string baseText)
            {
                if (int.TryParse(baseText, out var numBase))
                {
                    return Convert.ToInt32(valueText, numBase);
                }

                return -1;
            }

            private static string FilterValue(string elementValue)
            {
                return elementValue.Replace("[", string.Empty).Replace("]", string.Empty);
            }
        }

        /// <summary>
        /// The Profinet device type of a head: the number DeviceCategories gives a Profinet slave.
        /// </summary>
        private enum DeviceType
        {
            TypeProfinetDevice = DeviceCategories.ProfinetSlave,
        }

        /// <summary>
        /// The Profinet module types: the heads' module connectors (a Profinet module) and the
        /// Profinet interface (DeviceCategories' interface number, which
        /// EthernetHelper.EthernetChildrenTypesToFlat lists among the interface device types).
        /// </summary>
        private enum ModuleType
        {
            TypeProfinetDevice = DeviceCategories.ProfinetModule,
            TypeProfinetInterface = DeviceCategories.ProfinetInterfaceCategory,
        }

        /// <summary>
        /// The Nexto rack connectors of a Profinet head (left) and of its modules (right). No file
        /// gives their module types: they take numbers that clash with none of the connector
        /// module types the files name.
        /// </summary>
        private enum ConnectorType
        {
            TypeNexto_RackPnConnectorLeft = 40070,
            TypeNexto_RackPnConnectorRight = 40071,
        }

        /// <summary>
        /// Whether the identification has the device id, and the version too unless it is empty.
        /// </summary>
        private static bool IsMatch(this IDeviceIdentification identification, string deviceId, string version)
        {
            return identification.Id == deviceId && (string.IsNullOrEmpty(version) || identification.Version == version);
        }

        /// <summary>
        /// The installed descriptions of the same device whose module id is the one given.
        /// </summary>
        private static IEnumerable<IDeviceDescription> GetDeviceDescriptions(this IModuleIdentification identification, string moduleId)
        {
            return AP.Deps.DeviceRepository.GetAllDevices(identification)
                .Where(description => (description.DeviceIdentification as IModuleIdentification)?.ModuleId == moduleId);
        }
    }
}
