using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.Extensions;
using CodeObject;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Modbus;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    /// <summary>
    /// Class that represents the Modbus mapping data.
    /// </summary>
    [Serializable]
    public class ModbusMappingData : ModbusCommonData, IVerifiableOnCompilation
    {
        /// <summary>
        /// The modbus mapping coil module id.
        /// </summary>
        public const string CoilModuleId = "0";

        /// <summary>
        /// The modbus mapping holding register module id.
        /// </summary>
        public const string HoldingRegisterModuleId = "1";

        /// <summary>
        /// The modbus mapping input status module id.
        /// </summary>
        public const string InputStatusModuleId = "2";

        /// <summary>
        /// The modbus mapping input register module id.
        /// </summary>
        public const string InputRegisterModuleId = "3";

        /// <summary>
        /// The modbus device module id.
        /// </summary>
        public const string ModbusDeviceModuleId = "4";

        /// <summary>
        /// Communication status byte size.
        /// </summary>
        public const int CommStatusByteSize = 8;

        /// <summary>
        /// Modbus allocation address defalt start address.
        /// </summary>
        private const int DefaultModbusAllocationStartAddress = 4096;

        /// <summary>
        /// The device target section name.
        /// </summary>
        private const string MasterToolTargetSectionName = "mastertool_configuration";

        /// <summary>
        /// The Modbus allocation start address key.
        /// </summary>
        private const string ModbusAllocationStartAddress = "modbus_allocation_start_addr";

        /// <summary>
        /// Mapping name format.
        /// </summary>
        private const string MappingNameFormat = "{0}_Mapping_{1:000}";

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusMappingData"/> class.
        /// </summary>
        public ModbusMappingData()
        {
            // Empty Code.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusMappingData"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public ModbusMappingData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
            // Empty Code.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusMappingData"/> class.
        /// </summary>
        /// <param name="device">The device object.</param>
        public ModbusMappingData(IDeviceObject device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets the DeviceId.
        /// </summary>
        [XmlIgnore]
        public override string DeviceId
        {
            // A mapping takes the device id of its parent when that parent is a ModbusDataBase, so
            // the master/client checks elsewhere in this class compare the parent's id rather than
            // the mapping's own.
            get
            {
                ModbusDataBase dataBase = ParentDevice as ModbusDataBase;
                if (dataBase == null)
                {
                    // Falls back to the module's own identification id. This also happens when
                    // ParentDevice is null because no Configuration or parent id is set.
                    return DeviceObject.DeviceIdentification.Id;
                }

                return dataBase.DeviceId;
            }
        }

        /// <summary>
        /// Gets the module Id.
        /// </summary>
        [XmlIgnore]
        public string ModuleId
        {
            get
            {
                // Both null guards return an empty string, and an empty string matches none of the
                // module id constants. DataType then yields None and IsModbusDevice yields false
                // instead of throwing.
                if (DeviceObject == null)
                {
                    return string.Empty;
                }

                var moduleIdentification = DeviceObject.DeviceIdentification as IModuleIdentification;
                if (moduleIdentification == null)
                {
                    return string.Empty;
                }

                return moduleIdentification.ModuleId;
            }
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        [XmlIgnore]
        public ModbusDataType DataType
        {
            get
            {
                // Matches the module id constants in ordinal order of the switch. For example "1"
                // gives HoldingRegister and "2" gives InputStatus. The device module id "4", an
                // empty id and any unknown id all give None.
                switch (this.ModuleId)
                {
                    case CoilModuleId:
                        return ModbusDataType.Coil;
                    case HoldingRegisterModuleId:
                        return ModbusDataType.HoldingRegister;
                    case InputRegisterModuleId:
                        return ModbusDataType.InputRegister;
                    case InputStatusModuleId:
                        return ModbusDataType.InputStatus;
                    default:
                        return ModbusDataType.None;
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent device.
        /// </summary>
        [XmlIgnore]
        public DeviceDataBase ParentDevice
        {
            get
            {
                // Null is returned until both a configuration and a parent id are present. Once
                // they are, the device is looked up in Configuration by the parent guid held in
                // the device's meta object.
                if (this.Configuration == null || this.ParentUniqueId == Guid.Empty)
                {
                    return null;
                }

                return this.Configuration.GetDevice(this.DeviceObject.MetaObject.ParentObjectGuid);
            }

            // Only the parent's unique id is stored. Assigning null stores Guid.Empty, which makes
            // the getter return null again.
            set { this.ParentUniqueId = value != null ? value.UniqueId : Guid.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether is Modbus device.
        /// </summary>
        [XmlIgnore]
        public override bool IsModbusDevice => ModbusDeviceModuleId.Equals(this.ModuleId, StringComparison.Ordinal);

        /// <summary>
        /// Gets or sets the maximum simultaneous requests.
        /// </summary>
        [XmlIgnore]
        public int MaxSimultaneousRequests
        {
            get
            {
                // Only the Modbus device module (id "4") carries this value, in connector
                // parameter 5 of its first connector. Mapping modules report -1, and a missing or
                // non-integer value also gives -1. For example, a stored "8" returns 8.
                if (this.IsModbusDevice)
                {
                    IConnector connector = this.DeviceObject.Connectors[0];
                    const long ParameterId = 5;

                    IParameter6 parameter = ParameterHelper.GetConnectorParameter(ParameterId, connector);
                    int value;
                    if (parameter == null || !int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    {
                        return -1;
                    }

                    return value;
                }

                return -1;
            }

            set
            {
                // Assignments to mapping modules are ignored. For a device module the number is
                // stored as an invariant-culture string, which the getter parses back with the
                // same culture.
                if (this.IsModbusDevice)
                {
                    IConnector connector = this.DeviceObject.Connectors[0];
                    const long ParameterId = 5;

                    IParameter6 parameter = ParameterHelper.GetConnectorParameter(ParameterId, connector);
                    parameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the mapping has a 'read-only' restriction for the variable.
        /// </summary>
        [XmlIgnore]
        public bool ReadOnly
        {
            get
            {
                // Only coil ("0") and holding register ("1") modules carry this flag, in connector
                // parameter 11. Every other module type is reported as not read-only.
                if (this.ModuleId == CoilModuleId || this.ModuleId == HoldingRegisterModuleId)
                {
                    const long ReadOnlyParameterId = 11;
                    IParameter6 parameter = ParameterHelper.GetConnectorParameter(
                                                ReadOnlyParameterId,
                                                this.DeviceObject.Connectors[0]);
                    bool value;
                    // bool.TryParse accepts "True" or "false" in any letter case. A missing or
                    // unparsable value is treated as false rather than failing.
                    if (parameter == null || !bool.TryParse(parameter.Value, out value))
                    {
                        return false;
                    }

                    return value;
                }

                return false;
            }

            set
            {
                if (this.ModuleId == CoilModuleId || this.ModuleId == HoldingRegisterModuleId)
                {
                    const long ReadOnlyParameterId = 11;
                    IParameter6 parameter = ParameterHelper.GetConnectorParameter(
                                                ReadOnlyParameterId,
                                                this.DeviceObject.Connectors[0]);
                    // bool.ToString writes "True" or "False", which the getter's bool.TryParse
                    // reads back.
                    parameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets the function type.
        /// </summary>
        [XmlIgnore]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusFunctionType FunctionType
        {
            get
            {
                // The same two ids accepted by IsModbusMasterOrClient. For any other DeviceId the
                // type is Unknow, so non-master/client mappings never report Read, Write or
                // ReadWrite.
                if (this.DeviceId == "1026 F004" || this.DeviceId == "1026 F002")
                {
                    const long ParameterId = 2;
                    // Connector parameter 2 on ChildConnector holds a numeric ModbusFunction code,
                    // and ModbusHelper maps it to a broader function type. The value must parse as
                    // a number, or int.Parse throws.
                    var function = (ModbusFunction)int.Parse(
                        ParameterHelper.GetConnectorParameter(ParameterId, this.ChildConnector).Value,
                        NumberStyles.Number,
                        CultureInfo.InvariantCulture);
                    return ModbusHelper.GetModbusFunctionType(function);
                }

                return ModbusFunctionType.Unknow;
            }
        }

        /// <summary>
        /// Gets the size of the module.
        /// </summary>
        public int Size
        {
            get
            {
                // Size is read from the first connector, while FunctionType reads ChildConnector.
                IConnector connector = this.DeviceObject.Connectors.GetFirstConnector();

                bool isModbusMasterOrClient = this.IsModbusMasterOrClient(this.DeviceId);
                bool isRead = this.FunctionType == ModbusFunctionType.Read;
                bool isWrite = this.FunctionType == ModbusFunctionType.Write || this.FunctionType == ModbusFunctionType.MaskWrite;

                long parameter;
                // Chooses the length parameter by role and function. A master/client Read uses
                // parameter 4, and a Write or MaskWrite uses parameter 7. A non-master/client
                // always falls into the third branch and uses parameter 3, because its
                // FunctionType is Unknow and so isRead is false.
                if (isModbusMasterOrClient && isRead)
                {
                    // Modbus function type read size.
                    parameter = 4;
                }
                else if (isModbusMasterOrClient && isWrite)
                {
                    // Modbus function type write size.
                    parameter = 7;
                }
                else if (!isModbusMasterOrClient && !isRead)
                {
                    // Modbus slave size in write mode.
                    parameter = 3;
                }
                else
                {
                    // Only master/client mappings whose function type is neither Read, Write nor
                    // MaskWrite (for example ReadWrite) reach here. Their size is the sum of both
                    // lengths, so read length 10 plus write length 6 gives 16.
                    return this.GetReadWriteFunctionTypeSize(connector);
                }

                // The chosen parameter must exist and hold an integer, or this line throws.
                return int.Parse(ParameterHelper.GetConnectorParameter(parameter, connector).Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the slave address.
        /// </summary>
        [XmlIgnore]
        public int SlaveAddress => int.Parse(this.GetParameter(0).Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Gets the destination IP.
        /// </summary>
        [XmlIgnore]
        public string DestinationIp
        {
            get
            {
                // Connector parameter 3 is fetched through GetParameter, and an absent parameter
                // gives an empty string.
                IParameter9 parameter = this.GetParameter(3);
                if (parameter == null)
                {
                    return string.Empty;
                }

                return parameter.Value;
            }
        }

        /// <summary>
        /// Gets the TCP port.
        /// </summary>
        [XmlIgnore]
        public int TcpPort
        {
            get
            {
                // Parameter 4 is parsed with the current culture. A missing or non-integer value
                // gives 0 instead of throwing.
                IParameter9 parameter = this.GetParameter(4);
                int result;
                if (parameter == null || !int.TryParse(parameter.Value, out result))
                {
                    return 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the Polling.
        /// </summary>
        [XmlIgnore]
        public int Poling
        {
            get
            {
                // Parameter 9 follows the same rule: a missing or non-integer value reads as 0.
                IParameter9 parameter = this.GetParameter(9);
                int result;
                if (parameter == null || !int.TryParse(parameter.Value, out result))
                {
                    return 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets th time out.
        /// </summary>
        [XmlIgnore]
        public int TimeOut
        {
            get
            {
                // Parameter 1 follows the same rule: a missing or non-integer value reads as 0.
                IParameter9 parameter = this.GetParameter(1);
                int result;
                if (parameter == null || !int.TryParse(parameter.Value, out result))
                {
                    return 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the diagnostic information for the mapping.
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // For mapping modules the range is rebuilt on every read from the stored
                // CommunicationStatus address and DiagInfoSize bytes. Only device modules keep a
                // stored range in the base class.
                if (!this.IsModbusDevice)
                {
                    return DeviceHelper.MakeDiagAddress(this.CommunicationStatus, this.DiagInfoSize);
                }

                return base.DiagInfo;
            }

            set
            {
                // This mirrors the getter. Device modules store the whole range in the base class.
                // Mapping modules keep only the start address in parameter 10, because the size is
                // recomputed from DiagInfoSize. value must be non-null on that path.
                if (this.IsModbusDevice)
                {
                    base.DiagInfo = value;
                    return;
                }

                this.CommunicationStatus = value.Start.Address;
            }
        }

        /// <summary>
        /// Gets the diagnostic information size.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                string id = this.DeviceId;

                bool isSlaveSerial        = id == "1026 F003";
                bool isMasterSerial       = id == "1026 F004";
                bool isSlaveEthernet      = id == "1026 F001";
                bool isMasterEthernet     = id == "1026 F002";

                // A zero size covers two cases. One is a mapping whose DeviceId is "1026 F001" or
                // "1026 F003" (the id used by ModbusRtuSlaveData). The other is a device module
                // whose DeviceId is "1026 F002" or "1026 F004" (the id used by
                // ModbusRtuMasterData). For example, a mapping under an F004 parent gets 8 bytes,
                // and an F003 mapping gets 0.
                if ((!this.IsModbusDevice && (isSlaveEthernet || isSlaveSerial)) || (this.IsModbusDevice && (isMasterEthernet || isMasterSerial)))
                {
                    return 0;
                }

                return CommStatusByteSize;
            }
        }

        /// <summary>
        /// Gets or sets the communication status.
        /// </summary>
        [XmlIgnore]
        public int CommunicationStatus
        {
            get
            {
                const long StatusParameterId = 10;
                // Connector parameter 10 on ChildConnector holds the byte offset of the diagnostic
                // area, which GetAllIecVariables turns into a %QB address.
                IParameter6 diagInfoParameter = ParameterHelper.GetConnectorParameter(StatusParameterId, this.ChildConnector);
                if (diagInfoParameter != null)
                {
                    int diagInfo;
                    // Parsed with the invariant culture. A missing or non-integer value reads as
                    // offset 0.
                    if (!int.TryParse(diagInfoParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out diagInfo))
                    {
                        return 0;
                    }

                    return diagInfo;
                }

                return 0;
            }

            set
            {
                const long StatusParameterId = 10;
                IParameter6 diagInfoParameter = ParameterHelper.GetConnectorParameter(StatusParameterId, this.ChildConnector);
                // The write is skipped without error when the parameter is absent, so a later read
                // still returns 0.
                if (diagInfoParameter != null)
                {
                    diagInfoParameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Adjust name according to parent.
        /// </summary>
        public void AdjustNameAccordingToParent()
        {
            // Expects ParentDevice to be non-null and its name to be non-empty, since Substring on
            // an empty name throws.
            string parentName = this.ParentDevice.DeviceObject.MetaObject.Name;
            // Removes exactly one trailing underscore so the format's own separator is not
            // doubled. For example, "MODBUS_" becomes "MODBUS", while "MODBUS__" becomes
            // "MODBUS_".
            parentName = parentName.Substring(parentName.Length - 1) == "_" ? parentName.Substring(0, parentName.Length - 1) : parentName;
            // MappingIndex is padded to three digits. Parent "MODBUS_" with index 3 yields
            // "MODBUS_Mapping_003".
            string nameText = string.Format(CultureInfo.InvariantCulture, MappingNameFormat, parentName, this.MappingIndex);
            this.Rename(nameText);
        }

        /// <summary>
        /// Sets the initial iec address.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void SetInitialIecAddress()
        {
            // Master/client mappings receive one address per IEC direction listed by ModbusHelper
            // for this DataType. A read address goes into parameter 5 and a write address into
            // parameter 8.
            if (this.DeviceId == "1026 F004" || this.DeviceId == "1026 F002")
            {
                foreach (ModbusFunctionType functionType in ModbusHelper.GetModbusIecParameterTypes(this.DataType))
                {
                    IParameter parameter = null;
                    string address       = string.Empty;

                    switch (functionType)
                    {
                        case ModbusFunctionType.Read:
                            parameter = this.GetParameter(5);
                            address   = this.GetNextIECAddress(iecRead: true);
                            break;
                        case ModbusFunctionType.Write:
                            parameter = this.GetParameter(8);
                            address   = this.GetNextIECAddress(iecRead: false);
                            break;
                        default:
                            // Function types other than Read and Write are skipped here. Otherwise
                            // a null parameter and an empty address would be passed on.
                            continue;
                    }

                    // Each address is computed with the mapping's own DataType, so its size letter
                    // matches the module type.
                    ModbusHelper.TryParseIecString(parameter, address, false);
                }
            }
            else
            {
                // Other mappings hold a single plain number in parameter 4, always taken from the
                // next write (%Q) address, because those mappings are only counted in the write
                // direction.
                const long AddressParameter = 4;
                IParameter9 addressParameter = this.GetParameter(AddressParameter);

                // The numeric part of the formatted address is rendered and reparsed in the
                // invariant culture, so a decimal separator never depends on the user's locale.
                decimal value = decimal.Parse(ModbusHelper.ExtractAddressValue(this.GetNextIECAddress(iecRead: false)).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                bool isInteger = value % decimal.One == decimal.Zero;

                // Whole numbers are written without a fractional part. A value of 4096.0 becomes
                // "4096", while 4096.3 stays "4096.3".
                addressParameter.Value = isInteger ? ((int)value).ToString(CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Get modbus start address from reference stub.
        /// </summary>
        /// <param name="referenceStub">The reference object stub.</param>
        /// <returns>Modbus allocation start address from target settings.</returns>
        public int GetModbusStartAddressFrom(IMetaObjectStub referenceStub)
        {
            // Looks up the target device that owns the given stub and reads the allocation start
            // address from its target settings.
            var value = TargetDevice.GetTargetSetting(
                AP.NextoSystem.GetTargetDeviceFrom(referenceStub).To<IDeviceObject>(false).DeviceIdentification,
                ModbusMappingData.MasterToolTargetSectionName,
                ModbusMappingData.ModbusAllocationStartAddress);
            if (value != null)
            {
                // A setting that is present must be an integer, or int.Parse throws. When the
                // setting is absent the fixed default of 4096 is returned.
                return int.Parse(value.ToString(), CultureInfo.InvariantCulture);
            }

            return ModbusMappingData.DefaultModbusAllocationStartAddress;
        }

        /// <summary>
        /// Gets read write function type size.
        /// </summary>
        /// <param name="connector">The connector object.</param>
        /// <returns>The read write funtion type size.</returns>
        public int GetReadWriteFunctionTypeSize(IConnector connector)
        {
            // Both lengths must exist and parse as integers. Read length 10 and write length 6
            // give 16.
            int readDataLength = int.Parse(ParameterHelper.GetConnectorParameter(4, connector).Value, CultureInfo.InvariantCulture);
            int writeDataLength = int.Parse(ParameterHelper.GetConnectorParameter(7, connector).Value, CultureInfo.InvariantCulture);
            return readDataLength + writeDataLength;
        }

        /// <summary>
        /// gets next IEC address.
        /// </summary>
        /// <param name="iecRead">True, if it is an IEC read address, otherwise false for an IEC write address.</param>
        /// <param name="dataType">Indicates the Modbus data type.</param>
        /// <returns>The next iec address.</returns>
        public string GetNextIECAddress(bool iecRead, ModbusDataType dataType)
        {
            // Identifies mapping modules: those with a module identification whose id is anything
            // but the device module id "4". Identifications without a module id are not mappings.
            bool IsModbusMapping(IDeviceObject devObject)
            {
                var m = devObject.DeviceIdentification as IModuleIdentification;
                if (m == null)
                {
                    return false;
                }

                return !"4".Equals(m.ModuleId, StringComparison.Ordinal);
            }

            // ReadWrite counts as a read function here. Elsewhere in this method ReadWrite is also
            // accepted for the write direction.
            bool IsReadFuncionType(ModbusFunctionType functionType)
            {
                if (functionType == ModbusFunctionType.Read || functionType == ModbusFunctionType.ReadWrite)
                {
                    return true;
                }

                return false;
            }

            int GetMappingByteSize(ModbusMappingInfo mappingInfo)
            {
                // Coil lengths are counted in bits and rounded up to whole bytes. For example,
                // length 10 gives 10 / 8 = 1 with remainder 2, so 2 bytes.
                if (mappingInfo.IsCoil)
                {
                    const int BitsPerByte = 8;
                    int mappingSize = mappingInfo.Length / BitsPerByte;
                    if (mappingInfo.Length % BitsPerByte != 0)
                    {
                        // Add 1 byte if there is an remainder.
                        return mappingSize + 1;
                    }

                    return mappingSize;
                }

                // Mapping is an Holding or Input Register.
                const int WordsPerByte = 2;
                // Register lengths are counted in 16-bit registers, so length 10 occupies 20
                // bytes.
                return mappingInfo.Length * WordsPerByte;
            }

            // Captured by the local functions below so that every parse uses the invariant
            // culture.
            CultureInfo culture = CultureInfo.InvariantCulture;

            IMetaObjectStub app = global::CodeObject.Finder.GetActiveApplication();
            // The scan starts from the allocation start address, so the result is never below it
            // even when no mappings exist.
            int nextIecAddress = this.GetModbusStartAddressFrom(app);

            bool ShouldConsiderDeviceMapping(IDeviceObject devObject, bool isMasterOrClient)
            {
                if (isMasterOrClient)
                {
                    const long FunctionTypeParameterId = 2;
                    IConnector deviceConnector = devObject.Connectors.GetFirstConnector();
                    ModbusFunctionType functionType = ModbusHelper.GetModbusFunctionType((ModbusFunction)int.Parse(
                                                                                             ParameterHelper.GetConnectorParameter(
                                                                                                 FunctionTypeParameterId,
                                                                                                 deviceConnector).Value,
                                                                                             culture));
                    return functionType == ModbusFunctionType.ReadWrite || iecRead == IsReadFuncionType(functionType);
                }

                // Other mappings are only counted when computing a write (%Q) address.
                return !iecRead;
            }

            ModbusMappingInfo GetMappingInfo(IDeviceObject devObject, bool isMasterOrClient)
            {
                IConnector connector = devObject.Connectors.GetFirstConnector();

                long addressParameter, lengthParameter;
                // Selects which parameters hold the offset and length. A master/client read uses
                // 5/4, a master/client write uses 8/7, and any other write uses 4/3.
                if (iecRead && isMasterOrClient)
                {
                    addressParameter = 5;
                    lengthParameter = 4;
                }
                else if (!iecRead && isMasterOrClient)
                {
                    addressParameter = 8;
                    lengthParameter = 7;
                }
                else if (!iecRead && !isMasterOrClient)
                {
                    addressParameter = 4;
                    lengthParameter = 3;
                }
                else
                {
                    // Modbus slave does not support '.Read' operations.
                    return null;
                }

                const long DataTypeParameterId = 0;
                IParameter8 addressParam = ParameterHelper.GetConnectorParameter(addressParameter, connector);
                IParameter8 lengthParam = ParameterHelper.GetConnectorParameter(lengthParameter, connector);
                IParameter8 dataTypeParam = ParameterHelper.GetConnectorParameter(DataTypeParameterId, connector);

                return new ModbusMappingInfo
                {
                    Offset = GetAddressFromParameter(addressParam),
                    Length = int.Parse(lengthParam.Value, culture),
                    IsCoil = IsCoilDataType(dataTypeParam),
                };
            }

            int GetAddressFromParameter(IParameter param)
            {
                // A structured parameter keeps the numeric address in sub-element 1. A plain
                // parameter holds the number directly.
                if (!param.HasSubElements)
                {
                    return int.Parse(param.Value, culture);
                }

                const int AddressIndex = 1;
                return int.Parse(param.SubElements[AddressIndex].Value, culture);
            }

            bool IsCoilDataType(IParameter dataTypeParam)
            {
                const int CoilDataType = 1;
                const int DiscreteSignalDataType = 2;
                // Data type values 1 and 2 both mean a bit-sized mapping, so its length is
                // converted from bits, not registers.
                int dataTypeValue = int.Parse(dataTypeParam.Value, culture);
                return dataTypeValue == CoilDataType || dataTypeValue == DiscreteSignalDataType;
            }

            string FormatAddress()
            {
                char direction = iecRead ? 'I' : 'Q';
                char iecSize = ModbusHelper.GetIecSizeToModbusDataType(dataType);
                if (iecSize != 'X')
                {
                    // Uses the final value of the captured nextIecAddress, since FormatAddress
                    // runs after the loop. A read word address at 4120 yields "%IW4120".
                    return string.Format("%{0}{1}{2}", direction, iecSize, nextIecAddress);
                }

                // Bit-sized ('X') addresses need a bit index. A write at 4120 yields "%QX4120.0".
                return string.Format("%{0}{1}{2}.0", direction, iecSize, nextIecAddress);
            }

            #region Analyzing allocated Modbus mappings
            // Every PLC device in the active application is examined. If this mapping is already
            // in the application, its own current range is counted too.
            var plcDevices = global::CodeObject.Finder.GetPlcDevicesFrom(app);
            foreach (IMetaObjectStub plcDevice in plcDevices)
            {
                IDeviceObject deviceObj = plcDevice.To<IDeviceObject>(false);
                // Device modules and non-Modbus devices are filtered out, so only mapping modules
                // can raise the next address.
                bool isModDevice = ModbusDataBase.IsModbusDeviceId(deviceObj.DeviceIdentification.Id)
                                   && IsModbusMapping(deviceObj);
                if (!isModDevice)
                {
                    // Only considers Modbus mappings to calculate the next address.
                    continue;
                }

                bool isMasterOrClient = this.IsModbusMasterOrClient(deviceObj.DeviceIdentification.Id);
                if (ShouldConsiderDeviceMapping(deviceObj, isMasterOrClient))
                {
                        ModbusMappingInfo mappingInfo = GetMappingInfo(deviceObj, isMasterOrClient);
                        if (mappingInfo == null)
                        {
                            // A mapping that should not be considered for calculation
                            continue;
                        }

                        int mappingByteSize = GetMappingByteSize(mappingInfo);
                        // End address = offset + size in bytes. For example, a register mapping at
                        // 4096 with length 10 ends at 4116, and a coil mapping at 4200 with length
                        // 9 ends at 4202.
                        int mappingEndAddress = mappingInfo.Offset + mappingByteSize;

                        // Next address is the maximum Offset + currentMapping.Length
                        // of all addresses of the current direction, %I or %Q.
                        nextIecAddress = Math.Max(nextIecAddress, mappingEndAddress);
                }
            }
            #endregion

            return FormatAddress();
        }

        /// <summary>
        /// Gets all iec variables.
        /// </summary>
        /// <returns>The iec variable reference.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public override IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            // A lazy iterator: mappings and their parameters are read only when the caller
            // enumerates it. Each mapping always yields its diagnostic range first.
            foreach (ModbusMappingData map in this.GetMappings(false))
            {
                // The diagnostic area is reported as a read-only %QB range of CommStatusByteSize
                // (8) bytes starting at the mapping's CommunicationStatus offset. The attached
                // guid is the mapping's parent id.
                yield return new IecVariableRef(
                    new IecVariableRange(string.Format("%QB{0}", map.CommunicationStatus), CommStatusByteSize),
                    Access.Read,
                    ShareOption.None,
                    ShareOption.None,
                    this.ParentUniqueId,
                    map.ParentUniqueId,
                    map.MetaObject.Name,
                    Strings.ModbusMappingData_MappingDiagnosticsArea);

                // FunctionType is Unknow for mappings outside the master/client ids, so those
                // yield only the diagnostic range.
                ModbusFunctionType functionType = map.FunctionType;

                // ReadWrite mappings pass both checks and yield a read range and a write range.
                if (functionType.Equals(ModbusFunctionType.Read) || functionType.Equals(ModbusFunctionType.ReadWrite))
                {
                    // IEC read address is mandatory as it must be present for reading data.
                    yield return new IecVariableRef(
                        new IecVariableRange(ModbusHelper.IecToString(map.GetParameter(5)), int.Parse(map.GetParameter(4).Value)),
                        Access.Read,
                        ShareOption.Shared,
                        ShareOption.None,
                        this.ParentUniqueId,
                        map.MetaObject.ObjectGuid,
                        map.MetaObject.Name,
                        Strings.ModbusMappingData_ReadData);
                }

                if (functionType.Equals(ModbusFunctionType.Write) || functionType.Equals(ModbusFunctionType.MaskWrite) || functionType.Equals(ModbusFunctionType.ReadWrite))
                {
                    yield return new IecVariableRef(
                        new IecVariableRange(ModbusHelper.IecToString(map.GetParameter(8)), int.Parse(map.GetParameter(7).Value)),
                        Access.Write,
                        ShareOption.None,
                        ShareOption.Shared,
                        this.ParentUniqueId,
                        map.MetaObject.ObjectGuid,
                        map.MetaObject.Name,
                        Strings.ModbusMappingData_WriteData);
                }
            }
        }

        /// <summary>
        /// Verify mapping after compilation.
        /// </summary>
        /// <param name="verifier">Verifier interface that contains all the information.</param>
        /// <param name="afterCompile">Indicates input state.</param>
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // Only the pre-compile pass checks anything. After compilation this method has nothing
            // to verify.
            if (afterCompile)
            {
                return;
            }

            this.VerifyMappingsBroadcast(verifier);
        }

        /// <summary>
        /// Trigger called when the device is added.
        /// </summary>
        internal override void OnAdded()
        {
            // Device modules keep their own name, and only mapping modules are renamed after their
            // parent when added.
            if (!this.IsModbusDevice)
            {
                this.AdjustNameAccordingToParent();
            }
        }

        /// <summary>
        /// Determines whether [is modbus master or client] [the specified device identifier].
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>
        ///   <c>true</c> if [is modbus master or client] [the specified device identifier]; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsModbusMasterOrClient(string deviceId)
        {
            // Exact, case-sensitive match. "1026 F004" is the id that every ModbusRtuMasterData
            // constructor passes to its base.
            return deviceId == "1026 F004" || deviceId == "1026 F002";
        }

        /// <summary>
        /// Checks if the configuration is correct.
        /// </summary>
        /// <param name="verifier">Verification interface that contains all the information.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        private void VerifyMappingsBroadcast(IVerifier verifier)
        {
            const long BroadcastScanningParameterId = 0;
            string broadCastScanningEnabled = null;
            // Parameter 0 of the parent's child connector is read, so ParentDevice must be
            // non-null.
            var param = ParameterHelper.GetConnectorParameter(BroadcastScanningParameterId, this.ParentDevice.ChildConnector);
            if (param != null)
            {
                broadCastScanningEnabled = param.Value;
            }

            // The checks run only when the value is exactly "0". A missing parameter or any other
            // value skips them.
            if (broadCastScanningEnabled != null && broadCastScanningEnabled.Equals("0"))
            {
                // In that mode a mapping must be a coil or holding register. The function error is
                // reported only when the type is acceptable, so at most one error is raised per
                // mapping.
                if (this.DataType != ModbusDataType.Coil && this.DataType != ModbusDataType.HoldingRegister)
                {
                    // The error is attributed to the parent device's own parent id, not to the
                    // mapping.
                    verifier.NotifyError(this.ParentDevice.ParentUniqueId, Strings.ModbusMappingData_TypeError);
                }
                else if (this.FunctionType != ModbusFunctionType.Write && this.FunctionType != ModbusFunctionType.MaskWrite)
                {
                    verifier.NotifyError(this.ParentDevice.ParentUniqueId, Strings.ModbusMappingData_FunctionError);
                }
            }
        }

        /// <summary>
        /// Gets next IEC address.
        /// </summary>
        /// <param name="iecRead">True, if it is an IEC read address, otherwise false for an IEC write address.</param>
        /// <returns>The next iec address.</returns>
        private string GetNextIECAddress(bool iecRead)
        {
            // Uses this module's own DataType, so the size letter of the address matches the
            // mapping being addressed.
            return this.GetNextIECAddress(iecRead, this.DataType);
        }

        /// <summary>
        /// Internal class used to represent the mapping information.
        /// </summary>
        private class ModbusMappingInfo
        {
            /// <summary>
            /// Gets or sets the mapping offset.
            /// </summary>
            public int Offset { get; set; }

            /// <summary>
            /// Gets or sets the mapping length.
            /// </summary>
            public int Length { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the mapping uses a Coil.
            /// </summary>
            public bool IsCoil { get; set; }
        }
    }
}
