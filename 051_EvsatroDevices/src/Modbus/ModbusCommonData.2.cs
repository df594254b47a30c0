using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Modbus
{
    /// <summary>
    /// Defines the information common to Modbus serial and Modbus TCP master devices.
    /// </summary>
    [Serializable]
    public abstract class ModbusCommonData : DeviceDataBase
    {
        /// <summary>
        /// Holds a device that arrived without a meta object, so DeviceObject can still return it
        /// when the base has none.
        /// </summary>
        private IDeviceObject _deviceNoMetaObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusCommonData"/> class.
        /// </summary>
        protected ModbusCommonData()
            : base()
        {
            // Modbus master data is never drawn as a device shape; every constructor sets this
            // flag.
            Attributes |= DeviceAttributes.NoDeviceShape;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusCommonData"/> class with the specified unique id and configuration.
        /// </summary>
        /// <param name="uniqueId">The unique id.</param>
        /// <param name="configuration">The configuration.</param>
        protected ModbusCommonData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
            Attributes |= DeviceAttributes.NoDeviceShape;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusCommonData"/> class with the specified <see cref="IDeviceObject"/>.
        /// </summary>
        /// <param name="device">The device object.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Chain call to constructor has desired effects here")]
        protected ModbusCommonData(IDeviceObject device)
            : this(Guid.Empty, null)
        {
            // Copied before the null check so MetaObject mirrors the device even when it is null.
            MetaObject = device.MetaObject;

            if (device.MetaObject == null)
            {
                // Without a meta object there is no guid to take, so UniqueId and ParentUniqueId
                // keep the Guid.Empty and null given to the chained constructor.
                _deviceNoMetaObject = device;
            }
            else
            {
                UniqueId = device.MetaObject.ObjectGuid;
                ParentUniqueId = device.MetaObject.ParentObjectGuid;
            }
        }

        /// <summary>
        /// Gets the device identification.
        /// </summary>
        /// <value>The device identification.</value>
        [XmlIgnore]
        public virtual string DeviceId
        {
            get
            {
                // The base answers empty; derived types return their identification, which
                // DisablingMappings compares against fixed ids.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true when it is a Modbus device.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsModbusDevice
        {
            get
            {
                // False here; derived types that act as a Modbus device override it, which changes
                // MaxChildCount, DisablingMappings and how GetMappings recurses.
                return false;
            }
        }

        /// <summary>
        /// Gets the device object.
        /// </summary>
        /// <value>
        /// The device object.
        /// </value>
        [XmlIgnore]
        public override IDeviceObject9 DeviceObject
        {
            get
            {
                // Falls back to the device kept by the constructor when no meta object was
                // present; the cast yields null if that device is not an IDeviceObject9.
                return (base.DeviceObject != null) ? base.DeviceObject : _deviceNoMetaObject as IDeviceObject9;
            }
        }

        /// <summary>
        /// Gets or sets the mapping index.
        /// </summary>
        [XmlIgnore]
        public int MappingIndex
        {
            get
            {
                // Reads connector parameter 1 of the first connector; a missing parameter or
                // non-integer text gives -1 rather than an exception.
                IParameter6 parameter = ParameterHelper.GetConnectorParameter(1L, DeviceObject.Connectors[0]) as IParameter6;
                int index;
                if (parameter != null && int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                {
                    return index;
                }

                return -1;
            }

            set
            {
                // Unlike the getter, a missing parameter is not checked here, so setting the index
                // requires that parameter 1 exists.
                IParameter6 parameter = ParameterHelper.GetConnectorParameter(1L, DeviceObject.Connectors[0]) as IParameter6;
                // Written with the invariant culture so the getter's invariant parse reads back
                // the same number.
                parameter.Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the maximum number of mappings allowed in a Modbus master.
        /// </summary>
        [XmlIgnore]
        public int MaxChildCount
        {
            get
            {
                // Only ModbusDataBase instances or types that report IsModbusDevice carry the
                // limit; anything else allows 0 mappings.
                if ((this is ModbusDataBase) || IsModbusDevice)
                {
                    int maxMappings;

                    // Parameter 8 is looked up by the device type; a value that does not parse as
                    // an integer also counts as 0.
                    if (!int.TryParse(ParameterHelper.GetParameter(8L, DeviceObject, DeviceObject.DeviceIdentification.Type).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out maxMappings))
                    {
                        return 0;
                    }

                    return maxMappings;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the diagnostic information.
        /// </summary>
        /// <value>
        /// The diagnostic information.
        /// </value>
        /// <remarks>
        /// The diagnostic word is an %IW defined by the user at configuration time (in contrast to the STATUS- and DIAG %IW defined by the fieldbus).
        /// The user decides to use a single diagnostic word instead of a STATUS- and DIAG %IW pair to reduce the IO mapping.
        /// </remarks>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // Connector parameter 2147483650 holds only the start address; the size comes from
                // DiagInfoSize.
                IParameter parameter = ParameterHelper.GetConnectorParameter(2147483650L, ChildConnector);
                if (parameter == null)
                {
                    // No parameter gives a size of 0, and MakeDiagAddress returns null for that,
                    // so callers receive null rather than an empty range.
                    return DeviceHelper.MakeDiagAddress(0, 0);
                }

                return DeviceHelper.MakeDiagAddress(Convert.ToInt32(parameter.Value, CultureInfo.InvariantCulture), DiagInfoSize);
            }

            set
            {
                IParameter parameter = ParameterHelper.GetConnectorParameter(2147483650L, ChildConnector);
                if (parameter != null)
                {
                    // Only the start address is stored; the size of the assigned range is
                    // discarded and rebuilt from DiagInfoSize on the next read.
                    parameter.Value = value.Start.Address.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets the number of disabling mappings. This is useful to count these for detecting whether all mappings are disabled.
        /// </summary>
        [XmlIgnore]
        public int DisablingMappings
        {
            get
            {
                int result = 0;
                // These two device ids keep the count in connector parameter 3; other Modbus
                // devices use parameter 2.
                if (this.DeviceId == "1026 F003" || this.DeviceId == "1026 F001")
                {
                    // An unparsable value counts as 0 disabled mappings.
                    if (!int.TryParse(ParameterHelper.GetConnectorParameter(3L, this.ChildConnector).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    {
                        return 0;
                    }

                    return result;
                }

                ModbusMappingData mappingData = this as ModbusMappingData;
                // Only mapping data that is itself a Modbus device has the parameter; all else
                // yields 0.
                if (mappingData != null && mappingData.IsModbusDevice)
                {
                    if (!int.TryParse(ParameterHelper.GetConnectorParameter(2L, this.ChildConnector).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    {
                        return 0;
                    }

                    return result;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the IParameter with the specified parameterId.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <returns>The <see cref="IParameter"/> with the specified parameterId</returns>
        public IParameter9 GetParameter(long parameterId)
        {
            return ParameterHelper.GetConnectorParameter(parameterId, this.DeviceObject.Connectors[0]) as IParameter9;
        }

        /// <summary>
        /// Renames the device and its meta object.
        /// </summary>
        /// <param name="newName">The new name.</param>
        public void Rename(string newName)
        {
            // Renaming is skipped while pasting.
            if (!CoDeSysDeviceHelper.IsPasting)
            {
                SystemInstances.ObjectMgr.RenameObject(Configuration.ProjectHandle, UniqueId, newName);
            }
        }

        /// <summary>
        /// Gets the mappings configured beneath the Device.
        /// </summary>
        /// <param name="includeIntermediateMappings">Should all mappings in the chain after removing the ModbusMaster be included (...TCP Master for example).</param>
        /// <param name="firstLevelOnly">Should only device mappings be included</param>
        /// <returns>
        /// A list of mappings.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "The IDeviceObject type is correct here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification = "Returning a List<> is correct here")]
        public List<ModbusMappingData> GetMappings(bool includeIntermediateMappings, bool firstLevelOnly)
        {
            return GetMappings(DeviceObject, includeIntermediateMappings, firstLevelOnly);
        }

        /// <summary>
        /// Gets the mappings configured beneath the Device.
        /// </summary>
        /// <param name="includeIntermediateMappings">Should all mappings in the chain after removing the ModbusMaster be included (...TCP Master for example).</param>
        /// <returns>
        /// A list of mappings.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "The IDeviceObject type is correct here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification = "Returning a List<> is correct here")]
        public List<ModbusMappingData> GetMappings(bool includeIntermediateMappings)
        {
            return GetMappings(DeviceObject, includeIntermediateMappings, false);
        }

        internal virtual void OnAdded()
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "The IDeviceObject type is correct here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification = "Returning a List<> is correct here")]
        private List<ModbusMappingData> GetMappings(IDeviceObject device, bool includeIntermediateMappings, bool firstLevelOnly)
        {
            List<ModbusMappingData> mappings = new List<ModbusMappingData>();

            if (device != null)
            {
                // Each child is taken from the configuration if known; otherwise a
                // ModbusMappingData is built from the project object and bound to this
                // configuration, without being added to it.
                foreach (Guid subObjectGuid in device.MetaObject.SubObjectGuids)
                {
                    ModbusMappingData subObject = Configuration.GetDevice(subObjectGuid) as ModbusMappingData;
                    if (subObject == null)
                    {
                        IDeviceObject subDevice = SystemInstances.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, subObjectGuid).Object as IDeviceObject;
                        subObject = new ModbusMappingData(subDevice);
                        subObject.Configuration = Configuration;
                    }

                    // A child that is itself a Modbus device is a node in the chain: it is listed
                    // only when intermediate mappings are asked for, and its own children are
                    // searched unless firstLevelOnly is set.
                    if (subObject.IsModbusDevice)
                    {
                        if (includeIntermediateMappings)
                        {
                            mappings.Add(subObject);
                        }

                        if (!firstLevelOnly)
                        {
                            mappings.AddRange(GetMappings(subObject.DeviceObject, includeIntermediateMappings, firstLevelOnly));
                        }
                    }
                    else
                    {
                        // Plain mappings are always listed, whatever the flags.
                        mappings.Add(subObject);
                    }
                }
            }

            return mappings;
        }
    }
}
