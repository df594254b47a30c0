/*
 * Static helpers for Modbus devices in a device tree. They map a mapping module's id to a Modbus
 * data type, and a data type plus access kind to a Modbus function with its per-request size
 * limit. They also convert IEC addresses such as %IX3.2 between text and a parameter's three
 * sub-elements. Tree walks find Modbus devices under a CPU's explicit connectors, and
 * UpdateModbusTasks uses them to reconcile the PLC's tasks whose names start with ATModbus: each
 * device's task is validated, renamed or created and then parameterized, and unclaimed ones are
 * deleted. ModuleAddressInBits decides bit versus word addressing for the IEC formatting and
 * parsing methods.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using IDeviceRepository = _3S.ElreVia.DeviceObject.IDeviceRepository;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using CodeObject;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.Modbus;
    using System.Runtime.InteropServices;
    using _3S.ElreVia.Core.Components;

    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class ModbusHelper
    {
        /// <summary>
        /// Appended to a Modbus device's name to give the POU name UpdateModbusTasks expects as its
        /// task's first POU; for a device named MB1 it is MB1_Instance.Task.
        /// </summary>
        public const string ModbusPouSuffix = "_Instance.Task";

        /// <summary>
        /// Device identification Type codes checked by IsModbus; a device of any of these four
        /// types counts as Modbus, independent of the Id-based check in ModbusDataBase.
        /// </summary>
        private const int IDTypeRTUMaster = 43122;
        private const int IDTypeRTUSlave = 43121;
        private const int IDTypeEthServer = 43111;
        private const int IDTypeEthClient = 43112;

        private static readonly Regex IecAddressRegex = new Regex(@"^%[MIQ][XBWDL]([0-9]+(\.[0-9]+)?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly ReadOnlyCollection<string> _modbusMappings = new ReadOnlyCollection<string>(new string[] { "Coil", "Holding Register", "Input Status", "Input Register" });

        private static string _modbusDevice = "MODBUS Device";

        public static string MODBUSDevice { get { return _modbusDevice; } }

        public static ReadOnlyCollection<string> ModbusMappings => _modbusMappings;

        /// <summary>
        /// The names of a CPU's serial and Ethernet connector nodes (the older copy's list), which
        /// are not deleted, cut or copied.
        /// </summary>
        public static ReadOnlyCollection<string> Connectors { get; } = new ReadOnlyCollection<string>(new[] { "COM 1", "COM 2", "NET A", "NET B", "NET 1", "NET 2", "NET 3", "NET 4", "NET 5", "NET 6" });

        /// <summary>
        /// The names of a CPU's Ethernet connector nodes (the older copy's list).
        /// </summary>
        public static ReadOnlyCollection<string> EthernetConnectors { get; } = new ReadOnlyCollection<string>(new[] { "NET A", "NET B", "NET 1", "NET 2", "NET 3", "NET 4", "NET 5", "NET 6" });

        /// <summary>
        /// Builds a module device object from one key of GetListOfPossibleMappings, passing the
        /// numeric Type as invariant text together with Id, Version and ModuleId.
        /// </summary>
        public static IDeviceObject CreateMapping(IModuleIdentification moduleIdentification)
        {
            return CoDeSysDeviceHelper.CreateModule(
              moduleIdentification.Type.ToString(CultureInfo.InvariantCulture),
              moduleIdentification.Id,
              moduleIdentification.Version,
              moduleIdentification.ModuleId);
        }

        /// <summary>
        /// Asks the device repository for every description under the device's identification and
        /// keeps only module identifications whose Id, Type and Version equal the device's.
        /// ModuleId is not compared, so each kept entry is one selectable mapping keyed by its
        /// identification, with the description name as value.
        /// </summary>
        public static Dictionary<IModuleIdentification, string> GetListOfPossibleMappings(IDeviceObject device)
        {
            Dictionary<IModuleIdentification, string> dict = new Dictionary<IModuleIdentification, string>();

            IEnumerable<IDeviceDescription> listMappings = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().GetAllDevices(device.DeviceIdentification);
            foreach (IDeviceDescription item in listMappings)
            {
                IModuleIdentification moduleId = item.DeviceIdentification as IModuleIdentification;
                if (moduleId != null && AreEqual(device.DeviceIdentification, item.DeviceIdentification))
                {
                    // Dictionary.Add throws if an equal key is already present, so the repository
                    // result must not hold the same identification twice.
                    dict.Add(moduleId, item.DeviceInfo.Name);
                }
            }

            return dict;
        }

        /// <summary>
        /// Walks exactly two levels: the CPU's direct children that are explicit connectors, then
        /// their children that are device objects. Each such device is loaded for reading and kept
        /// when ModbusDataBase recognises its Id; devices nested deeper, or attached straight to
        /// the CPU, are not returned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is needed here")]
        public static IDeviceObject[] GetCpuConnectedModbusDevices(IDeviceObject cpuDevice)
        {
            List<IDeviceObject> modbusDevices = new List<IDeviceObject>();
            IMetaObject cpuDeviceMo = cpuDevice.MetaObject;
            foreach (Guid explicitDeviceChildGuid in cpuDeviceMo.SubObjectGuids)
            {
                IMetaObjectStub explicitDeviceChildStub = AP.Deps.ObjectMgr.GetMetaObjectStub(cpuDeviceMo.ProjectHandle, explicitDeviceChildGuid);
                // Stub type checks decide from the stub alone; only device children found under a
                // connector are opened as objects.
                if (typeof(IExplicitConnector).IsAssignableFrom(explicitDeviceChildStub.ObjectType))
                {
                    foreach (Guid deviceChildGuid in explicitDeviceChildStub.SubObjectGuids)
                    {
                        IMetaObjectStub deviceChildStub = AP.Deps.ObjectMgr.GetMetaObjectStub(explicitDeviceChildStub.ProjectHandle, deviceChildGuid);
                        if (typeof(IDeviceObject).IsAssignableFrom(deviceChildStub.ObjectType))
                        {
                            IDeviceObject deviceObject = (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(deviceChildStub.ProjectHandle, deviceChildStub.ObjectGuid).Object;
                            if(ModbusDataBase.IsModbusDeviceId(deviceObject.DeviceIdentification.Id))
                                modbusDevices.Add(deviceObject);

                        }

                    }
                }
            }

            return modbusDevices.ToArray();
        }

        /// <summary>
        /// Lazy query over the explicit connector children NextoDeviceHelper returns from the
        /// reference stub. Children without a device identification are skipped, and the filter
        /// runs only when the caller enumerates.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetAllModbusNonSymbolicFrom(IMetaObjectStub referenceStub)
        {
            return NextoDeviceHelper.GetExplicitConnectorChildrenFrom(referenceStub)
                .Select(childStub => new { childStub, deviceIdent = childStub.GetDeviceIdentification() })
                .Where(c => c.deviceIdent != null && ModbusDataBase.IsModbusDeviceId(c.deviceIdent.Id))
                .Select(c => c.childStub);
        }

        /// <summary>
        /// Bit addressing applies to module ids 0 and 2, the Coil and Input Status mappings in
        /// GetDataType; a null parameter yields an empty id and therefore word addressing.
        /// </summary>
        public static bool ModuleAddressInBits(IParameter8 parameter)
        {
            string moduleId = (parameter != null) ? ((IModuleIdentification)parameter.GetAssociatedDeviceObject.DeviceIdentification).ModuleId : string.Empty;
            return moduleId == "0" || moduleId == "2";
        }

        /// <summary>
        /// Requires the parameter's associated device to carry an IModuleIdentification, since the
        /// identification is cast to it.
        /// </summary>
        public static string GetDataTypeModuleId(IParameter8 parameter)
        {
            return ((IModuleIdentification)parameter.GetAssociatedDeviceObject.DeviceIdentification).ModuleId;
        }

        /// <summary>
        /// Maps the module id of the parameter's device to its data type; any id other than 0 to 3
        /// throws InvalidOperationException with the id in the message.
        /// </summary>
        public static ModbusDataType GetDataType(IParameter8 parameter)
        {
            string moduleId = GetDataTypeModuleId(parameter);
            switch (moduleId)
            {
                case "0": return ModbusDataType.Coil;
                case "2": return ModbusDataType.InputStatus;
                case "3": return ModbusDataType.InputRegister;
                case "1": return ModbusDataType.HoldingRegister;
                default: throw new InvalidOperationException("Invalid moduleId for MODBUS: " + moduleId);
            }
        }

        /// <summary>
        /// Gives the IEC size letter: X for the single-bit types and W for the register types. None
        /// and any other value fall out of the switch and throw.
        /// </summary>
        public static char GetIecSizeToModbusDataType(ModbusDataType dataType)
        {
            switch (dataType)
            {
                case ModbusDataType.Coil:
                case ModbusDataType.InputStatus:
                    return 'X';

                case ModbusDataType.InputRegister:
                case ModbusDataType.HoldingRegister:
                    return 'W';
            }

            throw new InvalidOperationException("Invalid MODBUS data type: " + dataType.ToString());
        }

        /// <summary>
        /// Classifies a function by access: four reads, four writes, the combined read/write and
        /// the mask write. UserImplemented yields Unknow, and any unlisted value throws
        /// ArgumentException naming func.
        /// </summary>
        public static ModbusFunctionType GetModbusFunctionType(ModbusFunction func)
        {
            switch (func)
            {
                case ModbusFunction.UserImplemented: return ModbusFunctionType.Unknow;

                case ModbusFunction.ReadCoils:
                case ModbusFunction.ReadInputStatus:
                case ModbusFunction.ReadHoldingRegisters:
                case ModbusFunction.ReadInputRegisters: return ModbusFunctionType.Read;

                case ModbusFunction.WriteSingleCoil:
                case ModbusFunction.WriteSingleHoldingRegister:
                case ModbusFunction.ForceMultipleCoils:
                case ModbusFunction.WriteHoldingRegisters: return ModbusFunctionType.Write;

                case ModbusFunction.ReadWriteHoldingRegisters: return ModbusFunctionType.ReadWrite;
                case ModbusFunction.MaskWriteRegister: return ModbusFunctionType.MaskWrite;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknow function value: {0}", func), "func");
        }

        /// <summary>
        /// Maximum items per request for each function, counted in bits for coil and input status
        /// functions and in registers otherwise: 0x7D0 is 2000, 0x7D is 125, 0x7B0 is 1968, 0x7B is
        /// 123 and 0x79 is 121. Single writes and mask write allow 1, while UserImplemented and
        /// unlisted values throw.
        /// </summary>
        public static int GetMaxDataSizeToRequest(ModbusFunction func)
        {
            switch (func)
            {
                case ModbusFunction.ReadCoils:
                case ModbusFunction.ReadInputStatus:
                    return 0x7D0;

                case ModbusFunction.ReadHoldingRegisters:
                case ModbusFunction.ReadInputRegisters:
                    return 0x7D;

                case ModbusFunction.WriteSingleCoil:
                case ModbusFunction.WriteSingleHoldingRegister:
                    return 1;

                case ModbusFunction.ForceMultipleCoils:
                    return 0x7B0;

                case ModbusFunction.WriteHoldingRegisters:
                    return 0x7B;

                case ModbusFunction.ReadWriteHoldingRegisters:
                    return 0x79;

                case ModbusFunction.MaskWriteRegister:
                    return 1;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknow function value: {0}", func), "func");
        }

        /// <summary>
        /// Inverse of GetModbusFunctionType for a given data type; forceMultipleDataFunction picks
        /// the multi-item write over the single one. Combinations without a function, such as
        /// InputRegister with Write or Coil with ReadWrite, break out of the switch and throw
        /// InvalidOperationException. None or an unknown data type throws ArgumentException
        /// instead.
        /// </summary>
        public static ModbusFunction GetModbusFunction(
           ModbusDataType dataType, ModbusFunctionType funcType, bool forceMultipleDataFunction)
        {
            switch (dataType)
            {
                case ModbusDataType.None:
                    throw new ArgumentException("None data type has not specific function.");

                case ModbusDataType.Coil:
                    switch (funcType)
                    {
                        case ModbusFunctionType.Read:
                            return ModbusFunction.ReadCoils;
                        case ModbusFunctionType.Write:
                            return forceMultipleDataFunction ? ModbusFunction.ForceMultipleCoils : ModbusFunction.WriteSingleCoil;
                    }
                    break;

                case ModbusDataType.InputStatus:
                    if (funcType == ModbusFunctionType.Read)
                    {
                        return ModbusFunction.ReadInputStatus;
                    }

                    break;

                case ModbusDataType.InputRegister:
                    if (funcType == ModbusFunctionType.Read)
                    {
                        return ModbusFunction.ReadInputRegisters;
                    }

                    break;

                case ModbusDataType.HoldingRegister:
                    switch (funcType)
                    {
                        case ModbusFunctionType.Read:
                            return ModbusFunction.ReadHoldingRegisters;

                        case ModbusFunctionType.Write:
                            return forceMultipleDataFunction ? ModbusFunction.WriteHoldingRegisters : ModbusFunction.WriteSingleHoldingRegister;

                        case ModbusFunctionType.ReadWrite:
                            return ModbusFunction.ReadWriteHoldingRegisters;

                        case ModbusFunctionType.MaskWrite:
                            return ModbusFunction.MaskWriteRegister;
                    }

                    break;

                default: throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknow data type: {0}", dataType), "dataType");
            }

            throw new InvalidOperationException(string.Format(
                CultureInfo.InvariantCulture,
                "Invalid operation for parameters dataType={0} fct={1} forceMultiples={2}.",
                dataType,
                funcType,
                forceMultipleDataFunction));
        }

        /// <summary>
        /// Lists the access kinds GetModbusFunction accepts for the data type, so each yielded kind
        /// maps to a function there; None yields an empty sequence. As an iterator, it throws the
        /// ArgumentException for an unknown type on first enumeration, not at the call.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public static IEnumerable<ModbusFunctionType> GetModbusFunctionTypes(ModbusDataType dataType)
        {
            switch (dataType)
            {
                case ModbusDataType.None:
                    break;

                case ModbusDataType.Coil:
                    yield return ModbusFunctionType.Read;
                    yield return ModbusFunctionType.Write;
                    break;

                case ModbusDataType.InputStatus:
                case ModbusDataType.InputRegister:
                    yield return ModbusFunctionType.Read;
                    break;

                case ModbusDataType.HoldingRegister:
                    yield return ModbusFunctionType.Read;
                    yield return ModbusFunctionType.Write;
                    yield return ModbusFunctionType.ReadWrite;
                    yield return ModbusFunctionType.MaskWrite;
                    break;

                default: throw new ArgumentException(string.Format("Unknow data type: {0}", dataType), "dataType");
            }
        }

        /// <summary>
        /// Narrower than GetModbusFunctionTypes: holding registers offer only Read and Write here,
        /// like coils. The same deferred exception rule applies.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public static IEnumerable<ModbusFunctionType> GetModbusIecParameterTypes(ModbusDataType dataType)
        {
            switch (dataType)
            {
                case ModbusDataType.None:
                    break;

                case ModbusDataType.Coil:
                case ModbusDataType.HoldingRegister:
                    yield return ModbusFunctionType.Read;
                    yield return ModbusFunctionType.Write;
                    break;

                case ModbusDataType.InputStatus:
                case ModbusDataType.InputRegister:
                    yield return ModbusFunctionType.Read;
                    break;

                default:
                    throw new ArgumentException(string.Format("Unknow data type: {0}", dataType), "dataType");
            }
        }

        /// <summary>
        /// Returns the numeric IEC address of a parameter. It returns zero when the parameter is
        /// not an IParameter8, has no associated device, or belongs to a device id not listed here.
        /// </summary>
        public static decimal IecAddressFromIOMapping(IParameter iec)
        {
            if (iec is IParameter8 parameter8 && parameter8.GetAssociatedDeviceObject != null)
            {
                switch (parameter8.GetAssociatedDeviceObject.DeviceIdentification.Id)
                {
                    // For these ids an unmapped channel gives zero; otherwise the break leads to
                    // reading the address from the IO mapping after the switch.
                    case "1026 F004":
                    case "1026 F002":
                        if (iec.ChannelType == ChannelType.None) return 0;
                        break;

                    case "1026 F001":
                    case "1026 F003":
                        // For these ids a non-empty Value takes precedence over the IO mapping: it
                        // is parsed as an invariant decimal, so 12.3 gives 12.3 and unparsable
                        // text gives zero. An empty Value with no channel also gives zero; only
                        // otherwise is the IO mapping read.
                        if (!string.IsNullOrEmpty(iec.Value))
                        {
                            if (decimal.TryParse(iec.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal v))
                            {
                                return v;
                            }

                            return decimal.Zero;
                        }
                        else if (iec.ChannelType == _3S.ElreVia.DeviceObject.ChannelType.None)
                        {
                            return decimal.Zero;
                        }
                        else
                        {
                            return ExtractAddressValue(iec.IoMapping.IecAddress);
                        }

                    default:
                        return decimal.Zero;
                }

                return ExtractAddressValue(iec.IoMapping.IecAddress);
            }

            return decimal.Zero;
        }

        public static string IecAddressFormat(IParameter iec)
        {
            StringBuilder builder = new StringBuilder();

            switch (iec.SubElements[0].Value)
            {
                case "1": builder.Append("%M"); break;
                case "2": builder.Append("%I"); break;
                case "3": builder.Append("%Q"); break;
            }

            builder.Append(ModuleAddressInBits(iec as IParameter8) ? "X" : "W");

            return builder.ToString();
        }

        /// <summary>
        /// Appends the address from sub-element 1, plus a dot and the bit from sub-element 2 in bit
        /// mode. Area 3, address 10, bit 3 gives %QX10.3 on a bit module, and %QW10 on a word
        /// module, where the bit is ignored. TryParseIecString reverses this.
        /// </summary>
        public static string IecToString(IParameter iec)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(IecAddressFormat(iec));
            builder.AppendFormat(
                CultureInfo.InvariantCulture,
                ModuleAddressInBits(iec as IParameter8) ? "{0}.{1}" : "{0}",
                iec.SubElements[1].Value,
                iec.SubElements[2].Value);

            return builder.ToString();
        }

        /// <summary>
        /// Validates an IEC address string and, unless checkOnly, writes its area, address and bit
        /// into the parameter's first three sub-elements. With checkOnly a null parameter is
        /// allowed and is treated as a word module.
        /// </summary>
        public static bool TryParseIecString(IParameter iec, string value, bool checkOnly)
        {
            if ((iec == null && !checkOnly) || string.IsNullOrEmpty(value))
            {
                return false;
            }

            bool moduleBits = ModuleAddressInBits(iec as IParameter8);
            // Bit modules need a dot and word modules must not have one, so %IX5 fails on a coil
            // module and %IW5.1 fails on a register module.
            if (moduleBits)
            {
                if (value.IndexOf('.') == -1)
                {
                    return false;
                }
            }
            else if (value.IndexOf('.') != -1)
            {
                return false;
            }

            if (!IecAddressRegex.IsMatch(value))
            {
                return false;
            }

            decimal address, bit;
            address = ExtractAddressValue(value);
            // The bit is the fraction times ten: 10.3 gives 3, 10.8 gives 8 and is rejected, and
            // 10.12 gives 1.2 and is rejected as not whole. A word address has no fraction, so its
            // bit is 0.
            bit = (10 * (address - Math.Truncate(address)));

            if (bit > 7 || bit != Math.Truncate(bit))
            {
                return false;
            }

            if (!checkOnly)
            {
                switch (value.Substring(0, 2).ToUpper(CultureInfo.InvariantCulture))
                {
                    case "%M": iec.SubElements[0].Value = "1"; break;
                    case "%I": iec.SubElements[0].Value = "2"; break;
                    case "%Q": iec.SubElements[0].Value = "3"; break;
                }

                address = ExtractAddressValue(value);
                // For %QX10.3 this stores 10 and 3; for %MW40 it stores 40 and 0.
                iec.SubElements[1].Value = Math.Truncate(address).ToString(CultureInfo.InvariantCulture);
                iec.SubElements[2].Value = Math.Truncate(10 * (address - Math.Truncate(address))).ToString(CultureInfo.InvariantCulture);
            }

            return true;
        }

        /// <summary>
        /// Returns the numeric part captured by IecAddressRegex, parsed invariantly, or zero for
        /// null, empty or non-matching text; %IX3.5 gives 3.5 and %IW12 gives 12.
        /// </summary>
        public static decimal ExtractAddressValue(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Match m = IecAddressRegex.Match(value);
                if (m.Success && decimal.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal addr))
                {
                    return addr;
                }
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Checks the identification Type against the four type constants, unlike
        /// ModbusDataBase.IsModbusDeviceId, which other methods here apply to the Id.
        /// </summary>
        public static bool IsModbus(IDeviceObject device)
        {
            switch (device.DeviceIdentification.Type)
            {
                case IDTypeEthServer:
                case IDTypeEthClient:
                case IDTypeRTUSlave:
                case IDTypeRTUMaster:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A stub counts as a Modbus submodule when its direct parent's device Id is a Modbus id. A
        /// stub with no parent, or whose parent has no device identification, does not.
        /// </summary>
        public static bool IsModbusSubmodule(IMetaObjectStub mos)
        {
            if (mos.ParentObjectGuid.Equals(Guid.Empty))
            {
                return false;
            }

            IDeviceIdentification di =
               CodeBase.DeviceHelper.GetDeviceIdentification(AP.Deps.ObjectMgr8.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid));
            return di != null && ModbusDataBase.IsModbusDeviceId(di.Id);
        }

        /// <summary>
        /// Delegates entirely to UpdateModbusTasksFrom, so verifying also creates, edits and
        /// deletes tasks.
        /// </summary>
        public static void VerifyModbusTasksFrom(IMetaObjectStub referenceStub)
        {
            UpdateModbusTasksFrom(referenceStub);
        }

        public static void UpdateModbusTasksFrom(IMetaObjectStub referenceStub)
        {
            // Resolves the PLC that owns the reference stub; if none is found, UpdateModbusTasks
            // returns without changes.
            IMetaObjectStub plcStub = Finder.GetPlcDeviceFrom(referenceStub);
            UpdateModbusTasks(GetAllModbusNonSymbolicFrom(referenceStub), plcStub);
        }

        /// <summary>
        /// Reconciles the PLC's task configuration with the given Modbus devices. It first collects
        /// existing tasks whose names start with ATModbus; each device then claims its task by
        /// name, and the unclaimed ones are deleted at the end, so tasks with other names are never
        /// touched here. Returns without changes when either argument is null.
        /// </summary>
        public static void UpdateModbusTasks(IEnumerable<IMetaObjectStub> modbusStubs, IMetaObjectStub plcStub)
        {
            if (plcStub == null || modbusStubs == null)
            {
                return;
            }

            StringComparison strcmp = CodeObject.MetaObjectStubExtension.DefaultNameComparison;
            List<IMetaObjectStub> tasks =
               plcStub.GetTaskConfigFrom()
                     .GetChildren()
                     .WhereMatch<_3S.ElreVia.TaskConfig.ITaskObject>(s => s.Name.StartsWith("ATModbus", strcmp))
                     .ToList();

            foreach (IMetaObjectStub modbusStub in modbusStubs)
            {
                // Each stub must map to ModbusDataBase device data, whose Task supplies the
                // expected task name and creates or parameterizes the task.
                var deviceData = DeviceData.Configuration.FindDevice(modbusStub) as ModbusDataBase;

                // Cycle and TimeOut validation should occur regardless whether the task exists or not, or whether the task is added or modified.
                deviceData.ValidateCycle();
                deviceData.ValidateTimeOut();

                string taskName = deviceData.Task.Name;
                IMetaObjectStub stubTask = tasks.ToList().GetStub(taskName);
                if (stubTask != null)
                {
                    // Removing the claimed task from the list keeps it out of the deletion pass
                    // below.
                    tasks.Remove(stubTask);
                    stubTask.ToGenericEditor().TryModifyAndSaveObject(editor =>
                    {
                        // Obtains the task with false, and calls GetObject with true only when the
                        // first POU's name must change; device MB1, for example, needs
                        // MB1_Instance.Task. A task without POUs is left as is.
                        var task = editor.GetObject<_3S.ElreVia.TaskConfig.ITaskObject>(false);
                        if (task.POUs.Count > 0)
                        {
                            var name = modbusStub.Name + ModbusPouSuffix;
                            if (task.POUs[0].Name != name)
                            {
                                var newTask = editor.GetObject<_3S.ElreVia.TaskConfig.ITaskObject>(true);
                                newTask.POUs[0].Name = name;
                            }
                        }
                    });
                }
                else
                {
                    deviceData.Task.Create();
                }

                // Runs for found and newly created tasks alike, once the task exists.
                deviceData.Task.ApplyModbusParameters();
                deviceData.UpdateBusCycleTaskInformation();
            }

            // tasks remaining at this point are no longer modbus devices so they must be removed
            foreach (IMetaObjectStub stubTask in tasks)
            {
                // Skips tasks no longer present in the project and removes the rest.
                if(AP.Deps.ObjectMgr.ExistsObject(stubTask.ProjectHandle, stubTask.ObjectGuid))
                {
                    AP.Deps.ObjectMgr.RemoveObject(stubTask.ProjectHandle, stubTask.ObjectGuid);
                }
            }
        }

        /// <summary>
        /// Compares Id, Type and Version only. Id uses ordinal string equality, so ids that differ
        /// in case are not equal.
        /// </summary>
        private static bool AreEqual(IDeviceIdentification ident1, IDeviceIdentification ident2)
        {
            return ident1.Id == ident2.Id &&
               ident1.Type == ident2.Type &&
               ident1.Version == ident2.Version;
        }
    }
}
