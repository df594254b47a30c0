// Stand-in for the host platform: a device of the in-memory object manager, with its connectors,
// their parameters, its identification, description and driver settings. Plain stored values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{7E3B5C19-0A84-4D2F-B6E1-95C8D4A2F073}")]
    public partial class DeviceObject : IDeviceObject5
    {
        private IMetaObject _metaObject;

        /// <summary>The meta object it was given, else its entry in the object manager (null in none).</summary>
        public IMetaObject MetaObject
        {
            get { return _metaObject ?? Find(); }
            set { _metaObject = value; }
        }

        /// <summary>Every device has an identification; an empty one until a description gives it.</summary>
        public IDeviceIdentification DeviceIdentification { get; set; } = new DeviceIdentification();

        /// <summary>Every device has the info of its description; an empty one until a description gives it.</summary>
        public IDeviceInfo DeviceInfo { get; set; } = new DeviceInfo();

        public ConnectorCollection Connectors { get; private set; } = new ConnectorCollection();

        public IDriverInfo DriverInfo { get; set; } = new DriverInfo();

        public bool Disable { get; set; }

        public bool Exclude { get; set; }

        public bool AllowsDirectCommunication { get; set; }

        public ICommunicationSettings CommunicationSettings { get; } = new CommunicationSettings();

        private IMetaObject Find()
        {
            var objects = ComponentManager.Singleton?.InstanceFactory.SystemInstances.OfType<ObjectManager>().FirstOrDefault();
            if (objects != null)
            {
                foreach (int handle in objects.ProjectHandles)
                {
                    foreach (Guid guid in objects.GetAllObjects(handle))
                    {
                        IMetaObject metaObject = objects.GetObjectToRead(handle, guid);
                        if (metaObject.Object == this)
                        {
                            return metaObject;
                        }
                    }
                }
            }
            return null;
        }
    }

    public class DeviceIdentification : IDeviceIdentification
    {
        public int Type { get; set; }

        // A device of the host always has an id (its description's); an identification made without one has an empty id.
        public string Id { get; set; } = string.Empty;

        public string Version { get; set; }
    }

    public class DeviceInfo : IDeviceInfo2
    {
        public string Name { get; set; }

        public string Vendor { get; set; }

        public string DefaultInstanceName { get; set; }

        public IRepositoryFileReferenceCollection AdditionalFiles { get; } = new RepositoryFileReferenceCollection();

        public int[] Categories { get; set; } = new int[0];

        public string OrderNumber { get; set; }

        public string Description { get; set; }
    }

    public partial class Connector : IConnector, IParameterSet2
    {
        public int ConnectorId { get; set; }

        public int HostPath { get; set; } = -1;

        public bool IsExplicit { get; set; }

        private readonly List<Parameter> _parameters = new List<Parameter>();

        public IDeviceObject Device { get; set; }

        public int ModuleType { get; set; }

        public ConnectorRole ConnectorRole { get; set; }

        public string Interface { get; set; }

        public IParameterSet HostParameterSet => this;

        public int Count => _parameters.Count;

        public IParameter this[int nIndex] => _parameters[nIndex];

        public IDeviceObject GetDeviceObject() => Device;

        /// <summary>Adds a parameter with the id and value, and returns the connector.</summary>
        public Connector Add(long id, string value)
        {
            _parameters.Add(new Parameter { Id = id, Value = value, GetAssociatedConnector = this });
            return this;
        }

        public bool Contains(long id) => _parameters.Any(p => p.Id == id);

        public IParameter GetParameter(long id) => _parameters.FirstOrDefault(p => p.Id == id);

        public void RemoveParameter(long lParameterId) => _parameters.RemoveAll(p => p.Id == lParameterId);

        public IEnumerator GetEnumerator() => _parameters.GetEnumerator();

        /// <summary>The adapters that hold the modules plugged at this connector.</summary>
        public AdapterCollection AdapterList { get; } = new AdapterCollection();

        public IAdapterList Adapters => AdapterList;

        /// <summary>Adds the parameter, and returns the connector.</summary>
        public Connector Add(Parameter parameter)
        {
            parameter.GetAssociatedConnector = this;
            _parameters.Add(parameter);
            return this;
        }

        public IParameter AddParameter(long id, string name, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string type)
        {
            var parameter = new Parameter { Id = id, Identifier = name, VisibleName = name, OnlineAccess = onlineAccess, OfflineAccess = offlineAccess, ChannelType = channelType, BaseType = type, GetAssociatedConnector = this };
            _parameters.Add(parameter);
            AddTypeMembers(parameter, type);
            return parameter;
        }

        public IStringTable StringTable { get; } = new StringTable();

        private readonly List<IParameterSection2> _sections = new List<IParameterSection2>();

        public IParameterSection2[] GetTopLevelSections() => _sections.ToArray();

        public IParameterSection2 AddParameterSection(IStringRef name, IStringRef description, int nBefore)
        {
            var section = new ParameterSection(name.Default, description?.Default);
            _sections.Insert(nBefore < 0 || nBefore > _sections.Count ? _sections.Count : nBefore, section);
            return section;
        }

        public IParameter AddParameter(long lParameterId, IStringRef visibleName, IStringRef description, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string stType, IParameterSection section)
        {
            var parameter = (Parameter)AddParameter(lParameterId, visibleName.Identifier, onlineAccess, offlineAccess, channelType, stType);
            parameter.VisibleName = visibleName.Default;
            parameter.Description = description?.Default;
            parameter.Section = section;
            return parameter;
        }
    }

    public partial class Parameter : IParameter16, IParameter10, IEnumerationDataElement, IDataElement2
    {
        public long Id { get; set; }

        public string Identifier { get; set; }

        public string VisibleName { get; set; }

        public string Description { get; set; }

        public string BaseType { get; set; }

        public string Value { get; set; }

        public bool HasSubElements => SubElements != null && SubElements.Count > 0;

        /// <summary>The sub-elements; none (an empty collection) for an elementary parameter.</summary>
        public IDataElementCollection SubElements { get; set; } = new DataElementCollection();

        public bool IsEnumeration => EnumerationValue != null;

        public IEnumerationValue EnumerationValue { get; set; }

        public ICustomItemList CustomItems { get; set; } = new CustomItemList();

        // Each element of a device has an I/O mapping (with no variables unless mapped); channels get theirs from the description.
        public IIoMapping IoMapping { get; set; } = new IoMapping();

        public long BitSize { get; set; } = 1;

        public ChannelType ChannelType { get; set; }

        public IParameterSection Section { get; set; }

        public AccessRight OnlineAccess { get; set; }

        public AccessRight OfflineAccess { get; set; }

        public long GetBitSize() => BitSize;

        public string GetTypeString() => BaseType;

        public bool AlwaysMapping { get; set; }

        public void SetDownload(bool bDownload) => Download = bDownload;


        public void SetName(IStringRef name) => VisibleName = name.Default;

        public bool HasBaseType => BaseType != null;

        public AccessRight GetAccessRight(bool isPlcSide) => isPlcSide ? OnlineAccess : OfflineAccess;

        public string DefaultValue { get; set; }

        public IEnumerationValue[] EnumerationValues { get; set; } = new IEnumerationValue[0];

        public string GetValueForEnumeration(IEnumerationValue enumerationValue) => Convert.ToString(enumerationValue.Value, System.Globalization.CultureInfo.InvariantCulture);

        public bool CanWatch { get; set; }

        public IOnlineVarRef CreateWatch() => new OnlineVarRef(Id);

        /// <summary>Adds a component of a structured parameter, and returns it.</summary>
        public Parameter AddSubElement(string identifier, string type, string value)
        {
            var element = new Parameter { Id = Id, Identifier = identifier, VisibleName = identifier, BaseType = type, Value = value };
            if (SubElements == null)
            {
                SubElements = new DataElementCollection();
            }
            element.BitOffset = ((DataElementCollection)SubElements).Sum(e => e.GetBitSize());
            ((DataElementCollection)SubElements).Add(element);
            return element;
        }

        public string DriverSpecific { get; set; }

        /// <summary>The connector that holds the parameter (set when the connector adds it).</summary>
        public IConnector GetAssociatedConnector { get; set; }

        public IDeviceObject GetAssociatedDeviceObject => GetAssociatedConnector?.GetDeviceObject();

        public void SetAccessRight(bool bOnline, AccessRight access)
        {
            if (bOnline)
            {
                OnlineAccess = access;
            }
            else
            {
                OfflineAccess = access;
            }
        }
    }

    public class IoMapping : IIoMapping
    {
        public string IecAddress { get; set; }

        public bool AutomaticIecAddress { get; set; } = true;

        public IVariableMappingCollection VariableMappings { get; } = new VariableMappingCollection();

        public string Variable { get; set; } = string.Empty;
    }

    public class VariableMappingCollection : IVariableMappingCollection
    {
        private readonly List<VariableMapping> _mappings = new List<VariableMapping>();

        public int Count => _mappings.Count;

        public IVariableMapping this[int nIndex] => _mappings[nIndex];

        public IVariableMapping AddMapping(string stVariable, bool bCreateVariable)
        {
            var mapping = new VariableMapping { Variable = stVariable, CreateVariable = bCreateVariable };
            _mappings.Add(mapping);
            return mapping;
        }

        public void RemoveAt(int nIndex) => _mappings.RemoveAt(nIndex);

        public IEnumerator GetEnumerator() => _mappings.GetEnumerator();
    }

    public class VariableMapping : IVariableMapping2
    {
        public string Variable { get; set; }

        public bool CreateVariable { get; set; }
    }
}
