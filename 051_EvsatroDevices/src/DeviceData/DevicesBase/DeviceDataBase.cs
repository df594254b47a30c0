/*
 * Wraps one device object stored in a project as XML-serializable data, identified by a Guid and
 * tied to a Configuration whose project handle is used to load that object. MetaObject reads the
 * project object on demand and caches it, reloading while the Dirty attribute is set;
 * DeviceObject, ChildConnector and the parameter-backed properties are all derived from that
 * cached object. Edits go through GetModifyableCopy, which replaces the cache with a writable
 * copy, and then Save, which writes it back and re-reads a read-only object. Equality and hashing
 * use only UniqueId. Derived classes supply DiagInfo and may override the connector choice and the
 * IEC variable collection.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.VarDeclObject;
    using CodeBase.Utils;
    using Configurations;
    using Configurations.Helpers;
    using ConvertHelper = Configurations.Helpers.ConvertHelper;
    using DeviceBinding;
    using DeviceBinding.Mappings;

    using Devices;
    using Resources;
    using SafetySupport;
    using Utilities;
    using Utilities.IecVar;
    using Utilities.Verification;

    /// <summary>
    /// Only UniqueId, ParentUniqueId, Attributes and DeviceName carry XML mapping attributes; the
    /// members marked XmlIgnore are rebuilt from the project at run time.
    /// </summary>
    [XmlRoot("Device")]
    [Serializable]
    public abstract class DeviceDataBase : IDeviceDataBase, ICloneable, IIecVariableReferenceble, IDeviceInclusionCheck
    {
        #region Members

        private Guid _parentUniqueId;
        private Guid _uniqueId;
        private Configuration _configuration;

        private DeviceAttributes _attributes;
        /// <summary>
        /// Holds either the last read-only object fetched from the project or the writable copy
        /// handed out by GetModifyableCopy.
        /// </summary>
        private IMetaObject _cachedObject;
        private string _deviceName;
        /// <summary>
        /// Only stored and returned here; assigning a non-null value also invalidates the cache.
        /// </summary>
        private IMetaObject _savedObjectCopy;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor required for serialization
        /// </summary>
        protected DeviceDataBase()
        {
            // With an empty id and no configuration, MetaObject yields null until UniqueId and the
            // internal Configuration setter are assigned.
            _uniqueId = Guid.Empty;
            _parentUniqueId = Guid.Empty;
        }

        /// <summary>
        /// Initializes new device data base
        /// </summary>
        protected DeviceDataBase(Guid uniqueId, Configuration configuration)
        {
            _uniqueId = uniqueId;
            _parentUniqueId = Guid.Empty;
            _configuration = configuration;
        }

        #endregion

        #region Public properties

        [XmlAttribute("Id")]
        public Guid UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        [XmlIgnore]
        public Configuration Configuration
        {
            get { return _configuration; }
            // Internal setter, so only this assembly can re-point a device to another
            // configuration.
            internal set { _configuration = value; }
        }

        [XmlIgnore]
        public abstract IecVariableRange DiagInfo { get; set; }

        [XmlAttribute("Parent")]
        public Guid ParentUniqueId
        {
            get { return _parentUniqueId; }
            set { _parentUniqueId = value; }
        }

        [XmlIgnore]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public virtual int InstanceId
        {
            get
            {
                // Missing parameter, empty value and a failed IEC conversion all give 0, so
                // callers cannot tell "not set" from an actual 0.
                IParameter param = ParameterHelper.GetConnectorParameter(2147483649L, ChildConnector);
                if (param != null && !string.IsNullOrEmpty(param.Value))
                {
                    int tmp;
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, param.Value, out tmp))
                    {
                        return 0;
                    }

                    return tmp;
                }

                return 0;
            }
        }

        [XmlIgnore]
        public virtual int ProducerID
        {
            get
            {
                // Reads the ProducerId sub element of the connector parameter rather than its own
                // value; a missing parameter or a failed conversion gives 0.
                IParameter param = ParameterHelper.GetConnectorParameter(2147483648L, ChildConnector);

                if (param != null)
                {
                    int tmp;
                    if (!ConvertHelper.ConvertToInt32(ConvertHelper.ConverterFromIec, param.SubElements["ProducerId"].Value, out tmp))
                    {
                        return 0;
                    }

                    return tmp;
                }
                
                return 0;
            }
        }

        [XmlAttribute("Attributes")]
        public DeviceAttributes Attributes
        {
            get { return _attributes; }
            set { _attributes = value; }
        }

        /// <summary>
        /// Returns the <see cref="IDeviceIdentification"/>.
        /// </summary>
        public IDeviceIdentification PlcDeviceIdentification
        {
            get { return CodeObject.Finder.GetPlcDeviceIdentificationFrom(CodeObject.Stubber.ToStub(MetaObject)); }
        }
        
        [XmlIgnore]
        public virtual IDeviceObject9 DeviceObject
        {
            get
            {
                if (MetaObject == null)
                {
                    return null;
                }

                return MetaObject.Object as IDeviceObject9;
            }
        }
        
        [XmlIgnore]
        public IConnector9 ChildConnector
        {
            get { return GetDeviceChildConnector(DeviceObject); }
        }

        [XmlIgnore]
        public virtual IMetaObject MetaObject
        {
            get
            {
                // A reload happens when nothing is cached yet or when Dirty was set, for example
                // by assigning SavedMetaObjectCopy.
                if (_cachedObject == null || (Attributes & DeviceAttributes.Dirty) == DeviceAttributes.Dirty)
                {
                    try
                    {
                        // A handle of -1 skips the lookup and the previous cache, possibly null,
                        // is returned.
                        if (Configuration != null && Configuration.ProjectHandle != -1)
                        {
                            // If the object does not exist, the old cache is kept and Dirty stays
                            // set, so the next access tries again.
                            if (AP.Deps.ObjectMgr.ExistsObject(Configuration.ProjectHandle, UniqueId))
                            {
                                _cachedObject = AP.Deps.ObjectMgr.GetObjectToRead(Configuration.ProjectHandle, UniqueId);
                                // Dirty is cleared only after a successful read.
                                _attributes &= ~DeviceAttributes.Dirty;
                            }
                        }
                    }
                    catch (InvalidProjectHandleException)
                    {
                    }
                }

                return _cachedObject;
            }

            // Does not touch Dirty, so a value set while Dirty is set is replaced on the next
            // read.
            protected set
            {
                _cachedObject = value;
            }
        }

        [XmlElement("Name")]
        public string DeviceName
        {
            get
            {
                // The name is taken from the project object only while the field is null or empty
                // and is then kept, so later renames of the object are not picked up.
                if (string.IsNullOrEmpty(_deviceName) && MetaObject != null)
                {
                    _deviceName = MetaObject.Name;
                }

                return _deviceName;
            }

            set
            {
                _deviceName = value;
            }
        }

        [XmlIgnore]
        public IMetaObject SavedMetaObjectCopy
        {
            get
            {
                return _savedObjectCopy;
            }

            set
            {
                _savedObjectCopy = value;
                // Setting null leaves the cache as it is; a non-null copy forces the next
                // MetaObject read to go back to the project.
                if (value != null)
                {
                    _attributes |= DeviceAttributes.Dirty;
                    _cachedObject = null;
                }
            }
        }

        [XmlIgnore]
        public virtual int DiagInfoSize
        {
            // Size of the variable type bound to the child connector; GetVarDeclaration and
            // GetAllIecVariables treat 0 as "no diagnostics".
            get { return CoDeSysDeviceHelper.GetVarSize(ChildConnector); }
        }

        [XmlIgnore]
        public virtual int NumberIOPoints
        {
            get
            {
                // Parsed as a plain invariant-culture integer, not with the IEC converter used by
                // InstanceId, so a value such as "16#10" gives 0 while "16" gives 16.
                IParameter param = ParameterHelper.GetConnectorParameter(2231369731L, ChildConnector);
                if (param != null)
                {
                    int tmp;
                    if (!int.TryParse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmp))
                    {
                        return 0;
                    }

                    return tmp;
                }

                return 0;
            }
        }

        [XmlIgnore]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public string DiagVariableName
        {
            get
            {
                // When symbolic diagnostics are not used, the parameter is removed from the host
                // set, so even reading this property can change the connector.
                if (!AP.Deps.NextoDiagnosticManager.UseSymbolicDiagnostic(PlcDeviceIdentification) && ChildConnector.HostParameterSet.Contains(2147483670L))
                {
                    ChildConnector.HostParameterSet.RemoveParameter(2147483670L);
                }

                IDeviceEditorWrapper wp = AP.Deps.DeviceEditorWrapperFactory.Create(MetaObject);
                ParameterReference reference = new ParameterReference(DiagVariableNameConnector.ConnectorId, 2147483670L, null);
                // The parameter is addressed on DiagVariableNameConnector, which derived classes
                // may redirect; if the element is absent the getter returns null.
                if (wp.ContainsDataElement(reference))
                {
                    // Data-location parameters are read through the mapping provider; any other
                    // type is read as raw text with single quotes removed, so 'Diag1' becomes
                    // Diag1.
                    if (string.Equals(wp.GetParameterType(reference), "localTypes:TYPE_DATA_LOCATION"))
                    {
                        return new CodeBase.Mappings.MappingVariableAccessProviderAttribute().GetValue(wp, reference) as string;
                    }

                    return wp.GetDataElementValue(reference).Replace("'", string.Empty);
                }

                return null;
            }

            set
            {
                // Same removal as the getter, so setting and reading see the same parameter set.
                if (!AP.Deps.NextoDiagnosticManager.UseSymbolicDiagnostic(PlcDeviceIdentification) && ChildConnector.HostParameterSet.Contains(2147483670L))
                {
                    ChildConnector.HostParameterSet.RemoveParameter(2147483670L);
                }

                IDeviceEditorWrapper wp = AP.Deps.DeviceEditorWrapperFactory.Create(MetaObject);

                ParameterReference reference = new ParameterReference(DiagVariableNameConnector.ConnectorId, 2147483670L, null);
                // Does nothing when the element is absent.
                if (wp.ContainsDataElement(reference))
                {
                    if (string.Equals(wp.GetParameterType(reference), "localTypes:TYPE_DATA_LOCATION"))
                    {
                        new CodeBase.Mappings.MappingVariableAccessProviderAttribute().SetValue(wp, reference, value, false);
                    }
                    else
                    {
                        // Mirrors the getter's quote stripping: Diag1 is stored as 'Diag1'.
                        string newValue = string.Format(CultureInfo.InvariantCulture, "'{0}'", value);
                        wp.SetDataElementValue(newValue, reference);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the related connector that holds the diagnostic start parameter.
        /// </summary>
        [XmlIgnore]
        protected virtual IConnector DiagVariableNameConnector
        {
            // Defaults to the child connector; its ConnectorId selects where the diagnostic name
            // parameter is read and written.
            get { return ChildConnector; }
        }

        #endregion

        #region Public methods

        [Obsolete("MULTI-TARGET. Use GetConfigurationFrom()")]
        public static Configuration GetConfiguration(int projectHandle, Guid objectId)
        {
            // Resolves the target device that owns the object, then the configuration registered
            // for that target.
            IMetaObjectStub target = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, objectId);
            return Configuration.FindConfigurationForTarget(target.ProjectHandle, target.ObjectGuid);
        }

        public override bool Equals(object obj)
        {
            DeviceDataBase deviceDataBase = obj as DeviceDataBase;
            // Only ids are compared, so two instances built with the parameterless constructor,
            // both holding Guid.Empty, are equal.
            return deviceDataBase != null && UniqueId.Equals(deviceDataBase.UniqueId);
        }

        public override int GetHashCode()
        {
            // Matches Equals, keeping hashed collections consistent.
            return UniqueId.GetHashCode();
        }

        public virtual IVarDeclaration GetVarDeclaration()
        {
            return GetVarDeclaration(ChildConnector);
        }

        public virtual ReadOnlyCollection<IParameter> GetIOMappingParameters()
        {
            // The list is copied into a read-only snapshot, so later parameter changes do not show
            // up in it.
            return DeviceUtil.GetIoParameters(DeviceObject).ToList().AsReadOnly();
        }

        /// <summary>
        /// Iterator: nothing is read until enumeration, and MetaObject and DiagInfo are evaluated
        /// at that point.
        /// </summary>
        public virtual IEnumerable<IecVariableRef> GetAllIecVariables()
        {
            ReadOnlyCollection<IParameter> iOMappingParameters = GetIOMappingParameters();
            IEnumerable<IecVariableRef> mappingsVariables = DeviceDataBaseHelper.GetAllIecVariables(MetaObject, iOMappingParameters);
            foreach (IecVariableRef iecVariable in mappingsVariables)
            {
                yield return iecVariable;
            }

            // The diagnostic range is added after the mapping variables, and only when DiagInfo is
            // set and its size is above 0.
            if (DiagInfo != null && DiagInfoSize > 0)
            {
                yield return new IecVariableRef(DiagInfo, Access.Write, ShareOption.ReadWrite, ShareOption.None, ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, default(Guid), DeviceName, Strings.CpuDataBase_Diagnostics);
            }
        }

        /// <summary>
        /// Evaluates if current device could be connected with the target device.
        /// </summary>
        /// <param name="device">Target device.</param>
        /// <returns><c>true</c> in case they are compatible, <c>false</c> otherwise.</returns>
        public virtual bool CanConnect(DeviceDataBase device)
        {
            // The base accepts any non-null device; derived classes narrow this.
            return device != null;
        }

        public void Save()
        {
            try
            {
                // A CancelledByUserException from this call or from SetObject stops the save and
                // is reported as an error message.
                CompareDiffHelper.LookingForCompareDiffView();
                IMetaObject metaObject = MetaObject;
                // Only a writable copy obtained from GetModifyableCopy is written back; a
                // read-only object makes Save a no-op.
                if (metaObject != null && metaObject.IsToModify)
                {
                    // The handle is captured before SetObject and then used to re-read the saved
                    // object.
                    int oldProjHandle = metaObject.ProjectHandle;

                    AP.Deps.ObjectMgr.SetObject(metaObject, true, null);

                    // The cache becomes a fresh read-only object, so the next edit must call
                    // GetModifyableCopy again.
                    _cachedObject = AP.Deps.ObjectMgr.GetObjectToRead(oldProjHandle, _uniqueId);
                    _attributes &= ~DeviceAttributes.Dirty;
                }
            }
            catch (CancelledByUserException ex)
            {
                if (ex != null)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        public IMetaObject GetModifyableCopy()
        {
            IMetaObject metaObject = MetaObject;
            if (metaObject != null && !metaObject.IsToModify)
            {
                // The imported-objects manager is used when present; otherwise the copy comes from
                // the object manager.
                IObjectsImportedManager objectsImported = SafetySupport.Plugin.AP.ObjectsImported;
                // The writable copy replaces the cache, so MetaObject returns it until Save.
                metaObject = _cachedObject = objectsImported != null ? objectsImported.GetObjectToModify(metaObject) : AP.Deps.ObjectMgr.GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);
                // Clearing Dirty keeps the MetaObject getter from throwing the writable copy away
                // by reloading.
                Attributes &= ~DeviceAttributes.Dirty;
            }

            return metaObject;
        }

        public bool IncludeDevice()
        {
            // Only Profibus devices are filtered, by their category list; other devices, and
            // Profibus devices with no device object, are always included.
            if ((this is IProfibusDevice) && DeviceObject != null)
            {
                return ProfibusHelper.IsProfibusModule(DeviceObject.DeviceInfo.Categories);
            }

            return true;
        }

        public virtual object Clone()
        {
            // Activator looks for a public constructor taking (Guid, Configuration) on the derived
            // type. Only the id, configuration and attributes are copied, so the clone reloads its
            // object and name from the project.
            DeviceDataBase dev = Activator.CreateInstance(this.GetType(), _uniqueId, _configuration) as DeviceDataBase;
            dev._attributes = _attributes;
            return dev;
        }

        #endregion

        #region Internal methods

        internal DeviceDataBase Clone(Guid newUniqueId)
        {
            // The clone's MetaObject then refers to the project object with the new id.
            DeviceDataBase dev = this.Clone() as DeviceDataBase;
            dev._uniqueId = newUniqueId;
            return dev;
        }

        #endregion

        #region Protected methods

        protected IVarDeclaration GetVarDeclaration(IConnector connector)
        {
            // MetaObject must be non-null here because its name builds the variable name.
            GvlVarDeclaration gvlVarDeclaration = new GvlVarDeclaration(GvlVarDeclaration.GetVarName(MetaObject.Name));

            // Returns null when diagnostic variable has no IEC mapping or device has no diagnostic info.
            string varTypeName = CoDeSysDeviceHelper.GetVarTypeName(connector);
            // A missing type name or a diagnostic size of 0 yields null instead of a declaration.
            if (string.IsNullOrEmpty(varTypeName))
            {
                return null;
            }

            if (DiagInfoSize == 0)
            {
                return null;
            }

            // IEC size character derived from the type name, compared below with the size of the
            // diagnostic start address.
            char varTypeSize = DeviceHelper.GetIecSize(varTypeName);

            IecVariableRange diagInfo = DiagInfo;
            if (diagInfo != null)
            {
                // On a size mismatch, Start is reassigned on the range returned by DiagInfo,
                // keeping its location, address and bit but using the type's size.
                if (varTypeSize != diagInfo.Start.Size)
                {
                    IecVariable start = diagInfo.Start;
                    diagInfo.Start = new IecVariable(start.Location, varTypeSize, start.Address, start.IsBit ? (int?)start.Bit : null, false);
                }

                // The address text comes from the adjusted start, so the declaration matches the
                // variable type.
                gvlVarDeclaration.Address = diagInfo.Start.ToString();
            }
            else
            {
                // Without a diagnostic range the declaration has a type but no address.
                gvlVarDeclaration.Address = null;
            }

            gvlVarDeclaration.Type = varTypeName;
            return gvlVarDeclaration;
        }

        protected IConnector9 GetDeviceChildConnector(IDeviceObject deviceObject)
        {
            // The `as` cast yields null when the master tool connector is not an IConnector9.
            return ParameterHelper.GetMasterToolConnector(deviceObject) as IConnector9;
        }

        protected int GetChildConnectorId(IDeviceObject deviceObject)
        {
            IConnector connector = GetDeviceChildConnector(deviceObject);
            // Requires a non-null connector for the given device object.
            return connector.ConnectorId;
        }
        #endregion
    }
}
