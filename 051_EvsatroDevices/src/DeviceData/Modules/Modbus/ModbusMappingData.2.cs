namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.Modbus;
    using Evsatro.Devices.Verification;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// Modbus Mapping device data.
    /// </summary>
    [Serializable]
    public class ModbusMappingData : ModbusCommonData, IVerifiableOnCompilation
    {
        /// <summary>
        /// Module Id for Coil Modules.
        /// </summary>
        public const string CoilModuleId = "0";

        /// <summary>
        /// Module Id for Holding Register Modules.
        /// </summary>
        public const string HoldingRegisterModuleId = "1";

        /// <summary>
        /// Module Id for Input Status Modules.
        /// </summary>
        public const string InputStatusModuleId = "2";

        /// <summary>
        /// Module Id for Input Register Modules.
        /// </summary>
        public const string InputRegisterModuleId = "3";

        /// <summary>
        /// Module Id for custom Modbus devices.
        /// </summary>
        public const string ModbusDeviceModuleId = "4";

        /// <summary>
        /// The size of the commStatus in bytes.
        /// </summary>
        public const int CommStatusByteSize = 8;
        
        /// <summary>
        /// The default value for the Modbus master tool allocation start address.
        /// </summary>
        private const int DefaultModbusAllocationStartAddress = 0x1000;

        /// <summary>
        /// Name of the section on the targetsetting.xml that has the start address for the Modbus mappings.
        /// </summary>
        private const string MasterToolTargetSectionName = "mastertool_configuration";

        /// <summary>
        /// Name of the key on the targetsetting.xml that has the start address for the Modbus mappings.
        /// </summary>
        private const string ModbusAllocationStartAddress = "modbus_allocation_start_addr";

        /// <summary>
        /// Max size of mappings in bits.
        /// </summary>
        private const int MaxMappingSizeInBits = ushort.MaxValue;

        /// <summary>
        /// Format used to name mappings.
        /// {0} Device name.
        /// {1} Mapping index.
        /// </summary>
        private const string MappingNameFormat = "{0}_Mapping_{1:000}";

        /// <summary>
        /// Id for temporary parameters.
        /// </summary>
        private const long TempParamId = 999999;

        /// <summary>
        /// Name for temporary parameters.
        /// {0} the type.
        /// {1} the id.
        /// </summary>
        private const string TempParamNameFormat = "temp_{0}_{1}";
        
        /// <summary>
        /// This structure holds parameter values for creation.
        /// </summary>
        private static List<IecVariableRef> _iecRefList = new List<IecVariableRef>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusMappingData"/> class.
        /// </summary>
        public ModbusMappingData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusMappingData"/> class.
        /// </summary>
        /// <param name="uniqueId">The device unique identifier.</param>
        /// <param name="configuration">The device configuration.</param>
        public ModbusMappingData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusMappingData"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public ModbusMappingData(IDeviceObject device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets or sets the IecVariableRef list.
        /// </summary>
        public static List<IecVariableRef> IECRefList
        {
            get
            {
                return _iecRefList;
            }

            set
            {
                _iecRefList = value;
            }
        }

        /// <summary>
        /// Gets ModbusStartAddress.
        /// </summary>
        public static string ModbusStartAddress
        {
            get
            {
                // Resolves the primary project's CPU device and its target device, then reads the
                // start address from the target settings. Any of these lookups returning null ends
                // in a NullReferenceException here, since nothing is checked along the way.
                int projId = SystemInstances.Engine.Projects.PrimaryProject.Handle;
                IDeviceObject deviceObject = CoDeSysDeviceHelper.GetCpuDevice(projId);
                IMetaObject targetMeta = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projId, deviceObject.MetaObject.ObjectGuid) as IMetaObject;
                TargetDevice targetDevice = CoDeSysDeviceHelper.GetDevice(projId, targetMeta.ObjectGuid);
                var startingAddress = TargetDevice.GetTargetSetting(targetDevice.DeviceIdentification, MasterToolTargetSectionName, ModbusAllocationStartAddress);
                // When the target settings have no entry for the key, the address falls back to
                // 0x1000. The result is returned as a decimal string, so the default comes back as
                // "4096".
                startingAddress = startingAddress != null ? startingAddress : DefaultModbusAllocationStartAddress;

                return startingAddress.ToString();
            }
        }

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        [XmlIgnore]
        public override string DeviceId
        {
            get
            {
                var dataBase = ParentDevice as Evsatro.Devices.DeviceData.DevicesBase.ModbusDataBase;
                if (dataBase == null)
                {
                    return DeviceObject.DeviceIdentification.Id;
                }

                return dataBase.DeviceId;
            }
        }

        /// <summary>
        /// Gets the data type that this mapping handles.
        /// </summary>
        [XmlIgnore]
        public string ModuleId
        {
            get
            {
                if (DeviceObject == null)
                {
                    return string.Empty;
                }

                if (!(DeviceObject.DeviceIdentification is IModuleIdentification))
                {
                    return string.Empty;
                }

                return (DeviceObject.DeviceIdentification as IModuleIdentification).ModuleId;
            }
        }

        /// <summary>
        /// Gets the data type that this mapping handles.
        /// </summary>
        [XmlIgnore]
        public ModbusDataType DataType
        {
            get
            {
                switch (ModuleId)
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
        public Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase ParentDevice
        {
            get
            {
                if (Configuration == null || ParentUniqueId.Equals(Guid.Empty))
                {
                    return null;
                }

                return Configuration.GetDevice(DeviceObject.MetaObject.ParentObjectGuid);
            }

            set
            {
                ParentUniqueId = value != null ? value.UniqueId : Guid.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the mapping corresponds to a Modbus device.
        /// </summary>
        [XmlIgnore]
        public override bool IsModbusDevice
        {
            get
            {
                return string.Equals(ModuleId, ModbusDeviceModuleId, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Gets or sets max number of simultaneous requests.
        /// </summary>
        [XmlIgnore]
        public int MaxSimultaneousRequests
        {
            get
            {
                if (IsModbusDevice)
                {
                    // Connector parameter 5 holds the request limit only for Modbus devices. A
                    // value of -1 means it is absent or cannot be read.
                    var parameter = ParameterHelper.GetConnectorParameter(5, DeviceObject.Connectors[0]);
                    if (parameter == null || !int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                    {
                        return -1;
                    }

                    return value;
                }

                return -1;
            }

            set
            {
                if (IsModbusDevice)
                {
                    var parameter = ParameterHelper.GetConnectorParameter(5, DeviceObject.Connectors[0]);
                    parameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the mapping is read only.
        /// </summary>
        [XmlIgnore]
        public bool ReadOnly
        {
            get
            {
                // Only coil and holding register mappings store a read-only flag, in connector
                // parameter 11. Other types always read false and ignore writes.
                if (ModuleId == CoilModuleId || ModuleId == HoldingRegisterModuleId)
                {
                    var parameter = ParameterHelper.GetConnectorParameter(11, DeviceObject.Connectors[0]);
                    if (parameter == null || !bool.TryParse(parameter.Value, out bool value))
                    {
                        return false;
                    }

                    return value;
                }

                return false;
            }

            set
            {
                if (ModuleId == CoilModuleId || ModuleId == HoldingRegisterModuleId)
                {
                    var parameter = ParameterHelper.GetConnectorParameter(11, DeviceObject.Connectors[0]);
                    parameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets the modbus function type (read, write or read-write).
        /// </summary>
        [XmlIgnore]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusFunctionType FunctionType
        {
            get
            {
                // Only devices 1026 F004 and F002 store the Modbus function code in connector
                // parameter 2. All other devices report Unknow.
                if (DeviceId == "1026 F004" || DeviceId == "1026 F002")
                {
                    return ModbusHelper.GetModbusFunctionType((ModbusFunction)int.Parse(ParameterHelper.GetConnectorParameter(2, ChildConnector).Value, NumberStyles.Number, CultureInfo.InvariantCulture));
                }

                return ModbusFunctionType.Unknow;
            }
        }

        /// <summary>
        /// Gets the modbus slave address (what CODESYS calls the device address).
        /// </summary>
        [XmlIgnore]
        public int SlaveAddress
        {
            get
            {
                return int.Parse(GetParameter(0).Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the slave IP address.
        /// </summary>
        [XmlIgnore]
        public string DestinationIp
        {
            get
            {
                var parameter = GetParameter(3);
                if (parameter == null)
                {
                    return string.Empty;
                }

                return parameter.Value;
            }
        }

        /// <summary>
        /// Gets the slave Tcp port.
        /// </summary>
        [XmlIgnore]
        public int TcpPort
        {
            get
            {
                var parameter = GetParameter(4);
                if (parameter == null || !int.TryParse(parameter.Value, out int port))
                {
                    return 0;
                }

                return port;
            }
       }

        /// <summary>
        /// Gets the slave poll interval.
        /// </summary>
        [XmlIgnore]
        public int Poling
        {
            get
            {
                var parameter = GetParameter(9);
                if (parameter == null || !int.TryParse(parameter.Value, out int pollInterval))
                {
                    return 0;
                }

                return pollInterval;
            }
        }

        /// <summary>
        /// Gets the slave time out.
        /// </summary>
        [XmlIgnore]
        public int TimeOut
        {
            get
            {
                var parameter = GetParameter(1);
                if (parameter == null || !int.TryParse(parameter.Value, out int timeOut))
                {
                    return 0;
                }

                return timeOut;
            }
        }

        /// <summary>
        /// Gets or sets diagnostic iec fields.
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                if (!IsModbusDevice)
                {
                    return DeviceHelper.MakeDiagAddress(CommunicationStatus, DiagInfoSize);
                }

                return base.DiagInfo;
            }

            set
            {
                if (IsModbusDevice)
                {
                    base.DiagInfo = value;
                }
                else
                {
                    // Mappings that are not Modbus devices keep only the start address of the
                    // diagnostics area. The size always comes from DiagInfoSize.
                    CommunicationStatus = value.Start.Address;
                }
            }
        }

        /// <summary>
        /// Gets the size of the diagnostic area in bytes.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                string deviceId = DeviceId;
                bool isF001OrF003 = deviceId == "1026 F001" || deviceId == "1026 F003";
                bool isF002OrF004 = deviceId == "1026 F002" || deviceId == "1026 F004";
                // Devices F001 and F003 used as mappings, and F002 and F004 used as Modbus
                // devices, have no diagnostic area. Everything else uses 8 bytes.
                if ((!IsModbusDevice && isF001OrF003) || (IsModbusDevice && isF002OrF004))
                {
                    return 0;
                }

                return CommStatusByteSize;
            }
        }

        /// <summary>
        /// Gets or sets communication diag init iec address.
        /// </summary>
        [XmlIgnore]
        public int CommunicationStatus
        {
            get
            {
                var parameter = ParameterHelper.GetConnectorParameter(10, ChildConnector);
                if (parameter != null)
                {
                    if (!int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                    {
                        return 0;
                    }

                    return value;
                }

                return 0;
            }

            set
            {
                var parameter = ParameterHelper.GetConnectorParameter(10, ChildConnector);
                if (parameter != null)
                {
                    parameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Adjusts the name of the device according to its parents name.
        /// </summary>
        public void AdjustNameAccordingToParent()
        {
            string parentName = ParentDevice.DeviceObject.MetaObject.Name;
            // A single trailing underscore is removed from the parent's name before formatting. An
            // empty parent name throws here.
            parentName = parentName.Substring(parentName.Length - 1) == "_" ? parentName.Substring(0, parentName.Length - 1) : parentName;
            // For example, parent "Dev_" with index 3 gives "Dev_Mapping_003".
            string name = string.Format(CultureInfo.InvariantCulture, MappingNameFormat, parentName, MappingIndex);
            Rename(name);
        }

        /// <summary>
        /// Sets the initial iec address.
        /// Used when creating new mappings.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void SetInitialIecAddress()
        {
            if (DeviceId == "1026 F004" || DeviceId == "1026 F002")
            {
                foreach (ModbusFunctionType modbusIecFunctionType in ModbusHelper.GetModbusIecParameterTypes(DataType))
                {
                    IParameter parameter = null;
                    string iecAddress = string.Empty;
                    switch (modbusIecFunctionType)
                    {
                        case ModbusFunctionType.Write:
                            parameter = GetParameter(8);
                            iecAddress = GetNextIECAddress(false);
                            break;
                        case ModbusFunctionType.Read:
                            parameter = GetParameter(5);
                            iecAddress = GetNextIECAddress(true);
                            break;
                        default:
                            continue;
                    }

                    ModbusHelper.TryParseIecString(parameter, iecAddress, false);
                }
            }
            else
            {
                var param = GetParameter(4);
                // The next output address is written into parameter 4 as a plain integer when it
                // has no fractional part.
                decimal slaveAddress = decimal.Parse(ModbusHelper.ExtractAddressValue(GetNextIECAddress(false)).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                bool isInteger = (slaveAddress % 1) == 0;
                param.Value = isInteger ? ((int)slaveAddress).ToString(CultureInfo.InvariantCulture) : slaveAddress.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Calculate the next iec address based on all iec objects in the project.
        /// </summary>
        /// <param name="iecRead">Indicates if [iec read].</param>
        /// <param name="dataType">The Modbus data type.</param>
        /// <returns> Returns next IEC address.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:AvoidUncalledPrivateCode", Justification = "Suggestion invalid and it is safe to suppress warning.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public string GetNextIECAddress(bool iecRead, ModbusDataType dataType)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                int projHandle = project.Handle;

                // Range of the last object in the output array
                IecVariableRange rangeOutput = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QB{0}", ModbusStartAddress), 0);

                // Range of the last object in the input array
                IecVariableRange rangeInput = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%IB{0}", ModbusStartAddress), 0);

                // Address of the next slot in the output array
                IecVariable iecAddrOutput = new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QB{0}", ModbusStartAddress));

                // Address of the next slot in the input array
                IecVariable iecAddrInput = new IecVariable(string.Format(CultureInfo.InvariantCulture, "%IB{0}", ModbusStartAddress));

                string deviceType = string.Empty;

                // Scans every device object in the primary project. The next free slot on each bus
                // is one past the highest end among the Modbus ranges found, so the result depends
                // on all mappings in the project, not only this one.
                foreach (IDeviceObject deviceObject in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projHandle, null))
                {
                    if (deviceObject.MetaObject != null)
                    {
                        // The output branch below tests this mapping's own device type, not the
                        // identification of the device being scanned.
                        deviceType = DeviceId;

                        IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(projHandle, deviceObject.MetaObject.ObjectGuid);
                        if (ModbusHelper.IsModbus(metaObject.Object as IDeviceObject))
                        {
                            foreach (IConnector conn in (metaObject.Object as IDeviceObject).Connectors)
                            {
                                foreach (IParameter param in conn.HostParameterSet)
                                {
                                    IParameter10 datatype = param as IParameter10;

                                    // Output ranges include the output bus channels and the
                                    // configuration parameters 4, 5 and 8 of the listed IEC types.
                                    // The same three configuration parameters are also accepted by
                                    // the input block further down, so one parameter can advance
                                    // both the input and the output slot.
                                    if (param.ChannelType == ChannelType.OutputBus ||
                                        (param.ChannelType == ChannelType.Configuration && param.Id == 4 && datatype.ParamType == "localTypes:TYPE_IECVAR_MAPPING_RANGE") ||
                                        (param.ChannelType == ChannelType.Configuration && param.Id == 5 && datatype.ParamType == "localTypes:TYPE_IEC_VAR") ||
                                        (param.ChannelType == ChannelType.Configuration && param.Id == 8 && datatype.ParamType == "localTypes:TYPE_IEC_VAR"))
                                    {
                                        // Manually addressed parameters use their fixed IEC
                                        // address. Automatically addressed ones are matched
                                        // against IECRefList by start address instead, because
                                        // their position comes from those references.
                                        if (!((IDataElement)param).IoMapping.AutomaticIecAddress)
                                        {
                                            // For parameter 2 the range is rebuilt as a bit range
                                            // starting at bit 0 of the parameter's byte and
                                            // spanning its bit size. For example, %QB10 with 16
                                            // bits becomes %QX10.0 with a count of 16.
                                            if (param.Id == 2)
                                            {
                                                rangeOutput = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", new IecVariable(((IDataElement)param).IoMapping.IecAddress).Address.ToString(CultureInfo.InvariantCulture)), Convert.ToInt32(((IDataElement)param).GetBitSize()));
                                            }
                                            else
                                            {
                                                rangeOutput = new IecVariableRange(new IecVariable(((IDataElement)param).IoMapping.IecAddress), CoDeSysDeviceHelper.GetCountRange(new IecVariable(((IDataElement)param).IoMapping.IecAddress), ((IDataElement)param).GetBitSize()));
                                            }

                                            // Only a range that ends at or beyond the current
                                            // candidate pushes the slot forward. This keeps the
                                            // slot equal to the largest end found so far, plus
                                            // one.
                                            if (rangeOutput.HasValidEnd && (rangeOutput.End.Address >= iecAddrOutput.Address))
                                            {
                                                iecAddrOutput = IecVariable.SafeAdd(rangeOutput.End, 1);
                                            }
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(((IDataElement)param).IoMapping.IecAddress))
                                            {
                                                if (param.Id == 3)
                                                {
                                                    rangeOutput = new IecVariableRange(string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", new IecVariable(((IDataElement)param).IoMapping.IecAddress).Address.ToString(CultureInfo.InvariantCulture)), Convert.ToInt32(((IDataElement)param).GetBitSize()));
                                                }
                                            }

                                            if (param.Id == 4 || param.Id == 5 || param.Id == 8)
                                            {
                                                foreach (IecVariableRef iecVarRef in IECRefList)
                                                {
                                                    long Addr = 0;
                                                    if (((IDataElement)param).HasSubElements)
                                                    {
                                                        Addr = Convert.ToInt64(((IDataElement)param).SubElements[1].Value, CultureInfo.InvariantCulture);
                                                    }
                                                    else
                                                    {
                                                        Addr = Convert.ToInt64(((IDataElement)param).Value, CultureInfo.InvariantCulture);
                                                    }

                                                    if ((iecVarRef.Range.Start.Address == Addr) && (iecVarRef.Range.End.Address >= iecAddrOutput.Address) && (iecVarRef.Range.End.Location == iecAddrOutput.Location))
                                                    {
                                                        Guid uniqueModbusObjectId = iecVarRef.ObjectIdModbus;
                                                        ModbusMappingData tmpModbusData = new ModbusMappingData();
                                                        foreach (Configuration config in Evsatro.Devices.DeviceData.Configuration.FindConfigurationsForDevice(uniqueModbusObjectId, projHandle, null))
                                                        {
                                                            tmpModbusData = config.GetDevice(uniqueModbusObjectId) as ModbusMappingData;
                                                            if (tmpModbusData != null)
                                                            {
                                                                break;
                                                            }
                                                        }

                                                        // Mask-write mappings on a device other than the
                                                        // generic Modbus device reserve one extra unit past
                                                        // the end of their range. For example, a range
                                                        // ending at word 20 moves the next slot to 22
                                                        // instead of 21.
                                                        if ((tmpModbusData != null) && (tmpModbusData.DeviceObject.DeviceInfo.Name != ModbusHelper.MODBUSDevice) && (tmpModbusData.FunctionType == ModbusFunctionType.MaskWrite))
                                                        {
                                                            iecAddrOutput = IecVariable.SafeAdd(iecVarRef.Range.End, 2);
                                                        }
                                                        else
                                                        {
                                                            iecAddrOutput = IecVariable.SafeAdd(iecVarRef.Range.End, 1);
                                                        }
                                                    }
                                                }
                                            }

                                            // A bit range that ends at or past the candidate
                                            // advances the slot by 8 from its end, which moves the
                                            // next allocation out of the byte the bits occupy.
                                            if (rangeOutput.HasValidEnd && (rangeOutput.End.Address >= iecAddrOutput.Address) && rangeOutput.End.IsBit)
                                            {
                                                iecAddrOutput = IecVariable.SafeAdd(rangeOutput.End, 8);
                                            }
                                        }
                                    }

                                    if (param.ChannelType == ChannelType.InputBus ||
                                        (param.ChannelType == ChannelType.Configuration && param.Id == 4 && datatype.ParamType == "localTypes:TYPE_IECVAR_MAPPING_RANGE") ||
                                        (param.ChannelType == ChannelType.Configuration && param.Id == 5 && datatype.ParamType == "localTypes:TYPE_IEC_VAR") ||
                                        (param.ChannelType == ChannelType.Configuration && param.Id == 8 && datatype.ParamType == "localTypes:TYPE_IEC_VAR"))
                                    {
                                        // Input bus channels use their own IEC address and bit
                                        // size. The configuration parameters 4, 5 and 8 are
                                        // instead resolved through IECRefList, in the same way as
                                        // in the output block.
                                        if (param.Id != 4 && param.Id != 5 && param.Id != 8)
                                        {
                                            rangeInput = new IecVariableRange(((IDataElement)param).IoMapping.IecAddress, CoDeSysDeviceHelper.GetCountRange(new IecVariable(((IDataElement)param).IoMapping.IecAddress), ((IDataElement)param).GetBitSize()));

                                            if (rangeInput.End.Address >= iecAddrInput.Address)
                                            {
                                                iecAddrInput = IecVariable.SafeAdd(rangeInput.End, 1);
                                            }
                                        }
                                        else
                                        {
                                            foreach (IecVariableRef iecVarRef in IECRefList)
                                            {
                                                long Addr = 0;
                                                if (((IDataElement)param).HasSubElements)
                                                {
                                                    Addr = Convert.ToInt64(((IDataElement)param).SubElements[1].Value, CultureInfo.InvariantCulture);
                                                }
                                                else
                                                {
                                                    Addr = Convert.ToInt64(((IDataElement)param).Value, CultureInfo.InvariantCulture);
                                                }

                                                if ((iecVarRef.Range.Start.Address == Addr) && (iecVarRef.Range.End.Address >= iecAddrInput.Address) && (iecVarRef.Range.End.Location == iecAddrInput.Location))
                                                {
                                                    // When a reference ends on a bit, it only advances
                                                    // the slot if its end bit is at or past the
                                                    // candidate's bit. A byte-addressed candidate counts
                                                    // as bit 0 here.
                                                    if (iecVarRef.Range.End.IsBit)
                                                    {
                                                        if (iecVarRef.Range.End.Bit >= (iecAddrInput.IsBit ? iecAddrInput.Bit : 0))
                                                        {
                                                            iecAddrInput = IecVariable.SafeAdd(iecVarRef.Range.End, 1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        iecAddrInput = IecVariable.SafeAdd(iecVarRef.Range.End, 1);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (iecRead)
                {
                    // Bit-sized data types (coils and input status) get a %IX address, and bit 0
                    // is used when the slot is byte-addressed. Every other type gets a word
                    // address.
                    if (ModbusHelper.GetIecSizeToModbusDataType(dataType) == 'X')
                    {
                        if (iecAddrInput.IsBit)
                        {
                            return string.Format(CultureInfo.InvariantCulture, "%IX{0}.{1}", iecAddrInput.Address, iecAddrInput.Bit);
                        }
                        else
                        {
                            return string.Format(CultureInfo.InvariantCulture, "%IX{0}.0", iecAddrInput.Address);
                        }
                    }
                    else
                    {
                        if (iecAddrInput.IsBit)
                        {
                            // When a word is requested but the slot points partway into a byte,
                            // the next address is used so the word does not overlap bits already
                            // taken. For example, %IX30.3 returns %IW31.
                            if (iecAddrInput.Bit != 0)
                            {
                                return string.Format(CultureInfo.InvariantCulture, "%IW{0}", SafeAdd(iecAddrInput.Address, 1));
                            }

                            return string.Format(CultureInfo.InvariantCulture, "%IW{0}", iecAddrInput.Address);
                        }
                        else
                        {
                            return string.Format(CultureInfo.InvariantCulture, "%IW{0}", iecAddrInput.Address);
                        }
                    }
                }
                else
                {
                    if (ModbusHelper.GetIecSizeToModbusDataType(dataType) == 'X')
                    {
                        if (iecAddrOutput.IsBit)
                        {
                            // Devices other than 1026 F001 and F003 keep the exact bit position.
                            // For those two devices the output starts on a fresh bit 0, one
                            // address further when the last range found spans exactly 32 bits.
                            if (!deviceType.Equals("1026 F003") && !deviceType.Equals("1026 F001"))
                            {
                                return string.Format(CultureInfo.InvariantCulture, "%QX{0}.{1}", iecAddrOutput.Address, iecAddrOutput.Bit);
                            }
                            else
                            {
                                if (rangeOutput.Count == 32)
                                {
                                    return string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", SafeAdd(iecAddrOutput.Address, 1));
                                }
                                else
                                {
                                    return string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", SafeAdd(iecAddrOutput.Address, 0));
                                }
                            }
                        }
                        else
                        {
                            return string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", iecAddrOutput.Address);
                        }
                    }
                    else
                    {
                        if (iecAddrOutput.IsBit)
                        {
                            if (iecAddrOutput.Bit != 0)
                            {
                                return string.Format(CultureInfo.InvariantCulture, "%QW{0}", SafeAdd(iecAddrOutput.Address, 1));
                            }

                            return string.Format(CultureInfo.InvariantCulture, "%QW{0}", iecAddrOutput.Address);
                        }
                        else
                        {
                            return string.Format(CultureInfo.InvariantCulture, "%QW{0}", iecAddrOutput.Address);
                        }
                    }
                }
            }

            // An empty string is returned only when there is no primary project.
            return string.Empty;
        }

        /// <summary>
        /// Gets all iec variable references used by this device.
        /// </summary>
        /// <returns>An enumerator of all iec variable references used by this device.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public override IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            foreach (ModbusMappingData map in GetMappings(false))
            {
                // Every mapping reserves an exclusive, read-only 8-byte diagnostics area at %QB
                // followed by its CommunicationStatus address.
                yield return new IecVariableRef(
                    new IecVariableRange(string.Format("%QB{0}", map.CommunicationStatus), CommStatusByteSize), Access.Read, ShareOption.Exclusive, ShareOption.Exclusive, ParentUniqueId, map.ParentUniqueId, map.MetaObject.Name, Strings.ModbusMappingData_MappingDiagnosticsArea);

                var functionType = map.FunctionType;

                // The read area starts at the IEC address in parameter 5, with a count taken from
                // parameter 4. The write area uses parameters 8 and 7. A ReadWrite mapping reports
                // both areas.
                if (functionType.Equals(ModbusFunctionType.Read) || functionType.Equals(ModbusFunctionType.ReadWrite))
                {
                    yield return new IecVariableRef(
                        new IecVariableRange(ModbusHelper.IecToString(map.GetParameter(5)), int.Parse(map.GetParameter(4).Value)), Access.Read, ShareOption.Free, ShareOption.Exclusive, ParentUniqueId, map.MetaObject.ObjectGuid, map.MetaObject.Name, Strings.ModbusMappingData_ReadData);
                }

                if (functionType.Equals(ModbusFunctionType.Write) || functionType.Equals(ModbusFunctionType.MaskWrite) || functionType.Equals(ModbusFunctionType.ReadWrite))
                {
                    yield return new IecVariableRef(
                        new IecVariableRange(ModbusHelper.IecToString(map.GetParameter(8)), int.Parse(map.GetParameter(7).Value)), Access.Write, ShareOption.Exclusive, ShareOption.Free, ParentUniqueId, map.MetaObject.ObjectGuid, map.MetaObject.Name, Strings.ModbusMappingData_WriteData);
                }
            }
        }

        /// <summary>
        /// Verifies the mapping.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="afterCompile">Indicates whether the verification runs after the compilation.</param>
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // The broadcast check runs only before compilation. After compilation this method does
            // nothing.
            if (afterCompile)
            {
                return;
            }

            VerifyMappingsBroadcast(verifier);
        }

        /// <summary>
        /// Called when the mapping is added; names it after its parent.
        /// </summary>
        internal override void OnAdded()
        {
            if (!IsModbusDevice)
            {
                AdjustNameAccordingToParent();
            }
        }

        /// <summary>
        /// Creates the parameters needed to map an address for the given size (fill the given size with mappings of different addresses).
        /// </summary>
        /// <param name="paramData">The parameter creation info.</param>
        /// <param name="size"> The size to map.</param>
        /// <returns> Returns created parameters <paramref name="paramData"/> and <paramref name="size"/>.</returns>
        private static IEnumerable<ParameterHolder> CreateParameters(CreateParametersData paramData, int size)
        {
            bool isBit = paramData.Address.IsBit;
            string baseType = paramData.Address.BaseType;
            // The number of elements in one array parameter is limited so that a parameter never
            // exceeds 65535 bits. For example, a 16-bit base type allows up to 4095 elements per
            // array.
            int maxMappingSize = MaxMappingSizeInBits / paramData.Address.SizeInBits();
            while (size > 0 && paramData.SizeInBits > 0)
            {
                // Bit addresses always produce single-element parameters. Byte and word addresses
                // are grouped into arrays, and a one-element group is declared as the plain base
                // type instead of an array.
                int arraySize = !isBit ? Math.Min(size, maxMappingSize) : 1;
                string type = arraySize > 1 ? string.Format(CultureInfo.InvariantCulture, "std:ARRAY[0..{0}] of {1}", arraySize - 1, baseType) : string.Format(CultureInfo.InvariantCulture, "std:{0}", baseType);
                yield return CreateTempParam(paramData.ParamId, paramData.Address, type);
                // Advances the parameter id, the address and the remaining bit count together. The
                // loop stops when either the requested size or the remaining bits run out, so it
                // cannot create more than the bits left.
                paramData.IncNextParameter(arraySize);
                size -= arraySize;
            }
        }

        /// <summary>
        /// Create temporary param.
        /// </summary>
        /// <param name="id">Parameter id.</param>
        /// <param name="address">Input IO Address.</param>
        /// <param name="type">The type of the parameters.</param>
        /// <returns>Return parameter holder.</returns>
        private static ParameterHolder CreateTempParam(long id, IecVariable address, string type)
        {
            ParameterHolder pHolder = new ParameterHolder()
            {
                Id = id,
                VisibleName = string.Format(CultureInfo.InvariantCulture, TempParamNameFormat, address.IsInput ? 'I' : 'Q', id),
                ChannelType = address.IsInput ? ChannelType.InputBus : ChannelType.OutputBus,
                Type = type,
                IecAddress = address.ToString(),
            };

            return pHolder;
        }

        /// <summary>
        /// SafeAdd of integers.
        /// </summary>
        /// <param name="value">The first integer.</param>
        /// <param name="count">The second integer.</param>
        /// <returns>An integer.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private static int SafeAdd(int value, int count)
        {
            // A sum that wraps past int.MaxValue becomes negative, so any negative result is
            // clamped to int.MaxValue. This assumes both inputs are non-negative.
            var result = value + count;

            // Overflow, try INT_MAX
            if (result < 0)
            {
                return int.MaxValue;
            }

            return result;
        }

        /// <summary>
        /// Create a temporary parameter.
        /// </summary>
        /// <param name="parameterSet">Used to create temp parameter elements.</param>
        /// <param name="id">Param id.</param>
        /// <param name="input">Indicates if it is output bus.</param>
        /// <param name="dataType">Parameter type.</param>
        /// <param name="type">Parameter data type.</param>
        /// <param name="addr">Parameter address.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static void CreateTempParam(IParameterSet parameterSet, long id, bool input, char dataType, string type, string addr)
        {
            IParameter temp = parameterSet.AddParameter(id, string.Format(CultureInfo.InvariantCulture, TempParamNameFormat, input ? 'I' : 'Q', id), AccessRight.ReadAndWrite, AccessRight.ReadAndWrite, input ? ChannelType.InputBus : ChannelType.OutputBus, type);
            // Automatic addressing is switched off first so that the explicit IEC address set next
            // is the one that is kept.
            temp.IoMapping.AutomaticIecAddress = false;
            temp.IoMapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%{0}{1}{2}", input ? 'I' : 'Q', dataType, addr);
        }

        /// <summary>
        /// Removes all mapping parameters.
        /// </summary>
        /// <param name="countParamId">The id of the parameter that holds the element count.</param>
        /// <param name="connector">The connector.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static void RemoveAllMappingParameter(long countParamId, IConnector connector)
        {
            int count = int.Parse(ParameterHelper.GetConnectorParameter(countParamId, connector).Value, NumberStyles.Integer, CultureInfo.InvariantCulture);

            // The mapping parameters are expected to have consecutive ids directly after the count
            // parameter. For example, a count of 3 at id 10 removes ids 11, 12 and 13.
            for (int i = 0; i < count; i++)
            {
                connector.HostParameterSet.RemoveParameter(countParamId + 1 + i);
            }
        }

        /// <summary>
        /// Removes unselected channels.
        /// </summary>
        /// <param name="countParamId"> The parameterSet holding the range parameters.</param>
        /// <param name="functionType"> FunctionType of the current Modbus mapping.</param>
        /// <param name="connector"> The connector.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static void RemoveUnselectedChannels(long countParamId, ModbusFunctionType functionType, IConnector connector)
        {
            // Unknown and ReadWrite mappings keep all their channels. Every other function type
            // removes the parameters counted after the count parameter.
            switch (functionType)
            {
                case ModbusFunctionType.Unknow:
                    break;
                case ModbusFunctionType.ReadWrite:
                    break;
                default:
                    {
                        IParameter countParam = ParameterHelper.GetConnectorParameter(countParamId, connector);
                        int count = int.Parse(countParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        long paramId = countParam.Id;
                        for (int i = 0; i < count; i++)
                        {
                            connector.HostParameterSet.RemoveParameter(paramId + 1 + i);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Create new IO parameters based on current data (address and number of bits to create).
        /// </summary>
        /// <param name="currentData">Current data to use to create parameters.</param>
        /// <param name="initialAddress"> the address of the variable.</param>
        /// <returns> The list returned. </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static List<ParameterHolder> GetNewIoParameters(CreateParametersData currentData, IecVariable initialAddress)
        {
            List<ParameterHolder> list = new List<ParameterHolder>();

            // bits to leave the current byte
            if (currentData.Address.IsBit)
            {
                // A bit address in the middle of a byte is first filled up to the byte boundary.
                // For example, starting at bit 5 adds 3 single-bit parameters.
                if (currentData.Address.Bit > 0)
                {
                    // fill the remaining bits slots
                    list.AddRange(CreateParameters(currentData, 8 - currentData.Address.Bit));
                }
                else
                {
                    // A request smaller than a byte that starts at bit 0 adds 8 single-bit
                    // parameters. CreateParameters still stops once the remaining bits reach zero.
                    if (currentData.SizeInBits < 8)
                    {
                        list.AddRange(CreateParameters(currentData, 8 - currentData.Address.Bit));
                    }
                }
            }

            if (currentData.Address.IsBit)
            {
                // After the bit fill, whole bytes are created as byte arrays, and any bits left
                // over are created as single bits again. For example, 21 bits starting at bit 0
                // become 2 bytes followed by 5 bits.
                if (currentData.SizeInBits > 0)
                {
                    // now byte aligned
                    currentData.TransformAddressToByte();

                    // add bytes
                    list.AddRange(CreateParameters(currentData, currentData.SizeInBits / 8));
                }

                // missing bits
                if (currentData.SizeInBits > 0)
                {
                    // make it bit aligned
                    currentData.TransformAddressToBit();
                    list.AddRange(CreateParameters(currentData, currentData.SizeInBits));
                }
            }
            else
            {
                // Addresses that are not bit-addressed are filled with 16-bit words. Any remainder
                // smaller than 16 bits is dropped.
                list.AddRange(CreateParameters(currentData, currentData.SizeInBits / 16));
            }

            return list;
        }

        /// <summary>
        /// Verify mappings with a broadcast address, they may only write coils or holding registers.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifyMappingsBroadcast(IVerifier verifier)
        {
            string parentType = null;
            // ParentDevice is used without a null check, so this method assumes the mapping has a
            // resolved parent.
            var parameter = ParameterHelper.GetConnectorParameter(0, ParentDevice.ChildConnector);
            if (parameter != null)
            {
                parentType = parameter.Value;
            }

            // A parent whose parameter 0 equals "0" makes this a broadcast mapping. Such a mapping
            // must be a coil or holding register mapping and must use write or mask write, and the
            // error is reported on the parent's parent.
            if (parentType != null && parentType.Equals("0"))
            {
                if (DataType != ModbusDataType.Coil && DataType != ModbusDataType.HoldingRegister)
                {
                    verifier.NotifyError(ParentDevice.ParentUniqueId, Strings.ModbusMappingData_TypeError);
                }
                else
                {
                    if (FunctionType != ModbusFunctionType.Write && FunctionType != ModbusFunctionType.MaskWrite)
                    {
                        verifier.NotifyError(ParentDevice.ParentUniqueId, Strings.ModbusMappingData_FunctionError);
                    }
                }
            }
        }

        /// <summary>
        /// Verify mapping communication status address, must not overlap with driver diagnostics.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private void VerifyCommStatusAddress(IVerifier verifier)
        {
            if (IsModbusDevice || !(ParentDevice is ModbusMappingData))
            {
                return;
            }

            var potentialDriver = (ParentDevice as ModbusMappingData).ParentDevice;
            var driverDiag = potentialDriver as Evsatro.Devices.DeviceData.DevicesBase.ModbusDataBase;

            int driverDiagStart = driverDiag.DiagnosticsStartAddress;
            // Both diagnostic areas are treated as 20 addresses long. For example, a start of 100
            // covers addresses 100 to 119.
            int driverDiagEnd = driverDiagStart + 20 - 1;
            int mappingDiagStart = CommunicationStatus;
            int mappingDiagEnd = mappingDiagStart + 20 - 1;

            // 2 ranges [StarX, EndX] [StartY, EndY] overlap iff (StartY <= EndX) and (StartX <= EndY)
            if (((mappingDiagStart >= driverDiagStart) && (mappingDiagStart <= driverDiagEnd)) ||
                 (mappingDiagEnd >= driverDiagStart) && (mappingDiagEnd <= driverDiagEnd) ||
                 (driverDiagStart >= mappingDiagStart) && (driverDiagStart <= mappingDiagEnd) ||
                 (driverDiagEnd >= mappingDiagStart) && (driverDiagEnd <= mappingDiagEnd))
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.ModbusMappingData_CommAddrOverlap, MetaObject.Name);

                // Get message handle and select mapping instead of driver on doubleclick.
                var msgHandle = verifier.NotifyError(driverDiag.UniqueId, message);
                // The error is raised on the driver, but the message data points at this mapping,
                // so double-clicking the message selects the mapping.
                verifier.SetMessageData(msgHandle, UniqueId);
            }
        }

        /// <summary>
        /// Calculate the next iec address based on all iec objects in the project.
        /// </summary>
        /// <param name="iecRead">Indicates if [iec read].</param>
        /// <returns>Returns the address string.</returns>
        private string GetNextIECAddress(bool iecRead)
        {
            return GetNextIECAddress(iecRead, DataType);
        }

        /// <summary>
        /// This structure holds parameter values for creation.
        /// </summary>
        private class CreateParametersData
        {
            /// <summary>
            /// The parameter id.
            /// </summary>
            private long paramId;

            /// <summary>
            /// Number of created parameters.
            /// </summary>
            private int numParameters;

            /// <summary>
            /// Input IO address.
            /// </summary>
            private IecVariable address;

            /// <summary>
            /// Number of bits to create.
            /// </summary>
            private int sizeInBits;

            /// <summary>
            /// Initializes a new instance of the <see cref="CreateParametersData"/> class.
            /// </summary>
            /// <param name="paramId">The parameter id.</param>
            /// <param name="address">The input IO address.</param>
            /// <param name="sizeInBits">The number of bits needed.</param>
            public CreateParametersData(long paramId, IecVariable address, int sizeInBits)
            {
                this.paramId = paramId;
                // The address is copied, so incrementing and transforming it later never changes
                // the caller's IecVariable.
                this.address = new IecVariable(address);
                this.sizeInBits = sizeInBits;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CreateParametersData"/> class.
            /// </summary>
            public CreateParametersData()
            {
            }

            /// <summary>
            /// Gets or sets the parameter id.
            /// </summary>
            public long ParamId
            {
                get
                {
                    return this.paramId;
                }

                set
                {
                    this.paramId = value;
                }
            }

            /// <summary>
            /// Gets the NumParameters.
            /// </summary>
            public int NumParameters
            {
                get
                {
                    return this.numParameters;
                }
            }

            /// <summary>
            /// Gets the address.
            /// </summary>
            public IecVariable Address
            {
                get
                {
                    return this.address;
                }
            }

            /// <summary>
            /// Gets the size in bits.
            /// </summary>
            public int SizeInBits
            {
                get
                {
                    return this.sizeInBits;
                }
            }

            /// <summary>
            /// Increment state to next param and decrement size by "size".
            /// </summary>
            /// <param name="size">The size to remove.</param>
            public void IncNextParameter(int size)
            {
                this.paramId++;
                this.numParameters++;
                // When the address cannot take the step, it stays where it is, but the remaining
                // bit count is still reduced, which guarantees the fill loop terminates.
                if (address.CanAdd(size))
                {
                    this.address += size;
                }

                // The bits removed are measured in the current address's unit. For example, 2
                // bytes remove 16 bits, and 1 bit removes 1.
                this.sizeInBits -= size * Address.SizeInBits();
            }

            /// <summary>
            /// Transforms current address to byte aligned.
            /// </summary>
            public void TransformAddressToByte()
            {
                // Changing to byte form keeps the byte offset and drops the bit position. This is
                // only correct after the bits have already been filled up to a byte boundary.
                this.address = new IecVariable(this.address.Location, 'B', this.address.Address);
            }

            /// <summary>
            /// Transforms current address to bit aligned.
            /// </summary>
            public void TransformAddressToBit()
            {
                this.address = new IecVariable(this.address.Location, 'X', this.address.Address, 0);
            }
        }

        /// <summary>
        /// This structure holds parameter values for creation.
        /// </summary>
        private class ParameterHolder
        {
            /// <summary>
            /// Gets or sets the Id.
            /// </summary>
            public long Id { get; set; }

            /// <summary>
            /// Gets or sets VisibleName.
            /// </summary>
            public string VisibleName { get; set; }

            /// <summary>
            /// Gets or sets the type of the channel.
            /// </summary>
            public ChannelType ChannelType { get; set; }

            /// <summary>
            /// Gets or sets the type of the data.
            /// </summary>
            public string Type { get; set; }

            /// <summary>
            /// Gets or sets the iec address of this parameter.
            /// </summary>
            public string IecAddress { get; set; }
        }
    }
}
