/*
 * Base data for Modbus devices in a device configuration. It exposes numbered connector and device
 * parameters as typed properties and walks the object tree to collect ModbusMappingData children.
 * Every parameter property goes through DeviceObject. DeviceObject normally comes from the base
 * class, but when a device without a meta object was passed to the constructor, DeviceObject falls
 * back to that stored device. GetMappings recurses over sub-objects. It reuses instances
 * registered in the Configuration and builds temporary ones for the rest.
 */
namespace Evsatro.Devices.Modbus
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;

    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Modules.Modbus;
    using Evsatro.Utilities.IecVar;

    [Serializable]
    public abstract class ModbusCommonData : DeviceDataBase
    {
        /// <summary>
        /// Holds the device passed to the IDeviceObject constructor, but only when that device has
        /// no MetaObject. DeviceObject falls back to it whenever the base property returns null.
        /// </summary>
        private IDeviceObject _deviceNoMetaObject;

        protected ModbusCommonData()
        {
            // Set the device as no device shape.
            this.Attributes |= DeviceAttributes.NoDeviceShape;
        }

        protected ModbusCommonData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
            // Set the device as no device shape.
            this.Attributes |= DeviceAttributes.NoDeviceShape;
        }

        /// <summary>
        /// Builds data around an existing device object. It first chains with an empty id and no
        /// configuration. It then takes MetaObject, UniqueId and ParentUniqueId from the device's
        /// meta object when there is one.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Chain call to constructor has desired effects here")]
        protected ModbusCommonData(IDeviceObject device)
            : this(Guid.Empty, null)
        {
            this.MetaObject = device.MetaObject;

            // Without a meta object there are no ids to copy, so the device is kept and reached
            // later through DeviceObject instead.
            if (device.MetaObject == null)
            {
                this._deviceNoMetaObject = device;
            }
            else
            {
                this.UniqueId = device.MetaObject.ObjectGuid;
                this.ParentUniqueId = device.MetaObject.ParentObjectGuid;
            }
        }

        #region Properties

        /// <summary>
        /// Returns empty here. DisablingMappings compares this against two fixed identifiers, so
        /// only overrides that return one of those take that branch.
        /// </summary>
        [XmlIgnore]
        public virtual string DeviceId
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns false here. When an override returns true, MaxChildCount reads its parameter,
        /// and GetMappings treats a ModbusMappingData as an intermediate node to descend into.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsModbusDevice
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Prefers the base device object and falls back to the stored one, cast to IDeviceObject9.
        /// The result is null when neither is available or when the stored object does not
        /// implement IDeviceObject9.
        /// </summary>
        [XmlIgnore]
        public override IDeviceObject9 DeviceObject
        {
            get
            {
                if (base.DeviceObject == null)
                {
                    return this._deviceNoMetaObject as IDeviceObject9;
                }

                return base.DeviceObject;
            }
        }

        /// <summary>
        /// Stored as text in parameter 1 of the first connector. The getter parses it with
        /// invariant culture and returns -1 when the parameter is missing or not an integer; for
        /// example "7" gives 7 and "" gives -1. The setter writes the invariant text, so 12 becomes
        /// "12", and it needs the parameter to exist.
        /// </summary>
        [XmlIgnore]
        public int MappingIndex
        {
            get
            {
                var mappingIndexParameter = ParameterHelper.GetConnectorParameter(1, this.DeviceObject.Connectors[0]);
                if (mappingIndexParameter == null || !int.TryParse(
                    mappingIndexParameter.Value,
                    System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out int mapppingIndex))
                {
                    return -1;
                }

                return mapppingIndex;
            }
            set
            {
                var mappingIndexParameter = ParameterHelper.GetConnectorParameter(1, this.DeviceObject.Connectors[0]);
                mappingIndexParameter.Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Read from device parameter 8, looked up by the device type. This happens only for
        /// ModbusDataBase instances or instances that report IsModbusDevice. All other instances,
        /// and values that do not parse as integers, give 0.
        /// </summary>
        [XmlIgnore]
        public int MaxChildCount
        {
            get
            {
                if (this is ModbusDataBase || this.IsModbusDevice)
                {
                    var maxChildrenCountParameter = ParameterHelper.GetParameter(8, this.DeviceObject, this.DeviceObject.DeviceIdentification.Type);
                    if (!int.TryParse(
                        maxChildrenCountParameter.Value,
                        System.Globalization.NumberStyles.Integer,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out int maxChildCount))
                    {
                        return 0;
                    }

                    return maxChildCount;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The base address comes from a parameter on ChildConnector and the size from
        /// DiagInfoSize. With no parameter, the range is made from address 0 and size 0. The value
        /// goes through Convert.ToInt32, so non-numeric text throws FormatException instead of
        /// falling back.
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                var diagInfoBaseAddressParam = ParameterHelper.GetConnectorParameter(2147483650, this.ChildConnector);
                if (diagInfoBaseAddressParam == null)
                {
                    return DeviceHelper.MakeDiagAddress(0, 0);
                }

                var diagInfoAddress = Convert.ToInt32(diagInfoBaseAddressParam.Value, System.Globalization.CultureInfo.InvariantCulture);
                return DeviceHelper.MakeDiagAddress(diagInfoAddress, this.DiagInfoSize);
            }

            // Only the start address is written; the size is not stored. Nothing happens when the
            // parameter is absent.
            set
            {
                var diagInfoBaseAddressParam = ParameterHelper.GetConnectorParameter(2147483650, this.ChildConnector);
                if (diagInfoBaseAddressParam != null)
                {
                    diagInfoBaseAddressParam.Value = value.Start.Address.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// The DeviceId test runs first. Two fixed DeviceId values read parameter 3 of
        /// ChildConnector. A ModbusMappingData whose IsModbusDevice is true reads parameter 2. Any
        /// other instance gives 0, and so does text that does not parse as an integer.
        /// </summary>
        [XmlIgnore]
        public int DisablingMappings
        {
            get
            {
                int disablingMappings = 0;

                if (this.DeviceId == "1026 F003" || this.DeviceId == "1026 F001")
                {
                    if (!int.TryParse(ParameterHelper.GetConnectorParameter(3, this.ChildConnector).Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out disablingMappings))
                    {
                        return 0;
                    }

                    return disablingMappings;
                }

                if (this is ModbusMappingData modbusMappingData)
                {
                    if (modbusMappingData.IsModbusDevice)
                    {
                        if (!int.TryParse(ParameterHelper.GetConnectorParameter(2, this.ChildConnector).Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out disablingMappings))
                        {
                            return 0;
                        }

                        return disablingMappings;
                    }
                }

                return disablingMappings;
            }
        }

        #endregion

        /// <summary>
        /// Looks the id up on the first connector only. Returns null when the parameter found is
        /// not an IParameter9.
        /// </summary>
        public IParameter9 GetParameter(long parameterId)
        {
            return ParameterHelper.GetConnectorParameter(parameterId, this.DeviceObject.Connectors[0]) as IParameter9;
        }

        /// <summary>
        /// Skipped while CoDeSysDeviceHelper.IsPasting is set, so pasting does not rename.
        /// Otherwise the object manager renames the object with this UniqueId in the
        /// configuration's project.
        /// </summary>
        public void Rename(string newName)
        {
            if (!CoDeSysDeviceHelper.IsPasting)
            {
                AP.Deps.ObjectMgr.RenameObject(this.Configuration.ProjectHandle, this.UniqueId, newName);
            }
        }

        /// <summary>
        /// Collects mappings below this instance's DeviceObject. The private overload shows how the
        /// two flags shape the result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Returning a List<> is correct here")]
        public List<ModbusMappingData> GetMappings(bool includeIntermediateMappings, bool firstLevelOnly)
        {
            return this.GetMappings(this.DeviceObject, includeIntermediateMappings, firstLevelOnly);
        }

        /// <summary>
        /// Same as the other overload with firstLevelOnly false, so the walk descends through every
        /// intermediate Modbus device.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Returning a List<> is correct here")]
        public List<ModbusMappingData> GetMappings(bool includeIntermediateMappings)
        {
            return this.GetMappings(this.DeviceObject, includeIntermediateMappings, false);
        }

        /// <summary>
        /// Hook with an empty body here; derived types may override it.
        /// </summary>
        internal virtual void OnAdded()
        {
        }

        /// <summary>
        /// Walks the device's sub-objects in order, depth first, with a parent placed before its
        /// children. A null device gives an empty list. Example: children M (IsModbusDevice, with
        /// leaf child X) and L. The flags (true, false) give [M, X, L]; (false, false) give [X, L];
        /// (false, true) give [L]; (true, true) give [M, L].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Returning a List<> is correct here")]
        private List<ModbusMappingData> GetMappings(IDeviceObject device, bool includeIntermediateMappings, bool firstLevelOnly)
        {
            var mappings = new List<ModbusMappingData>();

            if (device != null)
            {
                foreach (var subObjectGuid in device.MetaObject.SubObjectGuids)
                {
                    // Prefers the instance registered in the configuration. Otherwise it wraps the
                    // object read from the object manager in a new ModbusMappingData that shares
                    // this Configuration.
                    if (!(this.Configuration.GetDevice(subObjectGuid) is ModbusMappingData subDevice))
                    {
                        var deviceObject = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, subObjectGuid).Object;
                        subDevice = new ModbusMappingData(deviceObject as IDeviceObject)
                        {
                            Configuration = Configuration,
                        };
                    }

                    // Intermediate Modbus devices appear in the result only when
                    // includeIntermediateMappings is set. Their children are reached by recursion
                    // unless firstLevelOnly is set. Any other child is always added.
                    if (subDevice.IsModbusDevice)
                    {
                        if (includeIntermediateMappings)
                        {
                            mappings.Add(subDevice);
                        }

                        if (!firstLevelOnly)
                        {
                            mappings.AddRange(this.GetMappings(subDevice.DeviceObject, includeIntermediateMappings, firstLevelOnly));
                        }
                    }
                    else
                    {
                        mappings.Add(subDevice);
                    }
                }
            }

            return mappings;
        }
    }
}
