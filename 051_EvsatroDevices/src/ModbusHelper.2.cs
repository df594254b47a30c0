/*
 * Static Modbus helpers for a device configuration project. They classify devices and modules, map
 * module ids to Modbus data types, function codes and function categories, and convert IEC
 * addresses such as %QW12 or %MX10.3 to and from a parameter's three sub-elements. The module id
 * string is the shared key: GetDataType maps it to a data type, and ModuleAddressInBits uses the
 * same ids to choose bit or word notation for formatting and parsing. GetNextIECAddress scans
 * every configuration and every other Modbus device to find the first free output address at or
 * after the start address read from the target settings. The remaining methods walk the primary
 * project's object tree through the system object manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices
{
    /// <summary>
    /// Collects Modbus lookup tables, IEC address conversion and project-tree queries; all state is
    /// static and set by field initializers, so nothing needs initializing before use.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class ModbusHelper
    {
        #region Private fields

        private static readonly Regex IecAddressRegex = new Regex("^%[MIQ][XBWDL]([0-9]+(\\.[0-9]+)?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// IsModbus compares a device's identification type against these four type values; the
        /// Ethernet server and client values also select modules in
        /// VerifyAndRemoveOrphanModbusTasks.
        /// </summary>
        private const int IDTypeRTUMaster = 43122;
        private const int IDTypeRTUSlave = 43121;
        private const int IDTypeEthServer = 43111;
        private const int IDTypeEthClient = 43112;
        /// <summary>
        /// Fallback for ModbusStartAddress when the target settings carry no allocation start
        /// entry.
        /// </summary>
        private const int DefaultModbusAllocationStartAddress = 4096;
        /// <summary>
        /// Section and key names used together by ModbusStartAddress to look up the allocation
        /// start in the target settings.
        /// </summary>
        private const string MasterToolTargetSectionName = "mastertool_configuration";
        private const string ModbusAllocationStartAddress = "modbus_allocation_start_addr";

        /// <summary>
        /// Device type passed to the recursive connected-device search in
        /// VerifyAndRemoveOrphanModbusTasks to collect the serial modules.
        /// </summary>
        private const int SerialModuleType = 60003;

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly ReadOnlyCollection<string> _modbusMappings = new ReadOnlyCollection<string>(new string[] { "Coil", "Holding Register", "Input Status", "Input Register" });

        /// <summary>
        /// Connector names returned by the properties below; the two collections further down read
        /// them through those properties.
        /// </summary>
        private static string _modbusDevice = "MODBUS Device";
        private static string _nameCom1 = "COM 1";
        private static string _nameCom2 = "COM 2";
        private static string _nameNetA = "NET A";
        private static string _nameNetB = "NET B";
        private static string _nameNet1 = "NET 1";
        private static string _nameNet2 = "NET 2";
        private static string _nameNet3 = "NET 3";
        private static string _nameNet4 = "NET 4";
        private static string _nameNet5 = "NET 5";
        private static string _nameNet6 = "NET 6";
        /// <summary>
        /// Upper limit on automatically assigned addresses: GetNextIECAddress only turns an
        /// automatic Id 3 parameter into a range when its address is below this value.
        /// </summary>
        private static decimal _modbusEndAddress = 81920;

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly ReadOnlyCollection<string> _connectors = new ReadOnlyCollection<string>(new string[] { NameCom1, NameCom2, NameNetA, NameNetB, NameNet1, NameNet2, NameNet3, NameNet4, NameNet5, NameNet6 });

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly ReadOnlyCollection<string> _ethernetConnectors = new ReadOnlyCollection<string>(new string[] { NameNetA, NameNetB, NameNet1, NameNet2, NameNet3, NameNet4, NameNet5, NameNet6 });
        #endregion

        #region Properties

        /// <summary>
        /// Read-only accessors for the static names and the end address; callers cannot change any
        /// of them.
        /// </summary>
        public static string MODBUSDevice
        {
            get { return _modbusDevice; }
        }

        public static string NameCom1
        {
            get { return _nameCom1; }
        }

        public static string NameCom2
        {
            get { return _nameCom2; }
        }

        public static string NameNetA
        {
            get { return _nameNetA; }
        }

        public static string NameNetB
        {
            get { return _nameNetB; }
        }

        public static string NameNet1
        {
            get { return _nameNet1; }
        }

        public static string NameNet2
        {
            get { return _nameNet2; }
        }

        public static string NameNet3
        {
            get { return _nameNet3; }
        }

        public static string NameNet4
        {
            get { return _nameNet4; }
        }

        public static string NameNet5
        {
            get { return _nameNet5; }
        }

        public static string NameNet6
        {
            get { return _nameNet6; }
        }

        public static decimal ModbusEndAddress
        {
            get { return _modbusEndAddress; }
        }

        public static string ModbusStartAddress
        {
            get
            {
                // Each read walks from the primary project to its CPU device, then to the target
                // device above that CPU, and reads the allocation start from that target's
                // identification. Nothing is cached, so every access repeats the lookup. It fails
                // if there is no primary project or CPU.
                int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
                IDeviceObject currentCpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                IMetaObject targetMetaObj = (IMetaObject)CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, ((IObject)currentCpuDevice).MetaObject.ObjectGuid);
                IDeviceObject targetDeviceObject = CoDeSysDeviceHelper.GetDevice(projectHandle, targetMetaObj.ObjectGuid);
                var tempObj = DeviceData.TargetDevice.GetTargetSetting(targetDeviceObject.DeviceIdentification, MasterToolTargetSectionName, ModbusAllocationStartAddress);
                // Without a configured value the result is "4096", and GetNextIECAddress then
                // starts from "%QB4096".
                tempObj = tempObj ?? DefaultModbusAllocationStartAddress;
                // The setting is returned as whatever ToString gives for its stored type, so
                // callers embed it directly in an address string.
                return tempObj.ToString();
            }
        }

        /// <summary>
        /// Gets the different serial connectors.
        /// </summary>
        public static ReadOnlyCollection<string> Connectors
        {
            get
            {
                return _connectors;
            }
        }

        /// <summary>
        /// Gets ethernet connectors.
        /// </summary>
        public static ReadOnlyCollection<string> EthernetConnectors
        {
            get
            {
                return _ethernetConnectors;
            }
        }

        /// <summary>
        /// Gets the different mapping types.
        /// </summary>
        public static ReadOnlyCollection<string> ModbusMappings
        {
            get
            {
                return _modbusMappings;
            }
        }

        #endregion

        /// <summary>
        /// add a mapping device: a module on the Physical Hardware device
        /// </summary>
        /// <param name="moduleIdentification">identification of the mapped module</param>
        /// <returns>the created mapped module</returns>
        public static IDeviceObject CreateMapping(IModuleIdentification moduleIdentification)
        {
            // The numeric module type is turned into text with the invariant culture, so the
            // module name does not depend on the machine's number format.
            return
                CoDeSysDeviceHelper.CreateModule(
                    moduleIdentification.Type.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    moduleIdentification.Id,
                    moduleIdentification.Version,
                    moduleIdentification.ModuleId);
        }

        /// <summary>
        /// Gets the list of mappings supported by the Device.
        /// </summary>
        /// <param name="device">the device to check</param>
        /// <returns>the list of mapping devices that are compatible with this device</returns>
        public static Dictionary<IModuleIdentification, string> GetListOfPossibleMappings(IDeviceObject device)
        {
            // Keys are module identifications, values are display names taken from the device
            // descriptions.
            var validDevices = new Dictionary<IModuleIdentification, string>();

            // The repository is queried with the device's own identification, and each returned
            // description is then filtered again below.
            foreach (IDeviceDescription dev in ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().GetAllDevices(device.DeviceIdentification))
            {
                IModuleIdentification mod = dev.DeviceIdentification as IModuleIdentification;
                // Only descriptions that carry a module identification and match the device's Id,
                // Type and Version are kept. AreEqual ignores the module id, so every module of
                // the same device description qualifies. Dictionary.Add throws if two descriptions
                // produce equal keys.
                if (mod != null && AreEqual(device.DeviceIdentification, dev.DeviceIdentification))
                {
                    validDevices.Add(mod, dev.DeviceInfo.Name);
                }
            }

            return validDevices;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is needed here")]
        public static IDeviceObject[] GetCpuConnectedModbusDevices(IDeviceObject cpuDevice)
        {
            // Searches exactly two levels: explicit connectors directly under the CPU, then device
            // objects directly under each connector. Devices nested deeper are not returned.
            List<IDeviceObject> modDevices = new List<IDeviceObject>();

            IMetaObject metaObj = ((IObject)cpuDevice).MetaObject;
            foreach (Guid g in metaObj.SubObjectGuids)
            {
                IMetaObjectStub mos = SystemInstances.ObjectMgr.GetMetaObjectStub(metaObj.ProjectHandle, g);

                // Children that are not connectors, such as other devices placed straight under
                // the CPU, are skipped entirely.
                if (typeof(IExplicitConnector).IsAssignableFrom(mos.ObjectType))
                {
                    foreach (Guid g1 in mos.SubObjectGuids)
                    {
                        IMetaObjectStub mos1 = SystemInstances.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, g1);

                        if (typeof(IDeviceObject).IsAssignableFrom(mos1.ObjectType))
                        {
                            // Only stubs whose type is a device object are loaded in full, which
                            // keeps reads of non-device children off the object manager.
                            IDeviceObject ident = (IDeviceObject)SystemInstances.ObjectMgr.GetObjectToRead(mos1.ProjectHandle, mos1.ObjectGuid).Object;

                            // The filter uses the device id through ModbusDataBase, not the type
                            // constants that IsModbus uses.
                            if (ModbusDataBase.IsModbusDeviceId(ident.DeviceIdentification.Id))
                            {
                                modDevices.Add(ident);
                            }
                        }
                    }
                }
            }

            return modDevices.ToArray();
        }

        /// <summary>
        /// Gets a value indicating whether a parameter is expressed in bits or in bytes.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>If true, the parameter is in bits; if false, in bytes.</returns>
        public static bool ModuleAddressInBits(IParameter8 parameter)
        {
#pragma warning disable CA1062 // Validate arguments of public methods
            // A null parameter yields an empty module id and therefore false. Otherwise the
            // associated device's identification must be a module identification.
            string moduleId = parameter != null ? (parameter.GetAssociatedDeviceObject.DeviceIdentification as IModuleIdentification).ModuleId : string.Empty;
#pragma warning restore CA1062 // Validate arguments of public methods
            // Ids "0" and "2" are the ones GetDataType maps to Coil and InputStatus, the two
            // bit-sized types; registers ("1", "3") and any other id count as word-addressed.
            return (moduleId.Equals("0", StringComparison.Ordinal) || moduleId.Equals("2", StringComparison.Ordinal));
        }

        /// <summary>
        /// Gets the module id of a parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The module id.</returns>
        public static string GetDataTypeModuleId(IParameter8 parameter)
        {
            // Same lookup as ModuleAddressInBits but without the null guard on the parameter.
            return (parameter.GetAssociatedDeviceObject.DeviceIdentification as IModuleIdentification).ModuleId;
        }

        /// <summary>
        /// Gets the module id of a device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The module id.</returns>
        public static string GetDataTypeModuleId(IDeviceObject device)
        {
            return (device.DeviceIdentification as IModuleIdentification).ModuleId;
        }

        /// <summary>
        /// Determines a parameter's type based on its module's id.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The parameter's Modbus data type.</returns>
        public static ModbusDataType GetDataType(IParameter8 parameter)
        {
            // Both GetDataType overloads share this id table; a change to one must be mirrored in
            // the other and in ModuleAddressInBits.
            string moduleId = GetDataTypeModuleId(parameter);

            switch (moduleId)
            {
                case "0":
                    return ModbusDataType.Coil;
                case "2":
                    return ModbusDataType.InputStatus;
                case "3":
                    return ModbusDataType.InputRegister;
                case "1":
                    return ModbusDataType.HoldingRegister;
                default:
                    // Module ids outside "0" to "3" are reported with the id in the message rather
                    // than mapped to None.
                    throw new InvalidOperationException("Invalid moduleId for MODBUS: " + moduleId);
            }
        }

        /// <summary>
        /// Determines a device's type based on its module's id.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The device's Modbus data type.</returns>
        public static ModbusDataType GetDataType(IDeviceObject device)
        {
            string moduleId = GetDataTypeModuleId(device);

            switch (moduleId)
            {
                case "0":
                    return ModbusDataType.Coil;
                case "2":
                    return ModbusDataType.InputStatus;
                case "3":
                    return ModbusDataType.InputRegister;
                case "1":
                    return ModbusDataType.HoldingRegister;
                default:
                    throw new InvalidOperationException("Invalid moduleId for MODBUS: " + moduleId);
            }
        }

        /// <summary>
        /// Gets the current enum value.
        /// </summary>
        /// <param name="dataType">Given MODBUS data type.</param>
        /// <returns>
        /// The current Enum value.
        /// </returns>
        public static char GetIecSizeToModbusDataType(ModbusDataType dataType)
        {
            // Gives the IEC size letter for a data type: bit types use X and registers use W,
            // matching the letters IecAddressFormat chooses. None and unknown values throw.
            switch (dataType)
            {
                case ModbusDataType.Coil:
                case ModbusDataType.InputStatus:
                    return 'X';
                case ModbusDataType.HoldingRegister:
                case ModbusDataType.InputRegister:
                    return 'W';
                default:
                    throw new InvalidOperationException("Invalid MODBUS data type: " + dataType);
            }
        }

        /// <summary>
        /// Gets the modbus function type of the given modbus function.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <returns>The function type matching the given function.</returns>
        public static ModbusFunctionType GetModbusFunctionType(ModbusFunction func)
        {
            // Groups function codes into categories; this is the reverse of GetModbusFunction,
            // where the single and multiple write variants both become Write.
            switch (func)
            {
                case ModbusFunction.UserImplemented:
                    // A user-implemented function is not an error here; it maps to the Unknow
                    // category.
                    return ModbusFunctionType.Unknow;
                case ModbusFunction.ReadCoils:
                case ModbusFunction.ReadInputStatus:
                case ModbusFunction.ReadHoldingRegisters:
                case ModbusFunction.ReadInputRegisters:
                    return ModbusFunctionType.Read;
                case ModbusFunction.WriteSingleCoil:
                case ModbusFunction.WriteSingleHoldingRegister:
                case ModbusFunction.ForceMultipleCoils:
                case ModbusFunction.WriteHoldingRegisters:
                    return ModbusFunctionType.Write;
                case ModbusFunction.ReadWriteHoldingRegisters:
                    return ModbusFunctionType.ReadWrite;
                case ModbusFunction.MaskWriteRegister:
                    return ModbusFunctionType.MaskWrite;
                default:
                    throw new ArgumentException(
                        String.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknow function value: {0}", func), "func");
            }
        }

        /// <summary>
        /// Gets the maximum allowed size of a request on this function.
        /// </summary>
        /// <param name="func">The function to evaluate.</param>
        /// <returns>The maximum numbers of coils to read/write depending on the function.</returns>
        public static int GetMaxDataSizeToRequest(ModbusFunction func)
        {
            int maxSize;

            // Limits are per request: the count of coils or registers one call may carry.
            switch (func)
            {
                case ModbusFunction.ReadCoils:
                    maxSize = 2000;
                    break;
                case ModbusFunction.ReadInputStatus:
                    maxSize = 2000;
                    break;
                case ModbusFunction.ReadHoldingRegisters:
                    maxSize = 125;
                    break;
                case ModbusFunction.ReadInputRegisters:
                    maxSize = 125;
                    break;
                case ModbusFunction.WriteSingleCoil:
                    maxSize = 1;
                    break;
                case ModbusFunction.WriteSingleHoldingRegister:
                    maxSize = 1;
                    break;
                case ModbusFunction.ForceMultipleCoils:
                    // 0x7b0 is 1968 coils for a multiple coil write.
                    maxSize = 0x7b0;
                    break;
                case ModbusFunction.WriteHoldingRegisters:
                    // 0x7b is 123 registers for a multiple register write, two fewer than the 125
                    // allowed for a register read.
                    maxSize = 0x7b;
                    break;
                case ModbusFunction.ReadWriteHoldingRegisters:
                    // 0x79 is 121 registers for the combined read and write function.
                    maxSize = 0x79;
                    break;
                case ModbusFunction.MaskWriteRegister:
                    maxSize = 1;
                    break;
                default:
                    throw new ArgumentException(
                        String.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknow function value: {0}", func), "func");
            }

            return maxSize;
        }

        /// <summary>
        /// Gets the Modbus Function associated with the given Data Type, Function Type and multiple data requirement.
        /// </summary>
        /// <param name="dataType">Data type of the operation.</param>
        /// <param name="funcType">Type of the modbus function.</param>
        /// <param name="forceMultipleDataFunction">if set to <c>true</c> [force multiple data function].</param>
        /// <returns>
        /// The associated function.
        /// </returns>
        /// <exception cref="System.ArgumentException">Occurs when the given data type or functional type is invalid.</exception>
        public static ModbusFunction GetModbusFunction(ModbusDataType dataType, ModbusFunctionType funcType, bool forceMultipleDataFunction)
        {
            // Selects by data type first and by category second; a category a data type does not
            // support leaves the inner switch and ends at the InvalidOperationException below. For
            // example, Coil with ReadWrite, or InputStatus with Write, both throw there.
            switch (dataType)
            {
                // None raises ArgumentException, while an unsupported category raises
                // InvalidOperationException, so callers can tell a bad data type from a bad
                // combination.
                case ModbusDataType.None:
                    throw new ArgumentException("None data type has not specific function.");
                case ModbusDataType.Coil:
                    switch (funcType)
                    {
                        case ModbusFunctionType.Read:
                            return ModbusFunction.ReadCoils;
                        case ModbusFunctionType.Write:
                            // The flag only chooses between the single and multiple write
                            // variants; it is ignored for reads.
                            if (forceMultipleDataFunction)
                            {
                                return ModbusFunction.ForceMultipleCoils;
                            }
                            else
                            {
                                return ModbusFunction.WriteSingleCoil;
                            }
                    }

                    break;
                case ModbusDataType.InputStatus:
                    switch (funcType)
                    {
                        case ModbusFunctionType.Read:
                            return ModbusFunction.ReadInputStatus;
                    }

                    break;
                case ModbusDataType.InputRegister:
                    switch (funcType)
                    {
                        case ModbusFunctionType.Read:
                            return ModbusFunction.ReadInputRegisters;
                    }

                    break;
                case ModbusDataType.HoldingRegister:
                    switch (funcType)
                    {
                        case ModbusFunctionType.Read:
                            return ModbusFunction.ReadHoldingRegisters;
                        case ModbusFunctionType.Write:
                            if (forceMultipleDataFunction)
                            {
                                return ModbusFunction.WriteHoldingRegisters;
                            }
                            else
                            {
                                return ModbusFunction.WriteSingleHoldingRegister;
                            }

                        case ModbusFunctionType.ReadWrite:
                            return ModbusFunction.ReadWriteHoldingRegisters;
                        case ModbusFunctionType.MaskWrite:
                            return ModbusFunction.MaskWriteRegister;
                    }

                    break;
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknow data type: {0}", dataType), "dataType");
            }

            // Reached only through one of the breaks above, when the data type is valid but its
            // inner switch matched no category.
            throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid operation for parameters dataType={0} fct={1} forceMultiples={2}.", dataType, funcType, forceMultipleDataFunction));
        }

        /// <summary>
        /// Gets the Modbus Functions supported by a given data type
        /// </summary>
        /// <param name="dataType">Given Modbus Data Type</param>
        /// <returns>All Modbus Functions supported by the datType</returns>
        /// <exception cref="System.ArgumentException">Occurs when the given data type is invalid.</exception>
        public static IEnumerable<ModbusFunction> GetModbusFunctions(ModbusDataType dataType)
        {
            // This is an iterator, so the ArgumentException for an unknown type is raised when the
            // sequence is first enumerated, not when the method is called. None gives an empty
            // sequence.
            switch (dataType)
            {
                case ModbusDataType.None:
                    yield break;
                case ModbusDataType.Coil:
                    // Coils list one read and two write codes; the order here is the order callers
                    // receive.
                    yield return ModbusFunction.ReadCoils;
                    yield return ModbusFunction.ForceMultipleCoils;
                    yield return ModbusFunction.WriteSingleCoil;
                    yield break;
                case ModbusDataType.InputStatus:
                    yield return ModbusFunction.ReadInputStatus;
                    yield break;
                case ModbusDataType.InputRegister:
                    yield return ModbusFunction.ReadInputRegisters;
                    yield break;
                case ModbusDataType.HoldingRegister:
                    yield return ModbusFunction.ReadHoldingRegisters;
                    yield return ModbusFunction.WriteHoldingRegisters;
                    yield return ModbusFunction.ReadWriteHoldingRegisters;
                    yield return ModbusFunction.MaskWriteRegister;
                    yield break;
                default:
                    throw new ArgumentException(String.Format("Unknow data type: {0}", dataType), "dataType");
            }
        }

        /// <summary>
        /// Gets the Modbus Functions supported by a given data type
        /// </summary>
        /// <param name="dataType">Given Modbus Data Type</param>
        /// <returns>All Modbus Functions supported by the datType</returns>
        /// <exception cref="System.ArgumentException">Occurs when the given data type is invalid.</exception>
        public static IEnumerable<ModbusFunctionType> GetModbusFunctionTypes(ModbusDataType dataType)
        {
            // Also lazy, so an unknown type throws only on enumeration. The categories follow the
            // same data type and category pairs that GetModbusFunction accepts.
            switch (dataType)
            {
                case ModbusDataType.None:
                    yield break;
                case ModbusDataType.Coil:
                    yield return ModbusFunctionType.Read;
                    yield return ModbusFunctionType.Write;
                    yield break;
                case ModbusDataType.InputStatus:
                case ModbusDataType.InputRegister:
                    yield return ModbusFunctionType.Read;
                    yield break;
                case ModbusDataType.HoldingRegister:
                    yield return ModbusFunctionType.Read;
                    yield return ModbusFunctionType.Write;
                    yield return ModbusFunctionType.ReadWrite;
                    yield return ModbusFunctionType.MaskWrite;
                    yield break;
                default:
                    throw new ArgumentException(String.Format("Unknow data type: {0}", dataType), "dataType");
            }
        }

        /// <summary>
        /// Gets the Modbus Functions supported by a given data type.
        /// </summary>
        /// <param name="dataType">Given Modbus Data Type.</param>
        /// <returns>
        /// All Modbus Functions supported by the dataType.
        /// </returns>
        /// <exception cref="System.ArgumentException">Occurs when the given data type is invalid.</exception>
        public static IEnumerable<ModbusFunctionType> GetModbusIecParameterTypes(ModbusDataType dataType)
        {
            // Narrower than GetModbusFunctionTypes: holding registers offer only Read and Write
            // here, without ReadWrite and MaskWrite.
            switch (dataType)
            {
                case ModbusDataType.None:
                    yield break;
                case ModbusDataType.Coil:
                case ModbusDataType.HoldingRegister:
                    yield return ModbusFunctionType.Read;
                    yield return ModbusFunctionType.Write;
                    yield break;
                case ModbusDataType.InputStatus:
                case ModbusDataType.InputRegister:
                    yield return ModbusFunctionType.Read;
                    yield break;
                default:
                    throw new ArgumentException(String.Format("Unknow data type: {0}", dataType), "dataType");
            }
        }

        /// <summary>
        /// This function allows to know IEC address into the IO mapping object
        /// The method assumes the format checks have already been made.
        /// </summary>
        /// <param name="iec">The parameter to read</param>
        /// <returns>The parameter address</returns>
        public static decimal IecAddressFromIOMapping(IParameter iec)
        {
            // Without an associated device the address is zero; the casts assume the parameter
            // also implements IParameter8 and IDataElement.
            if (((IParameter8)iec).GetAssociatedDeviceObject != null)
            {
                string deviceId = ((IParameter8)iec).GetAssociatedDeviceObject.DeviceIdentification.Id;

                // Only the four device ids listed give an address; every other id returns zero.
                switch (deviceId)
                {
                    case "1026 F004":
                    case "1026 F002":
                        // For the first pair, a parameter without a channel has no address; a
                        // channelled one falls through to the I/O mapping read after the switch.
                        if (iec.ChannelType == ChannelType.None)
                        {
                            return decimal.Zero;
                        }

                        break;
                    case "1026 F001":
                    case "1026 F003":
                        // For the second pair, an empty Value behaves like the first pair. A
                        // non-empty Value is taken as the address itself.
                        if (String.IsNullOrEmpty(((IDataElement)iec).Value))
                        {
                            if (iec.ChannelType == ChannelType.None)
                            {
                                return decimal.Zero;
                            }

                            return ModbusHelper.ExtractAddressValue(((IDataElement)iec).IoMapping.IecAddress);
                        }

                        decimal value;

                        // The Value must be a plain invariant-culture number such as "12" or
                        // "12.5"; anything that fails to parse gives zero instead of throwing.
                        if (!decimal.TryParse(((IDataElement)iec).Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                        {
                            return decimal.Zero;
                        }

                        return value;
                    default:
                        return decimal.Zero;
                }

                // Reached only from the first pair of ids with a channel; ExtractAddressValue
                // turns, for example, "%QW12" into 12.
                return ModbusHelper.ExtractAddressValue(((IDataElement)iec).IoMapping.IecAddress);
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Gets the standard IEC address formatted for the given parameter.
        /// </summary>
        /// <param name="iec">The iec.</param>
        /// <returns>The address.</returns>
        public static string IecAddressFormat(IParameter iec)
        {
            var sb = new System.Text.StringBuilder();

            // SubElements[0] holds the area code "1", "2" or "3"; any other value adds no prefix
            // and the result starts directly with the size letter.
            switch (((IDataElement)iec).SubElements[0].Value)
            {
                case "1":
                    sb.Append("%M");
                    break;
                case "2":
                    sb.Append("%I");
                    break;
                case "3":
                    sb.Append("%Q");
                    break;
            }

            // With a null or non-IParameter8 argument, ModuleAddressInBits returns false, so the
            // size letter becomes W.
            sb.Append(ModuleAddressInBits(iec as IParameter8) ? "X" : "W");

            return sb.ToString();
        }

        /// <summary>
        /// Converts the content of an IEC parameter into a string.
        /// </summary>
        /// <param name="iec">The iec.</param>
        /// <returns>A string representing the parameter content.</returns>
        public static string IecToString(IParameter iec)
        {
            var sb = new System.Text.StringBuilder();

            // Builds the prefix first, for example "%QW" or "%MX", then appends the numbers.
            sb.Append(IecAddressFormat(iec));

            // Word modules print only SubElements[1], because the second argument is unused by
            // "{0}". Bit modules add SubElements[2] as the bit. With sub-elements "3", "12", "0" a
            // word module gives "%QW12" and a bit module "%QX12.0". TryParseIecString writes the
            // same three sub-elements.
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                ModuleAddressInBits(iec as IParameter8) ? "{0}.{1}" : "{0}",
                ((IDataElement)iec).SubElements[1].Value,
                ((IDataElement)iec).SubElements[2].Value);

            return sb.ToString();
        }

        /// <summary>
        /// Tries to set the content of an IEC parameter from a given string.
        /// </summary>
        /// <param name="iec">The iec.</param>
        /// <param name="value">The value.</param>
        /// <param name="checkOnly">if set to <c>true</c> [check only].</param>
        /// <returns>True if the format is correct.</returns>
        public static bool TryParseIecString(IParameter iec, string value, bool checkOnly)
        {
            // A null parameter is accepted only for checking. With a null parameter,
            // ModuleAddressInBits returns false, so such checks accept only word-style values
            // without a dot.
            if ((iec == null && !checkOnly) || String.IsNullOrEmpty(value))
            {
                return false;
            }

            // Bit modules require a dot and word modules forbid one, so "%MW10" fails for a coil
            // module and "%MX10.3" fails for a register module.
            if (ModuleAddressInBits(iec as IParameter8))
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

            // Is format correct?
            if (!IecAddressRegex.IsMatch(value))
            {
                return false;
            }

            // Regex matching above guarantees this parse sees a well-formed number; for "%MX10.3"
            // it returns 10.3.
            decimal address = ExtractAddressValue(value);

            // Recovers the bit as one tenth-digit: 10.3 gives 10 × 0.3 = 3.
            decimal fractionalPart = 10m * (address - Math.Truncate(address));

            // Bits above 7 and more than one decimal digit are rejected: "%MX10.8" gives 8 and
            // fails, "%MX10.35" gives 3.5 and fails. Word values give 0 and pass.
            if (fractionalPart > 7 || fractionalPart != Math.Truncate(fractionalPart))
            {
                return false;
            }

            if (!checkOnly)
            {
                // Upper-casing lets lower-case input such as "%qx4.1" set the same area code as
                // "%QX4.1". The size letter is not stored; IecAddressFormat derives it again from
                // the module.
                switch (value.Substring(0, 2).ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case "%M":
                        ((IDataElement)iec).SubElements[0].Value = "1";
                        break;
                    case "%I":
                        ((IDataElement)iec).SubElements[0].Value = "2";
                        break;
                    case "%Q":
                        ((IDataElement)iec).SubElements[0].Value = "3";
                        break;
                }

                // Writes the integer part to SubElements[1] and the tenth-digit to SubElements[2];
                // "%MX10.3" stores "1", "10" and "3", and "%QW7" stores "3", "7" and "0".
                decimal addressForSetting = ExtractAddressValue(value);

                ((IDataElement)iec).SubElements[1].Value = Math.Truncate(addressForSetting).ToString(System.Globalization.CultureInfo.InvariantCulture);
                ((IDataElement)iec).SubElements[2].Value = Math.Truncate(10m * (addressForSetting - Math.Truncate(addressForSetting))).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return true;
        }

        /// <summary>
        /// Gets the value of an IEC address from the string.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <returns>The address.</returns>
        public static decimal ExtractAddressValue(string value)
        {
            // Null, empty or non-matching text gives zero, so a zero result cannot be told apart
            // from a real address 0.
            if (!String.IsNullOrEmpty(value))
            {
                System.Text.RegularExpressions.Match addressMatch = IecAddressRegex.Match(value);

                if (addressMatch.Success)
                {
                    decimal decimalResult;

                    // NumberStyles.Float with the invariant culture accepts the dotted bit form,
                    // so "%IX3.5" returns 3.5 regardless of the machine's decimal separator.
                    if (decimal.TryParse(
                        addressMatch.Groups[1].Value,
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out decimalResult))
                    {
                        return decimalResult;
                    }
                }
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Scans the current solution for the next unused MODBUS use address
        /// for the given device. Verifies also configurations.
        /// </summary>
        /// <param name="deviceAdded">The new device.</param>
        /// <returns>The next unused MODBUS address, MW4096 at worst.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static IecVariable GetNextIECAddress(IDeviceObject deviceAdded)
        {
            // With no primary project there is no address to compute and null is returned instead
            // of the default.
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project == null)
            {
                return null;
            }

            int projectHandle = project.Handle;

            // Default result: the first address after the modbus internal area (normally MW4096)
            IecVariableRange resultRange = new IecVariableRange(String.Format(System.Globalization.CultureInfo.InvariantCulture, "%QB{0}", ModbusStartAddress), 0);
            // Both the running result and the fallback range start as a byte output at the
            // allocation start. The result only moves forward from here, so with no other devices
            // it stays at, for example, "%QB4096".
            IecVariable result = new IecVariable(String.Format(System.Globalization.CultureInfo.InvariantCulture, "%QB{0}", ModbusStartAddress));

            IEnumerable<Configuration> configurations = Configuration.GetAvailableConfigurations(projectHandle);
            int iTotalObjects = SystemInstances.ObjectMgr.GetAllObjects(projectHandle).Length;
            int iCount = 0;
            // Sized by the project's object count; slots past iCount stay null and the second pass
            // skips them.
            MODBUSNextIECAddress[] ModuleChain = new MODBUSNextIECAddress[iTotalObjects];
            List<IecVariableRef> IecVariablesList = new List<IecVariableRef>();

            foreach (Configuration c in configurations)
            {
                foreach (DeviceDataBase device in c)
                {
                    // Collects every Modbus device in every configuration except the one being
                    // placed, so its own current addresses never push the result forward.
                    if (device.DeviceObject != null && ModbusHelper.IsModbus(device.DeviceObject) && ((IObject)deviceAdded).MetaObject.ObjectGuid != ((IObject)device.DeviceObject).MetaObject.ObjectGuid)
                    {
                        ModuleChain[iCount] = new MODBUSNextIECAddress();
                        ModuleChain[iCount].DeviceDataBaseInstance = device;
                        ModuleChain[iCount].DeviceObjToRead = device.DeviceObject;
                        ModuleChain[iCount].DeviceVariableRef = device;
                        SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, ((IObject)device.DeviceObject).MetaObject.ObjectGuid);
                        IDeviceInclusionCheck idvc = ModuleChain[iCount].DeviceVariableRef as IDeviceInclusionCheck;

                        if (idvc != null)
                        {
                            // Only devices that implement IDeviceInclusionCheck and agree to be
                            // included contribute IEC variable references. Other devices still
                            // join the chain and are read in the second pass.
                            if (idvc.IncludeDevice())
                            {
                                foreach (IecVariableRef iecRef in ModuleChain[iCount].DeviceVariableRef.GetAllIecVariables())
                                {
                                    Guid objectIDModbus = iecRef.ObjectIdModbus;
                                    ModbusMappingData ModbusMapping = new ModbusMappingData();

                                    // Searches all configurations that hold the mapping object and
                                    // stops at the first one where it resolves to
                                    // ModbusMappingData. If none resolves, the variable is null
                                    // and the reference is kept unchanged below.
                                    foreach (Configuration c2 in Configuration.FindConfigurationsForDevice(objectIDModbus, projectHandle, null))
                                    {
                                        ModbusMapping = c2.GetDevice(objectIDModbus) as ModbusMappingData;

                                        if (ModbusMapping != null)
                                        {
                                            break;
                                        }
                                    }

                                    // Mask-write holding register mappings are stored with a range
                                    // of count 2 starting at the original start address. The other
                                    // fields are copied, and that widened range is what the
                                    // address matching below sees.
                                    if (ModbusMapping != null && ModbusMapping.DataType == ModbusDataType.HoldingRegister && ModbusMapping.FunctionType == ModbusFunctionType.MaskWrite)
                                    {
                                        IecVariable TempFirstAddress;

                                        TempFirstAddress = IecVariable.SafeAdd(iecRef.Range.Start, 0);
                                        IecVariableRange TempRange = new IecVariableRange(TempFirstAddress.Location, TempFirstAddress.Size, TempFirstAddress.Address, 2);

                                        IecVariableRef newIecRef = new IecVariableRef(TempRange, iecRef.Access, iecRef.ShareRead, iecRef.ShareWrite, iecRef.ObjectId, iecRef.ObjectIdModbus, iecRef.ObjectName, iecRef.FieldName);
                                        IecVariablesList.Add(newIecRef);
                                    }
                                    else
                                    {
                                        IecVariablesList.Add(iecRef);
                                    }
                                }
                            }
                        }

                        iCount++;
                    }
                }
            }

            // Second pass: for each collected device still present in the project, examine every
            // host parameter on every connector and push the result past any range that ends at or
            // beyond it.
            foreach (MODBUSNextIECAddress device in ModuleChain)
            {
                // ignore empty device (case in offline)
                if (device == null)
                {
                    continue;
                }

                Guid deviceGuid = ((IObject)device.DeviceObjToRead).MetaObject.ObjectGuid;
                if (SystemInstances.ObjectMgr.ExistsObject(projectHandle, deviceGuid))
                {
                    foreach (IConnector c in device.DeviceObjToRead.Connectors)
                    {
                        // loop over all connectors
                        foreach (IParameter iecParam in c.HostParameterSet)
                        {
                            IParameter10 param = iecParam as IParameter10;

                            // loop over all its parameters
                            if (iecParam.ChannelType == ChannelType.Output ||
                                (iecParam.ChannelType == ChannelType.None && iecParam.Id == 4 && param.ParamType == "localTypes:TYPE_IECVAR_MAPPING_RANGE") ||
                                (iecParam.ChannelType == ChannelType.None && iecParam.Id == 5 && param.ParamType == "localTypes:TYPE_IEC_VAR") ||
                                (iecParam.ChannelType == ChannelType.None && iecParam.Id == 8 && param.ParamType == "localTypes:TYPE_IEC_VAR"))
                            {
                                // Manually assigned addresses are taken directly from the I/O
                                // mapping; automatic ones go to the else branch, which relies on
                                // the collected references.
                                if (!String.IsNullOrEmpty(((IDataElement)iecParam).IoMapping.IecAddress) && !((IDataElement)iecParam).IoMapping.AutomaticIecAddress)
                                {
                                    if (iecParam.Id == 2)
                                    {
                                        // Id 2 parameters are treated as a bit range that starts
                                        // at bit 0 of the mapped address and spans the parameter's
                                        // bit size.
                                        resultRange = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", new IecVariable(((IDataElement)iecParam).IoMapping.IecAddress).Address.ToString(CultureInfo.InvariantCulture)), Convert.ToInt32(((IDataElement)iecParam).GetBitSize()));
                                    }
                                    else
                                    {
                                        // Other manual parameters span from their address for a
                                        // count that CoDeSysDeviceHelper.GetCountRange derives
                                        // from the bit size.
                                        resultRange = new IecVariableRange(
                                            new IecVariable(((IDataElement)iecParam).IoMapping.IecAddress),
                                            CoDeSysDeviceHelper.GetCountRange(new IecVariable(((IDataElement)iecParam).IoMapping.IecAddress), ((IDataElement)iecParam).GetBitSize()));
                                    }

                                    // A range ending before the current result does not move it,
                                    // so the order in which devices are visited does not lower the
                                    // result.
                                    if (resultRange.HasValidEnd && resultRange.End.Address >= result.Address)
                                    {
                                        // Advances past the end by 8 when the end is a bit address
                                        // and by 1 otherwise, so the next address starts after the
                                        // occupied range.
                                        if (resultRange.End.IsBit)
                                        {
                                            result = IecVariable.SafeAdd(resultRange.End, 8);
                                        }
                                        else
                                        {
                                            result = IecVariable.SafeAdd(resultRange.End, 1);
                                        }
                                    }
                                }
                                else
                                {
                                    // Automatic Id 3 parameters below the end address become a bit
                                    // range, like Id 2 above. That range only affects the result
                                    // through the bit check at the end of this branch.
                                    if (!string.IsNullOrEmpty(((IDataElement)iecParam).IoMapping.IecAddress) && ExtractAddressValue(((IDataElement)iecParam).IoMapping.IecAddress) < _modbusEndAddress && iecParam.Id == 3)
                                    {
                                        resultRange = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", new IecVariable(((IDataElement)iecParam).IoMapping.IecAddress).Address.ToString(CultureInfo.InvariantCulture)), Convert.ToInt32(((IDataElement)iecParam).GetBitSize()));
                                    }

                                    // Automatic Id 4, 5 and 8 parameters carry their address as a
                                    // number, which is matched against the start of each collected
                                    // reference.
                                    if (iecParam.Id == 4 || iecParam.Id == 5 || iecParam.Id == 8)
                                    {
                                        foreach (IecVariableRef iecRef in IecVariablesList)
                                        {
                                            long Address = 0;

                                            if (((IDataElement)iecParam).HasSubElements)
                                            {
                                                // The address is read from SubElements[1] when
                                                // present, otherwise from Value; Convert throws a
                                                // FormatException if either is not numeric text.
                                                Address = Convert.ToInt64(((IDataElement)iecParam).SubElements[1].Value, CultureInfo.InvariantCulture);
                                            }
                                            else
                                            {
                                                Address = Convert.ToInt64(((IDataElement)iecParam).Value, CultureInfo.InvariantCulture);
                                            }

                                            // A reference counts only if it starts exactly at this
                                            // parameter's address and ends at or beyond the
                                            // current result.
                                            if (iecRef.Range.Start.Address == Address && iecRef.Range.End.Address >= result.Address)
                                            {
                                                // References that belong to the device being placed
                                                // are ignored, so its earlier allocation does not
                                                // count as occupied.
                                                if (iecRef.Range.End.IsBit && ((IObject)deviceAdded).MetaObject.ObjectGuid != iecRef.ObjectIdModbus)
                                                {
                                                    result = IecVariable.SafeAdd(iecRef.Range.End, 8);
                                                }
                                                else if (((IObject)deviceAdded).MetaObject.ObjectGuid != iecRef.ObjectIdModbus)
                                                {
                                                    result = IecVariable.SafeAdd(iecRef.Range.End, 1);
                                                }
                                            }
                                        }
                                    }

                                    // resultRange can still hold a range from an earlier parameter
                                    // when this branch did not build a new one. Only a bit-sized
                                    // end moves the result here.
                                    if (resultRange.HasValidEnd && resultRange.End.Address >= result.Address && resultRange.End.IsBit)
                                    {
                                        result = IecVariable.SafeAdd(resultRange.End, 8);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified device is modbus meta object stub.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>
        ///   <c>true</c> if the specified mos is a modbus device; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsModbus(IDeviceObject device)
        {
            // Classification by identification type only: RTU master or slave and Ethernet client
            // or server count, while modules under them do not. IsModbusSubmodule covers those.
            return device.DeviceIdentification.Type == IDTypeRTUMaster ||
                device.DeviceIdentification.Type == IDTypeRTUSlave ||
                device.DeviceIdentification.Type == IDTypeEthClient ||
                device.DeviceIdentification.Type == IDTypeEthServer;
        }

        /// <summary>
        /// Returns true if the device is an Extension of a modbus device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>True if the device is a modbus extension.</returns>
        public static bool IsModbusSubmodule(IDeviceObject device)
        {
            // Root objects have no parent and so cannot be Modbus submodules.
            if (((IObject)device).MetaObject.ParentObjectGuid.Equals(Guid.Empty))
            {
                return false;
            }

            // Loads the parent in full to read its device id; a parent that is not a device object
            // gives false.
            IDeviceObject parent = SystemInstances.ObjectMgr.GetObjectToRead(((IObject)device).MetaObject.ProjectHandle, ((IObject)device).MetaObject.ParentObjectGuid).Object as IDeviceObject;

            return parent != null && ModbusDataBase.IsModbusDeviceId(parent.DeviceIdentification.Id);
        }

        /// <summary>
        /// Determines whether the device represented by the meta object stub is a modbus module.
        /// </summary>
        /// <param name="mos">The mos.</param>
        /// <returns>
        ///   <c>true</c> if [is modbus submodule] [the specified mos]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsModbusSubmodule(IMetaObjectStub mos)
        {
            // Same check as the device overload, but it starts from a stub, so the child itself is
            // never loaded.
            if (mos.ParentObjectGuid.Equals(Guid.Empty))
            {
                return false;
            }

            IDeviceObject parent = SystemInstances.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ParentObjectGuid).Object as IDeviceObject;

            return parent != null && ModbusDataBase.IsModbusDeviceId(parent.DeviceIdentification.Id);
        }

        /// <summary>
        /// Verifies that all master tasks devices are attached to a serial module or an ethernet module.
        /// Removes master tasks devices otherwise.
        /// </summary>
        /// <param name="project">The project to verify.</param>
        public static void VerifyAndRemoveOrphanModbusTasks(IProject project)
        {
            // Collects the Ethernet server and client Modbus devices connected to the CPU, then
            // adds the serial modules found by the recursive search. The combined list and the
            // CPU's target device stub go to CpuDataBase.UpdateModbusTasks.
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            List<IDeviceObject> modules = new List<IDeviceObject>(CpuDataBase.GetConnectedModbusDevicesByCategory(((IObject)cpu).MetaObject, IDTypeEthServer, IDTypeEthClient));
            modules.AddRange(CpuDataBase.GetConnectedDevicesRecursive(SerialModuleType, true, ((IObject)cpu).MetaObject));
            IMetaObjectStub targetMOS = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, ((IObject)cpu).MetaObject.ObjectGuid);
            CpuDataBase.UpdateModbusTasks(modules, targetMOS);
        }

        /// <summary>
        /// Compares Id, Type and Version but not the module id, so any module of the same device
        /// description matches its parent identification.
        /// </summary>
        private static bool AreEqual(IDeviceIdentification ident1, IDeviceIdentification ident2)
        {
            return ident1.Id == ident2.Id && ident1.Type == ident2.Type && ident1.Version == ident2.Version;
        }
    }
}
