namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.TaskConfig;
    using global::Evsatro.Devices.Configurations.Helpers;
    using global::Evsatro.Devices.DeviceData;
    using global::Evsatro.Devices.DeviceData.Modules.Modbus;
    using global::Evsatro.Devices.Modbus;
    using global::Evsatro.Devices.Verification;
    using global::Evsatro.Resources;
    using global::Evsatro.Utilities;
    using global::Evsatro.Utilities.IecVar;
    using global::Evsatro.Utilities.Verification;
    using static _3S.ElreVia.Core.SystemInstances;

    /// <summary>
    /// Base class with DataElements that are the same for all modbus communication channels devices.
    /// </summary>
    [Serializable]
    public abstract class ModbusDataBase : ModbusCommonData, IVerifiableOnCompilation, IIecVariableReferenceble
    {
        /// <summary>
        /// Values of all possible Modbus DeviceIds
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "Defined this way for easier access and is guaranteed to stay unmodified")]
        private static readonly string[] AllModbusDevices = new string[] { ModbusTcpServerDeviceId, ModbusTcpClientDeviceId, ModbusRtuMasterDeviceId, ModbusRtuSlaveDeviceId };

        /// <summary>
        /// CoDeSys Task Prefix
        /// </summary>
        public const string ModbusTaskPrefix = "ATModbus";

        /// <summary>
        /// Id for the Modbus TCP Slave Device
        /// </summary>
        public const string ModbusTcpServerDeviceId = "1026 F001";

        /// <summary>
        /// Id for the Modbus RTU Slave Device
        /// </summary>
        public const string ModbusRtuSlaveDeviceId = "1026 F003";

        /// <summary>
        /// Id for the Modbus RTU Master Device
        /// </summary>
        public const string ModbusRtuMasterDeviceId = "1026 F004";

        /// <summary>
        /// Id for the Modbus TCP Master Device
        /// </summary>
        public const string ModbusTcpClientDeviceId = "1026 F002";

        /// <summary>
        /// COM Type RS485 Id
        /// </summary>
        public const string ComTypeRS485 = "0";

        /// <summary>
        /// COM Type RS422 Id
        /// </summary>
        public const string ComTypeRS422 = "1";

        /// <summary>
        /// COM Type RS232 Id
        /// </summary>
        public const string ComTypeRS232 = "2";

        /// <summary>
        /// COM TYPE RTS HandShake Id
        /// </summary>
        public const string ComHandshakeRts = "2";

        /// <summary>
        /// COM Type RTS_OFF HandShake Id
        /// </summary>
        public const string ComHandshakeRtsOff = "3";

        /// <summary>
        /// COM Type RTS_ON HandShake Id
        /// </summary>
        public const string ComHandshakeRtsOn = "4";

        /// <summary>
        /// COM Type RTS_CTS HandShake Id
        /// </summary>
        public const string ComHandshakeRtsCts = "5";

        /// <summary>
        /// COM Type RTS Manual HandShake Id
        /// </summary>
        public const string ComHandshakeManualRts = "6";

        /// <summary>
        /// COM Allow Disable Id
        /// </summary>
        public const string ComAllowDisable = "0";

        /// <summary>
        /// COM Allow Enable Id
        /// </summary>
        public const string ComAllowEnable = "1";

        /// <summary>
        /// Diagnostic Byte Size const
        /// </summary>
        public const int DiagnosticByteSize = 20;

        /// <summary>
        /// Disabling Map Bit Size
        /// </summary>
        public const int DisablingMapBitSize = 32;

        /// <summary>
        /// Modbus Master Deviceid
        /// </summary>
        private const int ModbusMasterModuleId = 43122;

        /// <summary>
        /// Modbus Client Device Id
        /// </summary>
        private const int ModbusClientModuleId = 43112;

        /// <summary>
        /// Device Id
        /// </summary>
        private string _deviceId;

        /// <summary>
        /// Modbus Task
        /// </summary>
        private IModbusTask _task;

        /// <summary>
        /// Initializes a new instance of the ModbusDataBase class.
        /// </summary>
        /// <param name="deviceId">The device Id</param>
        protected ModbusDataBase(string deviceId)
        {
            this._deviceId = deviceId;
            this._task = new ModbusTask(this);
        }

        /// <summary>
        /// Initializes a new instance of the ModbusDataBase class.
        /// </summary>
        /// <param name="uniqueId">UniqueId Of Object</param>
        /// <param name="configuration">Configuration Of Device</param>
        /// <param name="deviceId">DeviceId of object</param>
        protected ModbusDataBase(Guid uniqueId, Configuration configuration, string deviceId)
            : base(uniqueId, configuration)
        {
            this._deviceId = deviceId;
            this._task = new ModbusTask(this);
        }

        /// <summary>
        /// Initializes a new instance of the ModbusDataBase class.
        /// </summary>
        /// <param name="device">Device object of the data.</param>
        /// <param name="deviceId">DeviceId of object</param>
        protected ModbusDataBase(IDeviceObject device, string deviceId)
            : base(device)
        {
            this._deviceId = deviceId;
            this._task = new ModbusTask(this);
        }

        #region Public Properties

        /// <summary>
        /// Gets the DeviceId.
        /// </summary>
        [XmlIgnore]
        public override string DeviceId
        {
            get { return this._deviceId; }
        }

        /// <summary>
        /// Gets the Task Object
        /// </summary>
        [XmlIgnore]
        public IModbusTask Task
        {
            get { return this._task; }
        }

        /// <summary>
        /// Gets the Low Mapping Polling
        /// </summary>
        public int LowMappingPoling
        {
            get
            {
                List<ModbusMappingData> mappingList = this.GetMappings(false);
                if (mappingList.Count != 0)
                {
                    // The minimum starts at 0x36EE80. A polling value at or above it leaves the
                    // minimum at 0x36EE80, and an empty mapping list returns -1.
                    int minPoling = 0x36EE80;
                    foreach (ModbusMappingData map in mappingList)
                    {
                        if (map.Poling < minPoling)
                        {
                            minPoling = map.Poling;
                        }
                    }

                    return minPoling;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the Low Mapping TimeOut
        /// </summary>
        public int LowMappingTimeOut
        {
            get
            {
                List<ModbusMappingData> mappingList = this.GetMappings(true, true);
                if (mappingList.Count != 0)
                {
                    // The minimum starts at 0xFFFF, so any timeout at or above it leaves the
                    // result at 0xFFFF. With no mappings the result is -1.
                    int minPoling = 0xFFFF;
                    foreach (ModbusMappingData map in mappingList)
                    {
                        if (map.TimeOut < minPoling)
                        {
                            minPoling = map.TimeOut;
                        }
                    }

                    return minPoling;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the Task Cycle.
        /// Task cycle.
        /// </summary>
        [XmlIgnore]
        public IParameter6 TaskCycle
        {
            get { return ParameterHelper.GetParameter((long)NetworkParameterIndex.TaskCycle, this.DeviceObject, this.DeviceObject.DeviceIdentification.Type); }
        }

        /// <summary>
        /// Gets or sets the Modbus Task Cycle
        /// </summary>
        [XmlIgnore]
        public int ModbusTaskCycle
        {
            get
            {
                int result;
                if (!int.TryParse(ParameterHelper.GetParameter((long)NetworkParameterIndex.TaskCycle, this.DeviceObject, this.DeviceObject.DeviceIdentification.Type).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return 0;
                }

                return result;
            }

            set
            {
                // The parameter is read from a read-only copy first, so a write copy is taken only
                // when the clamped value differs. This avoids marking the object as changed when
                // nothing changed.
                IMetaObject metaObject = ObjectMgr.GetObjectToRead(this.MetaObject.ProjectHandle, this.MetaObject.ObjectGuid);
                var deviceObject = metaObject.Object as IDeviceObject;
                var parameter = ParameterHelper.GetParameter((long)NetworkParameterIndex.TaskCycle, deviceObject, deviceObject.DeviceIdentification.Type);
                bool changed = false;
                if (parameter != null)
                {
                    var max = Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture);
                    var min = Convert.ToInt32(parameter.MinValue, CultureInfo.InvariantCulture);
                    // The value is clamped to the parameter's min and max. With min 1, max 100 and
                    // value 250, 100 is stored.
                    var newVal = Math.Min(max, value);
                    newVal = Math.Max(min, newVal);
                    if (parameter.Value != newVal.ToString(CultureInfo.InvariantCulture))
                    {
                        changed = true;
                        metaObject = ObjectMgr.GetObjectToModify(this.MetaObject.ProjectHandle, this.MetaObject.ObjectGuid);
                        ParameterHelper.GetParameter((long)NetworkParameterIndex.TaskCycle, metaObject.Object as IDeviceObject, (metaObject.Object as IDeviceObject).DeviceIdentification.Type).Value = newVal.ToString(CultureInfo.InvariantCulture);
                        ObjectMgr.SetObject(metaObject, changed, null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the BusCycle Task Guid
        /// </summary>
        [XmlIgnore]
        public Guid BusCycleTaskGuid
        {
            get { return (((IDeviceObject2)this.DeviceObject).DriverInfo as IDriverInfo5).BusCycleTaskGuid; }
        }

        /// <summary>
        /// Gets Diagnostic Info Range
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                return DeviceHelper.MakeDiagAddress(this.DiagnosticsStartAddress, this.DiagInfoSize);
            }

            set
            {
                this.DiagnosticsStartAddress = value.Start.Address;
            }
        }

        /// <summary>
        /// Gets Diagnostic Information Size
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get { return DiagnosticByteSize; }
        }

        /// <summary>
        /// Gets or sets the Diagnostic Start Address
        /// </summary>
        [XmlIgnore]
        public int DiagnosticsStartAddress
        {
            get
            {
                int result;
                if (!int.TryParse(ParameterHelper.GetParameter((long)NetworkParameterIndex.DiagnosticsAddress, this.DeviceObject, this.DeviceObject.DeviceIdentification.Type).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return 0;
                }

                return result;
            }

            set
            {
                var param = (ParameterHelper.GetParameter((long)NetworkParameterIndex.DiagnosticsAddress, this.DeviceObject, this.DeviceObject.DeviceIdentification.Type));
                if (param != null)
                {
                    param.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets the Disabling Mappings Start Address
        /// </summary>
        [XmlIgnore]
        public string DisablingMappingsStartAddress
        {
            get
            {
                 // The disabling range always starts at bit 0 of the byte address given by the
                 // NumberOfEnabledMappings I/O mapping.
                 var tempIec = new IecVariable(ParameterHelper.GetParameter((long)NetworkParameterIndex.NumberOfEnabledMappings,this.DeviceObject, this.DeviceObject.DeviceIdentification.Type).IoMapping.IecAddress);
                 return new IecVariable(string.Format(CultureInfo.InvariantCulture,"%QX{0}.0",tempIec.Address)).ToString();
            }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether the device is serial.
        /// </summary>
        [XmlIgnore]
        protected abstract bool IsSerial
        {
            get;
        }

        /// <summary>
        /// Object added event handler to create the Custom Modbus Driver ID
        /// </summary>
        public static void InitModbusHooks()
        {
            ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
            ObjectMgr.ObjectRenamed += ObjectMgr_OnObjectRenamed;
        }

        /// <summary>
        /// Is this a modbus device.
        /// Checks if module is Modbus.
        /// </summary>
        /// <param name="deviceId">
        /// Name of Module to evaluate
        /// </param>
        /// <returns>
        /// True if Module is Modbus, false if not
        /// </returns>
        public static bool IsModbusDeviceId(string deviceId)
        {
            return (Array.IndexOf(AllModbusDevices, deviceId) != -1);
        }

        /// <summary>
        /// Add Devices into the configuration file.
        /// This is to handle creating the mapping objects from default devices.
        /// </summary>
        /// <param name="sender">CoDeSys Framework param.</param>
        /// <param name="e">CoDeSys Framework param.</param>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handler is visible in order to control execution order")]
        public static void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            // This is called by the event that is broadcast by CoDeSys when objects are added. We need to determine if it is a Modbus device that we must add.
            IMetaObject meta = ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            var device = meta.Object as IDeviceObject;
            if (device != null && IsModbusDeviceId(device.DeviceIdentification.Id))
            {
                // File is Modbus we can continue.
                Configuration config = DeviceDataBase.GetConfiguration(meta.ProjectHandle, meta.ObjectGuid);
                if (config != null)
                {
                    // A failed restore means no stored entry could be restored, so new data is
                    // built from the device and added to the configuration.
                    bool restoreSuccessful = config.RestoreDevice(config.GetDevice(meta.ObjectGuid, false));

                    // first check that there hasn't been an error restoring the device perhaps the device id has changed
                    if (!restoreSuccessful)
                    {
                        // No stored Configuration so add the Device to the configuration
                        ModbusCommonData newModbus = From(device, config);
                        newModbus.ParentUniqueId = meta.ParentObjectGuid;
                        // This repeats the enclosing condition, so it is always true here.
                        if (!restoreSuccessful)
                        {
                            config.AddDevice(newModbus);
                            config.SaveToStream(null);
                        }

                        newModbus.OnAdded();
                    }
                    else
                    {
                        // Device is already created
                        ((ModbusCommonData)config.GetDevice(meta.ObjectGuid, true)).OnAdded();
                    }
                }

                // We have to store the id on an variable for improved performance
                string moduleId = device.DeviceIdentification.Id;
                bool isIdentification = device.DeviceIdentification is IModuleIdentification;
                bool isModbusRtuMaster = moduleId == ModbusRtuMasterDeviceId;
                bool isModbusTcpClient = moduleId == ModbusTcpClientDeviceId;
                bool isModbusTcpServer = moduleId == ModbusTcpServerDeviceId;
                bool isModbusRtuSave = moduleId == ModbusRtuSlaveDeviceId;

                // Get the current object
                var currentObj = ObjectMgr.GetObjectToModify(e.ProjectHandle, e.ObjectGuid);

                bool objectIsChanged = false;
                if (currentObj.Object is IDeviceObject)
                {
                    foreach (IConnector connector in (currentObj.Object as IDeviceObject).Connectors)
                    {
                        // Server and slave devices get a fixed address on the client-address
                        // parameter, and master and client devices on the unit ID. This happens
                        // when the address is automatic, and also when pasting, which would
                        // otherwise keep the copied address.
                        if ((isModbusTcpServer || isModbusRtuSave) && !isIdentification)
                        {
                            IParameter slaveParam = ParameterHelper.GetConnectorParameter((long)NetworkConnectorParameterIndex.ConnectorClientAddress, connector);
                            if (slaveParam != null && (slaveParam.IoMapping.AutomaticIecAddress || (!slaveParam.IoMapping.AutomaticIecAddress && CoDeSysDeviceHelper.IsPasting)))
                            {
                                objectIsChanged = true;
                                slaveParam.IoMapping.AutomaticIecAddress = false;
                                IecVariable nextIecAddress = ModbusHelper.GetNextIECAddress(currentObj.Object as IDeviceObject);
                                // For a bit address, the digits and dots are stripped to keep the
                                // prefix, then the address is added back with bit 0.
                                slaveParam.IoMapping.IecAddress = nextIecAddress.IsBit ? string.Format(CultureInfo.InvariantCulture, "{0}.0", Regex.Replace(nextIecAddress.ToString(), "[.0-9]", string.Empty) + nextIecAddress.Address.ToString(CultureInfo.InvariantCulture)) : nextIecAddress.ToString();
                            }
                        }
                        else if ((isModbusRtuMaster || isModbusTcpClient) && device.DeviceInfo.Name == ModbusHelper.MODBUSDevice)
                        {
                            ////Update Unit ID address for modbus master connector only
                            IParameter moduleParam = ParameterHelper.GetConnectorParameter((long)NetworkConnectorParameterIndex.UnitId, connector);
                            if (moduleParam != null && (moduleParam.IoMapping.AutomaticIecAddress || (!moduleParam.IoMapping.AutomaticIecAddress && CoDeSysDeviceHelper.IsPasting)))
                            {
                                objectIsChanged = true;
                                moduleParam.IoMapping.AutomaticIecAddress = false;
                                IecVariable nextIecAddress = ModbusHelper.GetNextIECAddress(currentObj.Object as IDeviceObject);
                                // The unit ID always gets a 'D' size at the next free location and
                                // address.
                                moduleParam.IoMapping.IecAddress = new IecVariable(nextIecAddress.Location, 'D', nextIecAddress.Address).ToString();
                            }
                        }
                    }
                }

                ObjectMgr.SetObject(currentObj, objectIsChanged, null);

                // forceRename is true when the stored stub name equals the current name. In that
                // case no rename is issued.
                bool forceRename = string.CompareOrdinal(ObjectMgr.GetMetaObjectStub(meta.ProjectHandle, meta.ObjectGuid).Name, currentObj.Name) == 0;

                // If the name is the same as object name, no rename is needed (Issue [91.101.044])
                if ((isModbusRtuMaster || isModbusTcpClient || isModbusTcpServer || isModbusRtuSave) && !isIdentification && !forceRename)
                {
                    // Renaming to the current name raises ObjectRenamed, which makes the task name
                    // and child mapping names follow the device.
                    ObjectMgr.RenameObject(currentObj.ProjectHandle, currentObj.ObjectGuid, currentObj.Name);
                }

                // It is necessary to make the mapping IoProperties independent each other.
                // We just check if the device is a Mapping and if it is part of a master or slave
                // to start doing the job.
                if (ModbusHelper.ModbusMappings.Contains(device.DeviceInfo.Name) && config != null)
                {
                    var mappingDevice = config.GetDevice(device.MetaObject.ObjectGuid) as ModbusMappingData;

                    // If the user is pasting a Modbus Module we do this actions
                    // if we do not check also to cutting the device the check for the pasting will change on the duplication
                    if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
                    {
                        // The static list is replaced, not appended to, so addresses from an
                        // earlier paste do not carry over.
                        ModbusMappingData.IECRefList = new List<IecVariableRef>();
                        foreach (IIecVariableReferenceble refItem in CoDeSysDeviceHelper.GetDevices<IIecVariableReferenceble>(null))
                        {
                            IDeviceObject obj = (refItem as DeviceDataBase).DeviceObject;
                            if (obj != null && ModbusHelper.IsModbus(ObjectMgr.GetObjectToRead(obj.MetaObject.ProjectHandle, obj.MetaObject.ObjectGuid).Object as IDeviceObject))
                            {
                                IDeviceInclusionCheck checker = refItem as IDeviceInclusionCheck;
                                if (checker != null && checker.IncludeDevice())
                                {
                                    foreach (IecVariableRef iecVar in refItem.GetAllIecVariables())
                                    {
                                        ModbusMappingData.IECRefList.Add(iecVar);
                                    }
                                }
                            }
                        }

                        // mappingDevice comes from an 'as' cast and is not checked for null before
                        // use.
                        mappingDevice.GetModifyableCopy();
                        mappingDevice.SetInitialIecAddress();
                        mappingDevice.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Device from device object
        /// </summary>
        /// <param name="device">
        /// Device Object to Create ModbusData for
        /// </param>
        /// <param name="config">
        /// Configuration to data go into
        /// </param>
        /// <returns>
        /// Device data for modbus.
        /// </returns>
        public static ModbusCommonData From(IDeviceObject device, Configuration config)
        {
            ModbusCommonData data = null;
            // Any device with module identification becomes mapping data. Other devices are chosen
            // by ID, and an unknown ID returns null.
            if (device.DeviceIdentification is IModuleIdentification)
            {
                // Check if this is a mapping device
                data = config == null ? new ModbusMappingData(device) : new ModbusMappingData(device.MetaObject.ObjectGuid, config);
            }
            else
            {
                switch (device.DeviceIdentification.Id)
                {
                    // Create appropriate data object based on the type of device.
                    case ModbusTcpServerDeviceId:
                        data = config == null ? new ModbusTcpServerData(device) : new ModbusTcpServerData(device.MetaObject.ObjectGuid, config);
                        break;
                    case ModbusTcpClientDeviceId:
                        data = config == null ? new ModbusTcpClientData(device) : new ModbusTcpClientData(device.MetaObject.ObjectGuid, config);
                        break;
                    case ModbusRtuSlaveDeviceId:
                        data = config == null ? new ModbusRtuSlaveData(device) : new ModbusRtuSlaveData(device.MetaObject.ObjectGuid, config);
                        break;
                    case ModbusRtuMasterDeviceId:
                        data = config == null ? new ModbusRtuMasterData(device) : new ModbusRtuMasterData(device.MetaObject.ObjectGuid, config);
                        break;
                }
            }

            return data;
        }

        /// <summary>
        /// Get all IEC Variables
        /// </summary>
        /// <returns>
        /// Enumerable list of Mappings
        /// </returns>
        public override IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            // The diagnostic block is always reported as DiagnosticByteSize bytes starting at %QB
            // with the diagnostics start address.
            yield return new IecVariableRef(
                new IecVariableRange(string.Format("%QB{0}", this.DiagnosticsStartAddress.ToString()), DiagnosticByteSize),
                Access.DataPointWriteAllowed,
                ShareOption.SharedByReducunt,
                ShareOption.NotShared,
                this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                this.DeviceName, Strings.CpuDataBase_Diagnostics);

            // The 2 first devices keep their disabling parameters in their mappings instead of on the device
            if (!this.DeviceId.Equals(ModbusTcpClientDeviceId) && !this.DeviceId.Equals(ModbusRtuMasterDeviceId))
            {
                yield return new IecVariableRef(
                new IecVariableRange(this.DisablingMappingsStartAddress, DisablingMapBitSize),
                Access.ReadAllowed,
                ShareOption.NotShared,
                ShareOption.NotShared,
                this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                this.DeviceName, Strings.ModbusDataBase_DisablingMappings);
            }
            else
            {
                foreach (ModbusMappingData currentMapping in this.GetMappings(true, true))
                {
                    var tempIec = new IecVariable(currentMapping.GetParameter(2L).IoMapping.IecAddress);
                    yield return new IecVariableRef(
                    new IecVariableRange(string.Format(CultureInfo.InvariantCulture,"%QX{0}.0",tempIec.Address), DisablingMapBitSize),
                    Access.ReadAllowed,
                    ShareOption.NotShared,
                    ShareOption.NotShared,
                    this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                    currentMapping.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                    currentMapping.MetaObject.Name, Strings.ModbusDataBase_DisablingMappings);
                }
            }

            // Only slave and server devices report data ranges. Coils and input status map to %QX,
            // and the rest map to %QW. The Length parameter is parsed with the current culture.
            foreach (ModbusMappingData currentMapping in this.GetMappings(false))
            {
                // For the 2 first devices there are no data paramenters so we avoid to return anithing
                if (!this.DeviceId.Equals(ModbusTcpClientDeviceId) && !this.DeviceId.Equals(ModbusRtuMasterDeviceId))
                {
                    ModbusDataType data = currentMapping.DataType;
                    if (data.Equals(ModbusDataType.Coil) || data.Equals(ModbusDataType.HoldingRegister))
                    {
                        yield return new IecVariableRef(
                        new IecVariableRange(data.Equals(ModbusDataType.Coil) ? string.Format("%QX{0}.0", currentMapping.GetParameter((long)NetworkParameterIndex.StartAddress).Value) : string.Format("%QW{0}", currentMapping.GetParameter((long)NetworkParameterIndex.StartAddress).Value), int.Parse(currentMapping.GetParameter((long)NetworkParameterIndex.Length).Value)),
                        Access.ReadAllowed,
                        ShareOption.NotShared,
                        ShareOption.SharedByReducunt,
                        this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                        currentMapping.MetaObject.ObjectGuid,
                        currentMapping.MetaObject.Name, Strings.ModbusDataBase_Data);
                    }
                    else
                    {
                        yield return new IecVariableRef(
                        new IecVariableRange(data.Equals(ModbusDataType.InputStatus) ? string.Format("%QX{0}.0",currentMapping.GetParameter((long)NetworkParameterIndex.StartAddress).Value) : string.Format("%QW{0}",currentMapping.GetParameter((long)NetworkParameterIndex.StartAddress).Value), int.Parse(currentMapping.GetParameter((long)NetworkParameterIndex.Length).Value)),
                        Access.ReadAllowed,
                        ShareOption.NotShared,
                        ShareOption.SharedByReducunt,
                        this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
                        currentMapping.MetaObject.ObjectGuid,
                        currentMapping.MetaObject.Name, Strings.ModbusDataBase_Data);
                    }
                }
            }
        }

        /// <summary>
        /// Verify Settings
        /// </summary>
        /// <param name="verifier">
        /// Verifier Object
        /// </param>
        /// <param name="afterCompile">
        /// Verify after a compilation has occurred
        /// </param>
        /// <exception cref="Exception">
        /// Exceptions that were thrown from the verification code.
        /// </exception>
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // Range overlap is checked only before compilation.
            if (!afterCompile)
            {
                VerifyMappingsRange(verifier, this.GetMappings(true));
            }
        }

        /// <summary>
        /// Update Bus Cycle Task Information
        /// </summary>
        public void UpdateBusCycleTaskInformation()
        {
            foreach (IConnector2 connector in this.DeviceObject.Connectors)
            {
                var driver = connector.DriverInfo as IDriverInfo5;

                if (driver != null)
                {
                    // The task name and GUID are written only when they differ, which avoids
                    // needless changes to the driver info.
                    if (driver.BusCycleTaskGuid != this.Task.ObjectId)
                    {
                        driver.BusCycleTaskGuid = this.Task.ObjectId;
                    }

                    if (driver.BusCycleTask != this.Task.Name)
                    {
                        driver.BusCycleTask = this.Task.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Triggered when the device it is added to the configuration
        /// </summary>
        internal override void OnAdded()
        {
            // A modifiable copy is taken before saving, so the added device is written through the
            // object manager.
            this.GetModifyableCopy();
            this.Save();
        }

        /// <summary>
        /// Verify the Modbus Settings.
        /// </summary>
        /// <param name="verifier">
        /// Verifier Interface.
        /// </param>
        /// <param name="modbus">
        /// Modbus Device.
        /// </param>
        /// <exception cref="Exception">
        /// Exceptions that were thrown from the verification code.
        /// </exception>
        protected void VerifyModbusData(IVerifier verifier, ModbusDataBase modbus)
        {
            this.ValidateCycle();
            this.ValidateTimeOut();
            bool isMasterDevice = (modbus is ModbusRtuMasterData);
            List<ModbusMappingData> mappingsList = new List<ModbusMappingData>();
            List<ModbusMappingData> list = this.GetMappings(true, true);
            List<ModbusMappingData> listToCompare = new List<ModbusMappingData>();

            // Each pass takes list[indx] as the head of a group, moves every mapping that matches
            // it into listToCompare, and removes those mappings from list. A master groups by
            // slave address alone, while other devices also match on destination IP and TCP port.
            for (int indx = 0; indx < list.Count; indx++)
            {
                listToCompare.Add(list[indx]);
                for (int indx2 = 0; indx2 < list.Count; indx2++)
                {
                    if (list[indx] != list[indx2])
                    {
                        if (isMasterDevice)
                        {
                            if (list[indx].SlaveAddress == list[indx2].SlaveAddress)
                            {
                                listToCompare.Add(list[indx2]);
                                // indx2 is stepped back after RemoveAt so the element that shifts
                                // into the freed slot is still examined.
                                list.RemoveAt(indx2);
                                indx2--;
                            }
                        }
                        else if (list[indx].SlaveAddress == list[indx2].SlaveAddress && list[indx].DestinationIp == list[indx2].DestinationIp && list[indx].TcpPort == list[indx2].TcpPort)
                        {
                            listToCompare.Add(list[indx2]);
                            list.RemoveAt(indx2);
                            indx2--;
                        }
                    }
                }

                // The head is removed and indx stepped back, so the loop always restarts at index
                // 0 until list is empty.
                list.RemoveAt(indx);
                indx--;

                foreach (ModbusMappingData mapping1 in listToCompare)
                {
                    // Children of every mapping in the group are collected, and their ranges
                    // are then checked together.
                    foreach (ModbusMappingData mapping2 in this.GetMappings(false))
                    {
                        if (mapping1.UniqueId == mapping2.ParentUniqueId)
                        {
                            mappingsList.Add(mapping2);
                        }
                    }
                }

                VerifyMappingsRange(verifier, mappingsList);

                // Both lists are reused for the next group, so they are cleared here.
                mappingsList.Clear();
                listToCompare.Clear();
            }
        }

        /// <summary>
        /// Verifies Modbus Mappings Start and End address.
        /// </summary>
        /// <param name="verifier">
        /// Verifier model to use.
        /// </param>
        /// <param name="mappingList">
        /// Mapping list to verify.
        /// </param>
        private static void VerifyMappingsRange(IVerifier verifier, List<ModbusMappingData> mappingList)
        {
            // The list is sorted in place, which reorders the caller's list. Each time the data
            // type changes, the lists built for the previous type are validated and then cleared,
            // so ranges are compared only within one data type.
            mappingList.Sort(new MappingDataTypeComparer());
            ModbusDataType lastDataType = ModbusDataType.None;
            List<ModbusMappingData> readOnlyList = new List<ModbusMappingData>();
            List<ModbusMappingData> writeOnlyList = new List<ModbusMappingData>();
            foreach (ModbusMappingData mapping in mappingList)
            {
                if (lastDataType != mapping.DataType)
                {
                    // On the first mapping both lists are still empty, so these calls report
                    // nothing.
                    ValidateMappings(verifier, readOnlyList, true);
                    ValidateMappings(verifier, writeOnlyList, false);
                    lastDataType = mapping.DataType;
                    readOnlyList.Clear();
                    writeOnlyList.Clear();
                }

                switch (mapping.FunctionType)
                {
                    case ModbusFunctionType.Read:
                        readOnlyList.Add(mapping);
                        break;
                    case ModbusFunctionType.Write:
                    case ModbusFunctionType.MaskWrite:
                        writeOnlyList.Add(mapping);
                        break;
                    // A ReadWrite mapping goes into both lists, so it is checked for overlap
                    // against readers and against writers.
                    case ModbusFunctionType.ReadWrite:
                        readOnlyList.Add(mapping);
                        writeOnlyList.Add(mapping);
                        break;
                    default:
                        readOnlyList.Add(mapping);
                        break;
                }
            }

            // The last group of data types has no following type change, so it is validated after
            // the loop ends.
            ValidateMappings(verifier, readOnlyList, true);
            ValidateMappings(verifier, writeOnlyList, false);
        }

        /// <summary>
        /// Validate the list of mappings that are passed to it no
        /// matter what they are.
        /// Should be either read only list or write only list.
        /// </summary>
        /// <param name="verifier">
        /// Verifier Object
        /// </param>
        /// <param name="mappingList">
        /// Mapping List to be validated.
        /// </param>
        /// <param name="isRead">
        /// A Read List?
        /// </param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "NormalizeStringsToUppercase suggests invalid.")]
        private static void ValidateMappings(IVerifier verifier, List<ModbusMappingData> mappingList, bool isRead)
        {
            if (mappingList.Count > 0)
            {
                // Row i is removed once it has been compared with every other entry, so each
                // remaining pair is seen at most twice, once from each side. Once as i and once as
                // j, each overlapping pair is reported in both directions.
                for (int i = mappingList.Count - 1; i >= 0; i--)
                {
                    for (int j = mappingList.Count - 1; j >= 0; j--)
                    {
                        if (mappingList[i] != mappingList[j])
                        {
                            if (!MappingDataTypeComparer.IsValidRange(mappingList[i], mappingList[j], isRead))
                            {
                                Guid objectId = new Guid();
                                string errorString = string.Empty;
                                // The lower and higher mapping index are ordered so the message
                                // names the pair the same way whichever mapping is i.
                                int minIndex = (mappingList[i].MappingIndex < mappingList[j].MappingIndex) ? mappingList[i].MappingIndex : mappingList[j].MappingIndex;
                                int maxIndex = (mappingList[i].MappingIndex > mappingList[j].MappingIndex) ? mappingList[i].MappingIndex : mappingList[j].MappingIndex;
                                string typeName = mappingList[i].DeviceObject.DeviceInfo.Name.ToLowerInvariant();
                                string firstDeviceName = mappingList[i].ParentDevice.DeviceName;
                                string secondDeviceName = mappingList[j].ParentDevice.DeviceName;

                                // When the parent is itself a mapping, the error is attached to
                                // the grandparent device. The message names both parent devices
                                // only when those names differ.
                                if (mappingList[i].ParentDevice is ModbusMappingData)
                                {
                                    objectId = mappingList[i].ParentDevice.ParentUniqueId;
                                    string functionType = isRead ? ModbusFunctionType.Read.ToString().ToLowerInvariant() : ModbusFunctionType.Write.ToString().ToLowerInvariant();
                                    if (mappingList[i].ParentDevice.DeviceName != mappingList[j].ParentDevice.DeviceName)
                                    {
                                        errorString = string.Format(CultureInfo.InvariantCulture, Strings.ModbusDataBase_MappingDataRangeNotValidMCD, new object[] { functionType, typeName, mappingList[i].MappingIndex, mappingList[j].MappingIndex, firstDeviceName, secondDeviceName });
                                    }
                                    else
                                    {
                                        errorString = string.Format(CultureInfo.InvariantCulture, Strings.ModbusDataBase_MappingDataRangeNotValidMC, new object[] { functionType, typeName, minIndex, maxIndex, firstDeviceName });
                                    }
                                }
                                else
                                {
                                    objectId = mappingList[i].ParentUniqueId;
                                    errorString = string.Format(CultureInfo.InvariantCulture, Strings.ModbusDataBase_MappingDataRangeNotValidSS, typeName, minIndex, maxIndex);
                                }

                                // The message data always carries the UniqueId of the mapping with
                                // the lower MappingIndex.
                                var guid = mappingList[i].MappingIndex < mappingList[j].MappingIndex ? mappingList[i].UniqueId : mappingList[j].UniqueId;

                                var msg = verifier.NotifyError(objectId, errorString);
                                verifier.SetMessageData(msg, new object[] { guid, isRead });
                            }
                        }
                    }

                    // Removing entries empties the list that was passed in. VerifyMappingsRange
                    // clears its lists afterwards anyway.
                    mappingList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Track when the modbus data device is removed and delete task info.
        /// </summary>
        /// <param name="sender">
        /// Object that sent the object.
        /// </param>
        /// <param name="e">
        /// Object Event args.
        /// </param>
        private static void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            var device = e.MetaObject.Object as IDeviceObject;
            if (device != null && ModbusDataBase.IsModbusDeviceId(device.DeviceIdentification.Id))
            {
                // File is Modbus we can continue.
                Configuration config = DeviceDataBase.GetConfiguration(e.MetaObject.ProjectHandle, e.MetaObject.ParentObjectGuid);
                if (config != null)
                {
                    ModbusCommonData m = config.GetDevice(e.MetaObject.ObjectGuid) as ModbusCommonData;
                    // The configuration is looked up under the parent GUID, and GetDevice's result
                    // is passed to RemoveDevice without a null check.
                    config.RemoveDevice(m);
                    config.SaveToStream(null);
                }
            }
        }

        /// <summary>
        /// Track when a device is RENAMED so that we may update the task.
        /// </summary>
        /// <param name="sender">
        /// Object that is the renamer.
        /// </param>
        /// <param name="e">
        /// EventArgs that is sent by CoDeSys.
        /// </param>
        private static void ObjectMgr_OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            foreach (Configuration conf in Configuration.FindConfigurationsForDevice(e.ObjectGuid, e.ProjectHandle, null))
            {
                var modbusData = conf.GetDevice(e.ObjectGuid) as ModbusDataBase;
                if (modbusData != null)
                {
                    // Mapping names follow the parent only for slave and server devices. For every
                    // Modbus device the task reference is reset to the prefix plus the new device
                    // name.
                    if (modbusData.DeviceId == ModbusRtuSlaveDeviceId || modbusData.DeviceId == ModbusTcpServerDeviceId)
                    {
                        foreach (ModbusMappingData mapping in modbusData.GetMappings(false))
                        {
                            mapping.AdjustNameAccordingToParent();
                        }
                    }

                    modbusData.Task.Name = string.Format(CultureInfo.InvariantCulture, "{0}{1}", ModbusTaskPrefix, modbusData.DeviceObject.MetaObject.Name);
                }
            }
        }

        /// <summary>
        /// Validate that the proper polling cycle is set for the task for each master or client
        /// mapping.  choose the smallest polling cycle and task cycle should be 1/5 for serial and 1/3 for tcpip
        /// </summary>
        private void ValidateCycle()
        {
            if (this.DeviceId == ModbusRtuMasterDeviceId || this.DeviceId == ModbusTcpClientDeviceId)
            {
                if (this.LowMappingPoling != -1)
                {
                    int lowestPoling = this.LowMappingPoling;
                    if (this.DeviceId == ModbusRtuMasterDeviceId)
                    {
                        ////Serial Slaves MUST divide the poling by 5 to get an accurate read of modbus data
                        this.ModbusTaskCycle = lowestPoling / 5;
                    }
                    else
                    {
                        ////Tcp client will divide polling by 3
                        this.ModbusTaskCycle = lowestPoling / 3;
                    }
                }
            }
        }

        /// <summary>
        /// Validate the task's memory cycle based on the appropriate TimeOut property
        /// </summary>
        private void ValidateTimeOut()
        {
            if (this.DeviceId == ModbusRtuMasterDeviceId || this.DeviceId == ModbusTcpClientDeviceId)
            {
                if (this.LowMappingTimeOut != -1)
                {
                    int lowestTimeOut = this.LowMappingTimeOut;
                    // This repeats the outer device check, so it is always true here.
                    if (this.DeviceId == ModbusRtuMasterDeviceId || this.DeviceId == ModbusTcpClientDeviceId)
                    {
                        // ValidateCycle runs first, so this step can only shorten the cycle. With
                        // a 20 ms cycle and a 10 ms timeout the cycle becomes 10. When no polling
                        // value exists, the timeout sets the cycle outright.
                        if (lowestTimeOut < this.ModbusTaskCycle)
                        {
                            this.ModbusTaskCycle = lowestTimeOut;
                        }
                        else if (this.LowMappingPoling == -1)
                        {
                            this.ModbusTaskCycle = lowestTimeOut;
                        }
                    }
                }
            }
        }
        #region private inner classes
        /// <summary>
        /// Used when verifing the modbus addressing
        /// </summary>
        private class MappingDataTypeComparer : IComparer<ModbusMappingData>
        {
            /// <summary>
            /// Compares all mappings of the same type in the device with eachother for valid address ranges based on function types.
            /// </summary>
            /// <param name="modbus1">
            /// First modbus mapping to validate.
            /// </param>
            /// <param name="modbus2">
            /// Second modbus mapping to validate.
            /// </param>
            /// <param name="isRead">
            /// To indicate whether isRead or write operations
            /// </param>
            /// <returns>
            /// True if the range is valid, false if not.
            /// </returns>
            public static bool IsValidRange(ModbusMappingData modbus1, ModbusMappingData modbus2, bool isRead)
            {
                // Two mappings whose function types differ, where neither is ReadWrite, never
                // conflict, so their addresses are not compared.
                if (modbus1.FunctionType != ModbusFunctionType.ReadWrite && modbus2.FunctionType != ModbusFunctionType.ReadWrite && modbus1.FunctionType != modbus2.FunctionType)
                {
                    return true;
                }

                long startAddress = 0;
                long quantity = 0;
                // Only modbus1's function type picks the parameter indexes, and the same indexes
                // are then read from modbus2. For ReadWrite the index pair follows isRead, so one
                // ReadWrite mapping is checked once in the read list and once in the write list.
                switch (modbus1.FunctionType)
                {
                    case ModbusFunctionType.Write:
                    case ModbusFunctionType.MaskWrite:
                        startAddress = 7;
                        quantity = 6;
                        break;
                    case ModbusFunctionType.Read:
                        startAddress = 4;
                        quantity = 3;
                        break;
                    case ModbusFunctionType.ReadWrite:
                        startAddress = isRead ? 4 : 7; // ReadStartAddress : WriteStartAddress
                        quantity = isRead ? 3 : 6; // ReadLength : WriteLength
                        break;
                    default:
                        startAddress = 3;
                        quantity = 2;
                        break;
                }

                //// [91.101.079] Modbus Error Range not correct.
                int length1 = int.Parse(modbus1.GetParameter(startAddress).Value, CultureInfo.InvariantCulture) - 1;
                int r1start = int.Parse(modbus1.GetParameter(quantity).Value, CultureInfo.InvariantCulture);
                int length2 = int.Parse(modbus2.GetParameter(startAddress).Value, CultureInfo.InvariantCulture) - 1;
                int r2start = int.Parse(modbus2.GetParameter(quantity).Value, CultureInfo.InvariantCulture);

                // Does the first range start or end inside the second range?
                bool m1 = (r2start <= r1start && r1start <= r2start + length2) || (r2start <= r1start + length1 && r1start + length1 <= r2start + length2);

                // Does the second range start or end inside the first range?
                bool m2 = (r1start <= r2start && r2start <= r1start + length1) || (r1start <= r2start + length2 && r2start + length2 <= r1start + length1);
                return !m1 && !m2;
            }

            /// <summary>
            /// Compares to other ModbusMappings to determine which is greater than or less than.
            /// </summary>
            /// <param name="modbus1">
            /// ModbusMapping to compare.
            /// </param>
            /// <param name="modbus2">
            /// ModbusMapping to compare to.
            /// </param>
            /// <returns>
            /// -1 if modbus1 is greater than modbus2. 0 if they are the same
            /// 1 if modbus2 is greater than modbus1.
            /// </returns>
            [SuppressMessage("Microsoft.Usage", "CA1307: Does not explicitly provide a StringComparison.", Justification = "Explicity StringComparison is not needed in this context.")]
            public int Compare(ModbusMappingData modbus1, ModbusMappingData modbus2)
            {
                // Sorting by the DataType name keeps mappings of the same data type next to each
                // other, which VerifyMappingsRange relies on when it groups runs of one type.
                return string.Compare(modbus1.DataType.ToString(), modbus2.DataType.ToString(), StringComparison.CurrentCulture);
            }
        }

        /// <summary>
        /// Modbus Task Management Class.
        /// </summary>
        private class ModbusTask : IModbusTask
        {
            /// <summary>
            /// Task object.
            /// </summary>
            private ITaskObject _task;

            /// <summary>
            /// Modbus Device Parent.
            /// </summary>
            private ModbusDataBase _parent;

            /// <summary>
            /// Initializes a new instance of the ModbusTask class.
            /// </summary>
            /// <param name="parent">Device for the task</param>
            public ModbusTask(ModbusDataBase parent)
            {
                this._parent = parent;
            }

            /// <summary>
            /// Gets or sets the Task Name
            /// </summary>
            public string Name
            {
                get
                {
                    return GetTaskName(this._parent.DeviceObject);
                }

                set
                {
                    this._parent.GetModifyableCopy();
                    // Any quotes the caller gives are trimmed, and the value is stored quoted
                    // once, so "'x'" and "x" both become 'x'.
                    ParameterHelper.GetParameter((long)NetworkParameterIndex.TaskReference, this._parent.DeviceObject, this._parent.DeviceObject.DeviceIdentification.Type).Value = string.Format(CultureInfo.InvariantCulture, "'{0}'", value.Trim(new char[] { '\'' }));
                    this._parent.Save();
                }
            }

            /// <summary>
            /// Gets the Task Object
            /// </summary>
            public ITaskObject Object
            {
                get
                {
                    if (this._task == null)
                    {
                        this._task = this.FindTask(null);
                    }
                    else
                    {
                        // A cached task with no MetaObject has been deleted, so the cache is
                        // dropped and the lookup runs again by name.
                        if (this._task.MetaObject == null)
                        {
                            this._task = null;
                            return this.Object;
                        }
                    }

                    return this._task;
                }
            }

            /// <summary>
            /// Gets the Object ID
            /// </summary>
            public Guid ObjectId
            {
                get { return this.Object.MetaObject.ObjectGuid; }
            }

            /// <summary>
            /// Gets the Task Container.
            /// </summary>
            private IMetaObjectStub TaskContainer
            {
                get { return CoDeSysDeviceHelper.FindObjectInProject(this._parent.Configuration.ProjectHandle, this._parent.Configuration.TargetId, typeof(ITaskConfigObject)); }
            }

            /// <summary>
            /// Apply The Modbus Parameters
            /// </summary>
            public void ApplyModbusParameters()
            {
                IParameter taskCycle = this._parent.TaskCycle;
                string cycle = taskCycle.Value;
                string unit = string.IsNullOrEmpty(taskCycle.Unit) ? "ms" : taskCycle.Unit;
                string priority = ConfigurationOptions.ModbusTaskPriority.Value.ToString(CultureInfo.InvariantCulture);
                string watchdoogTime = "1000";
                string watchdogTimeUnit = "ms";
                // The task is modified only when a setting differs: cyclic, interval and unit from
                // TaskCycle, the configured priority, and the watchdog disabled at 1000 ms. An
                // empty unit defaults to ms.
                if (this.Object.KindOf != KindOfTask.kotCyclic || this.Object.Interval != cycle || this.Object.IntervalUnit != unit || this.Object.Priority != priority || this.Object.Watchdog.Enabled || this.Object.Watchdog.Time != watchdoogTime || this.Object.Watchdog.TimeUnit != watchdogTimeUnit)
                {
                    // this._task is used here because the Object getter above has just filled it.
                    ITaskObject nonConstObj = ObjectMgrHelper.GetObjectToModify(this._task.MetaObject) as ITaskObject;
                    nonConstObj.KindOf = KindOfTask.kotCyclic;
                    nonConstObj.Interval = cycle;
                    nonConstObj.IntervalUnit = unit;
                    nonConstObj.Priority = priority;
                    nonConstObj.Watchdog.Enabled = false;
                    nonConstObj.Watchdog.Time = watchdoogTime;
                    nonConstObj.Watchdog.TimeUnit = watchdogTimeUnit;
                    ObjectMgr.SetObject(nonConstObj.MetaObject, true, null);
                }
            }

            /// <summary>
            /// Create the task.
            /// </summary>
            public void Create()
            {
                string taskName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", ModbusTaskPrefix, this._parent.DeviceObject.MetaObject.Name);
                IMetaObjectStub container = this.TaskContainer;
                // After an import the stored task reference may name a task that no longer exists
                // under that exact name, so that name is reused.
                if (this.Name.StartsWith(ModbusTaskPrefix, StringComparison.Ordinal) && this.FindTask(null) == null)
                {
                    // CoDeSys Imports Change the Task names so we have to read the actual name and set it
                    taskName = this.Name;
                }

                // Delete all tasks with the same name
                foreach (Guid taskGuid in container.SubObjectGuids)
                {
                    IMetaObjectStub taskStub = ObjectMgr.GetMetaObjectStub(container.ProjectHandle, taskGuid);

                    if (taskStub.Name.Equals(taskName, StringComparison.Ordinal))
                    {
                        ObjectMgr.RemoveObject(taskStub.ProjectHandle, taskStub.ObjectGuid);
                    }
                }

                ITaskObject foundTask = ObjectMgrHelper.FindObject<ITaskObject>(container.ProjectHandle, task => task.MetaObject.Name == taskName);

                if (foundTask == null)
                {
                    this._task = CoDeSysDeviceHelper.CreateAndAddObjectToProject(CodeBase.Guids.ObjectGuids.TaskObjectFactoryGuid, new string[0], container.ProjectHandle, container.ObjectGuid, taskName, null) as ITaskObject;
                    if (this._task != null)
                    {
                        // Setting Name also writes the task reference parameter back to the
                        // device.
                        this.Name = taskName;
                        string pouName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", this._parent.DeviceObject.MetaObject.Name, "_Instance.Task");
                        this._task.POUs.Add(this._task.CreatePOU(pouName));
                    }
                }
            }

            /// <summary>
            /// Remove the task.
            /// </summary>
            public void Remove()
            {
                this.Remove(null);
            }

            /// <summary>
            /// Remove the task based on a device that has been deleted already.
            /// </summary>
            /// <param name="device">
            /// Device that has been removed, used to find the task object to remove.
            /// </param>
            public void Remove(IDeviceObject device)
            {
                ITaskObject task = this.FindTask(device);
                // The existence check guards against a task that was deleted while its stub was
                // still reachable. The cache is cleared whether or not a task was removed.
                if (task != null && ObjectMgr.ExistsObject(task.MetaObject.ProjectHandle, task.MetaObject.ObjectGuid))
                {
                    ObjectMgr.RemoveObject(task.MetaObject.ProjectHandle, task.MetaObject.ObjectGuid);
                }

                this._task = null;
            }

            /// <summary>
            /// Gets the name of the task from the device object.
            /// </summary>
            /// <param name="device">
            /// Device object from which to get the task name.
            /// </param>
            /// <returns>
            /// Name of the task assigned to the device.
            /// </returns>
            private static string GetTaskName(IDeviceObject device)
            {
                IParameter taskRef = ParameterHelper.GetParameter((long)NetworkParameterIndex.TaskReference, device, device.DeviceIdentification.Type);

                // Still in this scenario, in some cases does not return the full name.
                string taskValue = (taskRef != null) ? taskRef.Value.Trim(new char[] { '\'' }) : string.Empty;

                string fullTaskName = ModbusTaskPrefix + device.MetaObject.Name;

                // If it's not the same as expected, better to construct the task name
                if (taskValue != fullTaskName)
                {
                    taskValue = taskValue.Replace(device.DeviceInfo.Name.Replace(" ", "_"), device.MetaObject.Name);
                }

                return taskValue;
            }

            /// <summary>
            /// Find the task based on a device that has been removed already or using the
            /// name of the task object.
            /// </summary>
            /// <param name="device">
            /// Device that has been removed, used to find the task object to remove.
            /// If null a search for the Task by name will happen.
            /// </param>
            /// <returns>
            /// Task Object if found.  Null if not found.
            /// </returns>
            private ITaskObject FindTask(IDeviceObject device)
            {
                IMetaObjectStub container = this.TaskContainer;
                string taskName = (device != null) ? GetTaskName(device) : this.Name;

                foreach (Guid taskGuid in container.SubObjectGuids)
                {
                    IMetaObjectStub taskStub = ObjectMgr.GetMetaObjectStub(container.ProjectHandle, taskGuid);

                    // The task name is matched ordinally against the container's direct children,
                    // and the first match wins.
                    if (taskStub.Name.Equals(taskName, StringComparison.Ordinal))
                    {
                        var task = ObjectMgr.GetObjectToRead(taskStub.ProjectHandle, taskStub.ObjectGuid);
                        return task.Object as ITaskObject;
                    }
                }

                return null;
            }
        }
        #endregion
    }
}
