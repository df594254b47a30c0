namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.VarDeclObject;
    using CodeBase.DeviceBinding;
    using CodeBase.Mappings;
    using SafetySupport;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml.Serialization;
    using Evsatro.Devices.Configurations;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// The base class for a CoDeSys device data with the identifiers and attributes shared by the all devices.
    /// </summary>
    [XmlRoot("Device")]
    [Serializable]
    public abstract class DeviceDataBase : IDeviceDataBase, ICloneable, IIecVariableReferenceble, IDeviceInclusionCheck
    {
        private Guid _parentUniqueId;
        private Guid _uniqueId;
        private Configuration _configuration;
        private DeviceAttributes _attributes;
        private IMetaObject _cachedObject;
        private string _deviceName;
        private IMetaObject _savedObjectCopy;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDataBase"/> class.
        /// </summary>
        protected DeviceDataBase()
        {
            // Identifiers stay empty until set, e.g. from the Id and Parent XML attributes.
            // Configuration stays null, so MetaObject yields null until one is assigned.
            this._uniqueId = Guid.Empty;
            this._parentUniqueId = Guid.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDataBase" /> class.
        /// </summary>
        /// <param name="uniqueId">The device unique identifier.</param>
        /// <param name="configuration">The device configuration.</param>
        protected DeviceDataBase(Guid uniqueId, Configuration configuration)
        {
            this._uniqueId = uniqueId;
            this._parentUniqueId = Guid.Empty;
            this._configuration = configuration;
        }

        /// <summary>
        /// Gets or sets the unique identifier of the device.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [XmlAttribute("Id")]
        public Guid UniqueId
        {
            get
            {
                return this._uniqueId;
            }

            set
            {
                this._uniqueId = value;
            }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public Configuration Configuration
        {
            get
            {
                return this._configuration;
            }

            internal set
            {
                this._configuration = value;
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the parent device.
        /// </summary>
        [XmlAttribute("Parent")]
        public Guid ParentUniqueId
        {
            get
            {
                return this._parentUniqueId;
            }

            set
            {
                this._parentUniqueId = value;
            }
        }

        /// <summary>
        /// Gets the device instance identifier.
        /// </summary>
        [XmlIgnore]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public virtual int InstanceId
        {
            get
            {
                // 0 is returned when the parameter is missing, empty or not convertible, so it
                // cannot be told apart from a real instance id of 0.
                var parameter_instanceid = ParameterHelper.GetConnectorParameter(2147483649L, this.ChildConnector);

                if (parameter_instanceid != null && !string.IsNullOrEmpty(parameter_instanceid.Value))
                {
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, parameter_instanceid.Value, out int instanceId))
                    {
                        return 0;
                    }

                    return instanceId;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the device producer identifier.
        /// </summary>
        [XmlIgnore]
        public virtual int ProducerID
        {
            get
            {
                // Takes the ProducerId sub-element of the connector parameter. Returns 0 when the
                // parameter is absent or the value does not convert.
                var instance_id = ParameterHelper.GetConnectorParameter(2147483648L, this.ChildConnector);

                if (instance_id != null)
                {
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, instance_id.SubElements["ProducerId"].Value, out int producerId))
                    {
                        return 0;
                    }

                    return producerId;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the device attributes.
        /// </summary>
        [XmlAttribute("Attributes")]
        public DeviceAttributes Attributes
        {
            get
            {
                return this._attributes;
            }

            set
            {
                this._attributes = value;
            }
        }

        /// <summary>
        /// Gets the device object.
        /// </summary>
        /// <value>
        /// The device object.
        /// </value>
        [XmlIgnore]
        public virtual IDeviceObject9 DeviceObject
        {
            get
            {
                // Null when no meta object is loaded or its object is not an IDeviceObject9.
                return (this.MetaObject == null) ? null : (this.MetaObject.Object as IDeviceObject9);
            }
        }

        /// <summary>
        /// Gets the underlying connection for master/tool communications.
        /// </summary>
        /// <value>
        /// The underlying connection for master/tool communications.
        /// </value>
        [XmlIgnore]
        public IConnector9 ChildConnector
        {
            get
            {
                return ParameterHelper.GetMasterToolConnector(this.DeviceObject) as IConnector9;
            }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public virtual IMetaObject MetaObject
        {
            get
            {
                // A reload happens when nothing is cached or Dirty is set. If the handle is -1,
                // the object no longer exists or the handle is invalid, the previous cached object
                // is returned and Dirty stays set, so the next access tries again.
                if (this._cachedObject == null || (this.Attributes & DeviceAttributes.Dirty) == DeviceAttributes.Dirty)
                {
                    try
                    {
                        if (this.Configuration != null && this.Configuration.ProjectHandle != -1 && SystemInstances.ObjectMgr.ExistsObject(this.Configuration.ProjectHandle, this.UniqueId))
                        {
                            this._cachedObject = SystemInstances.ObjectMgr.GetObjectToRead(this.Configuration.ProjectHandle, this.UniqueId);
                            // Dirty is cleared only after a successful read.
                            this._attributes = this._attributes & ~DeviceAttributes.Dirty;
                        }
                    }
                    catch (InvalidProjectHandleException)
                    {
                    }
                }

                return this._cachedObject;
            }

            protected set
            {
                this._cachedObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlElement("Name")]
        public string DeviceName
        {
            get
            {
                // The name is taken from the meta object only while none is stored. Once set, it
                // is kept even if the object is renamed later.
                if (string.IsNullOrEmpty(this._deviceName) && this.MetaObject != null)
                {
                    this._deviceName = this.MetaObject.Name;
                }

                return this._deviceName;
            }

            set
            {
                this._deviceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the saved device copy (Don't use unless document needs to be saved, use MetaObject instead).
        /// </summary>
        [XmlIgnore]
        public IMetaObject SavedMetaObjectCopy
        {
            get
            {
                return this._savedObjectCopy;
            }

            set
            {
                // Null only clears the copy. Any other value also forces the next MetaObject read
                // to fetch the object again.
                this._savedObjectCopy = value;

                // renewal of cached object is necessary in case the new object was initialized in file system,
                // but in this case the GetObject would return the matching object from cache instead of a new one
                if (value != null)
                {
                    this._attributes |= DeviceAttributes.Dirty;
                    this._cachedObject = null;
                }
            }
        }

        /// <summary>
        /// Gets the size of diagnostics information.
        /// </summary>
        /// <value>
        /// The size of diagnostics information.
        /// </value>
        [XmlIgnore]
        public virtual int DiagInfoSize
        {
            get
            {
                return CoDeSysDeviceHelper.GetVarSize(this.ChildConnector);
            }
        }

        /// <summary>
        /// Gets the supported number of IO points.
        /// </summary>
        [XmlIgnore]
        public virtual int NumberIOPoints
        {
            get
            {
                // This is parsed as a plain invariant-culture integer, unlike InstanceId, which
                // uses the IEC converter. A literal such as 16#10 yields 0 here, as do missing or
                // unparsable values.
                var numberIoPts = ParameterHelper.GetConnectorParameter(2231369731L, this.ChildConnector);

                if (numberIoPts != null)
                {
                    if (!int.TryParse(numberIoPts.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int ioCount))
                    {
                        return 0;
                    }

                    return ioCount;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the diagnostics IEC variable name.
        /// </summary>
        /// <value>
        /// The diagnostics IEC variable name.
        /// </value>
        [XmlIgnore]
        public string DiagVariableName
        {
            get
            {
                var edit = new DeviceEditorWrapper(this.MetaObject);
                // Getter and setter must address the same parameter, on DiagVariableNameConnector
                // (ChildConnector unless overridden). A data-location parameter goes through the
                // mapping provider. Any other type holds the name quoted, e.g. 'Dev.Diag' is
                // returned as Dev.Diag. Returns null when the device has no such parameter.
                var parameterReference = new ParameterReference(this.MetaObject, this.DiagVariableNameConnector.ConnectorId, 2147483670L, null);

                if (edit.ContainsDataElement(parameterReference))
                {
                    if (string.Equals(edit.GetParameterType(parameterReference), "localTypes:TYPE_DATA_LOCATION"))
                    {
                        return new MappingVariableAccessProviderAttribute().GetValue(edit, parameterReference) as string;
                    }

                    // remove ' around variable name, which internally are less readable as an IEC variable name
                    return edit.GetDataElementValue(parameterReference).Replace("'", string.Empty);
                }

                return null;
            }

            set
            {
                var edit = new DeviceEditorWrapper(this.MetaObject);
                // When the parameter is absent the assignment is silently ignored.
                var parameterReference = new ParameterReference(this.MetaObject, this.DiagVariableNameConnector.ConnectorId, 2147483670L, null);

                if (edit.ContainsDataElement(parameterReference))
                {
                    if (string.Equals(edit.GetParameterType(parameterReference), "localTypes:TYPE_DATA_LOCATION"))
                    {
                        new MappingVariableAccessProviderAttribute().SetValue(edit, parameterReference, value, false);
                    }
                    else
                    {
                        // wrap with ' in case the given string is in the IEC 61131-3 format for instance variable
                        string iecValue = string.Format(CultureInfo.InvariantCulture, "'{0}'", value);
                        // Example: Dev.Diag is stored as 'Dev.Diag', which the getter turns back
                        // into Dev.Diag.
                        edit.SetDataElementValue(iecValue, parameterReference);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the diagnostics information.
        /// </summary>
        /// <value>
        /// The diagnostics information.
        /// </value>
        [XmlIgnore]
        public abstract IecVariableRange DiagInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the diagnostics connector.
        /// </summary>
        [XmlIgnore]
        protected virtual IConnector DiagVariableNameConnector
        {
            get
            {
                return this.ChildConnector;
            }
        }

        /// <summary>
        /// Gets the device configuration.
        /// </summary>
        /// <param name="projectHandle">Project Handle.</param>
        /// <param name="objectId">Instance Object Guid.</param>
        /// <returns>Returns configuration for a device with the specified object ID.</returns>
        public static Configuration GetConfiguration(int projectHandle, Guid objectId)
        {
            // The configuration belongs to the target device that owns the object, not to the
            // object itself.
            var targetMetaObject = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, objectId);

            return Configuration.FindConfigurationForTarget(targetMetaObject.ProjectHandle, targetMetaObject.ObjectGuid);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current class.
        /// </summary>
        /// <param name="obj">The object to compare with the current class.</param>
        /// <returns>
        /// <c>true</c> if the specified object is equal to the current class; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            DeviceDataBase deviceData = obj as DeviceDataBase;

            if (deviceData != null)
            {
                // Equality and GetHashCode rest on UniqueId alone. Changing UniqueId while the
                // record is held in a hash set or used as a dictionary key makes it unfindable,
                // and all records still holding Guid.Empty compare equal.
                return this.UniqueId.Equals(deviceData.UniqueId);
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return this.UniqueId.GetHashCode();
        }

        /// <summary>
        /// Updates the device instance identifier.
        /// </summary>
        public virtual void UpdateInstanceId()
        {
        }

        /// <summary>
        /// Gets the variable declaration for the device.
        /// </summary>
        /// <returns>Returns device's variable declaration.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public virtual IVarDeclaration GetVarDeclaration()
        {
            return this.GetVarDeclaration(this.ChildConnector);
        }

        /// <summary>
        /// Gets the i/o mapping parameters.
        /// </summary>
        /// <returns>Collection of IO mapping parameters.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public virtual ReadOnlyCollection<IParameter> GetIOMappingParameters()
        {
            List<IParameter> parameters = new List<IParameter>();

            // Scans the host parameters of every connector on the device, not just ChildConnector,
            // and keeps only input and output channels.
            foreach (IConnector connector in this.DeviceObject.Connectors)
            {
                foreach (IParameter parameter in connector.HostParameterSet)
                {
                    if (parameter.ChannelType == ChannelType.Input || parameter.ChannelType == ChannelType.Output)
                    {
                        parameters.Add(parameter);
                    }
                }
            }

            return parameters.AsReadOnly();
        }

        /// <inheritdoc />
        public virtual IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            // This runs lazily, so nothing is read until the result is enumerated. Inputs get read
            // access and outputs get write access, with the two share options given in reverse
            // order.
            foreach (var iomap in this.GetIOMappingParameters())
            {
                if (iomap.ChannelType == ChannelType.Input)
                {
                    yield return new IecVariableRef(
                        new IecVariableRange(
                            iomap.IoMapping.IecAddress,
                            CoDeSysDeviceHelper.GetCountRange(new IecVariable(iomap.IoMapping.IecAddress), iomap.GetBitSize())),
                            Access.R,
                            ShareOption.ReadOnly,
                            ShareOption.None,
                            ((IDeviceObject)this.ChildConnector.GetDeviceObject()).MetaObject.ObjectGuid,
                            Guid.Empty,
                            this.MetaObject != null ? this.MetaObject.Name : this.DeviceName,
                            Strings.DeviceDataBase_DataInput);
                }
                else if (iomap.ChannelType == ChannelType.Output)
                {
                    yield return new IecVariableRef(
                        new IecVariableRange(
                            new IecVariable(iomap.IoMapping.IecAddress),
                            CoDeSysDeviceHelper.GetCountRange(new IecVariable(iomap.IoMapping.IecAddress), iomap.GetBitSize())),
                            Access.W,
                            ShareOption.None,
                            ShareOption.ReadOnly,
                            ((IDeviceObject)this.ChildConnector.GetDeviceObject()).MetaObject.ObjectGuid,
                            Guid.Empty,
                            this.MetaObject != null ? this.MetaObject.Name : this.DeviceName,
                            Strings.DeviceDataBase_DataOutput);
                }
            }

            // The diagnostics area is listed only when a range is set and the connector reports a
            // non-zero size. It is labelled with DeviceName rather than the meta object name.
            if (this.DiagInfo != null && this.DiagInfoSize > 0)
            {
                yield return new IecVariableRef(
                    this.DiagInfo,
                    Access.R,
                    ShareOption.ReadOnly,
                    ShareOption.None,
                    ((IDeviceObject)this.ChildConnector.GetDeviceObject()).MetaObject.ObjectGuid,
                    Guid.Empty,
                    this.DeviceName,
                    Strings.CpuDataBase_Diagnostics);
            }
        }

        /// <inheritdoc />
        public virtual bool CanConnect(DeviceDataBase device)
        {
            // The base rule accepts any non-null device.
            return device != null;
        }

        /// <summary>
        /// Saves the device if the it is loaded and it is modified.
        /// </summary>
        public void Save()
        {
            try
            {
                // A CancelledByUserException anywhere in this block abandons the save and shows
                // the compare-view error.
                CompareDiffHelper.LookingForCompareDiffView();
                var metaObject = this.MetaObject;

                // Only a modifiable object, as returned by GetModifyableCopy, is written back. A
                // read-only or missing object leaves the project untouched.
                if (metaObject != null && metaObject.IsToModify)
                {
                    var projectHandle = metaObject.ProjectHandle;
                    SystemInstances.ObjectMgr.SetObject(metaObject, true, null);

                    // as the method MetaObject.UpdateCache not working correctly we update _cachedObject manually
                    this._cachedObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, this._uniqueId);
                    // The freshly read object is current, so Dirty must not trigger another
                    // reload.
                    this._attributes = this._attributes & ~DeviceAttributes.Dirty;
                }
            }
            catch (CancelledByUserException ex)
            {
                if (ex != null)
                {
                    VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        /// <summary>
        /// Gets a copy of the <see cref="MetaObject"/> for modification.
        /// </summary>
        /// <returns>A copy of the <see cref="MetaObject"/> for modification.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public IMetaObject GetModifyableCopy()
        {
            IMetaObject obj = this.MetaObject;

            if (obj != null && !obj.IsToModify)
            {
                IObjectsImportedManager oi = SafetySupport.Plugin.SystemInstances.ObjectsImported;
                // The modifiable copy replaces the cache, so MetaObject returns it until Save
                // stores it and caches a read-only object again. The imported-objects manager is
                // used whenever one is available.
                obj = this._cachedObject = (oi != null) ? oi.GetObjectToModify(obj) : SystemInstances.ObjectMgr.GetObjectToModify(obj.ProjectHandle, obj.ObjectGuid);
                // Dirty must be cleared here. Otherwise the next MetaObject read would reload a
                // read-only object and drop this modifiable copy from the cache.
                this.Attributes &= ~DeviceAttributes.Dirty;
            }

            return obj;
        }

        /// <inheritdoc />
        public bool IncludeDevice()
        {
            if (this is IProfibusDevice && this.DeviceObject != null)
            {
                return ProfibusHelper.IsProfibusModule(this.DeviceObject.DeviceInfo.Categories);
            }

            return true;
        }

        /// <inheritdoc />
        public virtual object Clone()
        {
            // Every concrete subclass needs a constructor taking (Guid, Configuration), or
            // CreateInstance throws. Only the identifier, configuration and attributes are carried
            // over, including a set Dirty flag. Parent id, name and cached objects start fresh.
            DeviceDataBase clone = Activator.CreateInstance(this.GetType(), new object[] { this._uniqueId, this._configuration }) as DeviceDataBase;
            clone._attributes = this._attributes;

            return clone;
        }

        /// <summary>
        /// Clone the device data base as a id new unique identifier.
        /// </summary>
        /// <param name="newUniqueId">New unique identifier.</param>
        /// <returns>Clone device with new unique identifier object.</returns>
        internal DeviceDataBase Clone(Guid newUniqueId)
        {
            DeviceDataBase clone = this.Clone() as DeviceDataBase;
            // With the new identifier the clone no longer compares equal to the source.
            clone._uniqueId = newUniqueId;
            return clone;
        }

        /// <summary>
        /// Gets the variable declaration for the device.
        /// </summary>
        /// <param name="connector">Device connector.</param>
        /// <returns>Returns the variable declaration for the device.</returns>
        protected IVarDeclaration GetVarDeclaration(IConnector connector)
        {
            // Returns null when the connector has no variable type or no diagnostics size. The
            // address is left null when no diagnostics range is set.
            var varDeclaration = new GvlVarDeclaration(GvlVarDeclaration.GetVarName(this.MetaObject.Name));

            string typeName = CoDeSysDeviceHelper.GetVarTypeName(connector);

            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            if (this.DiagInfoSize == 0)
            {
                return null;
            }

            char dataSize = DeviceHelper.GetIecSize(typeName);

            IecVariableRange variableRange = this.DiagInfo;

            if (variableRange != null)
            {
                // Start is rebuilt with the size taken from the type name, keeping location and
                // address. The bit number is kept only for bit addresses.
                if (dataSize != variableRange.Start.Size)
                {
                    // Fixes variable size.
                    variableRange.Start = new IecVariable(variableRange.Start.Location, dataSize, variableRange.Start.Address, variableRange.Start.IsBit ? variableRange.Start.Bit : (int?)null);
                }

                varDeclaration.Address = variableRange.Start.ToString();
            }
            else
            {
                varDeclaration.Address = null;
            }

            varDeclaration.Type = typeName;

            return varDeclaration;
        }
    }
}
