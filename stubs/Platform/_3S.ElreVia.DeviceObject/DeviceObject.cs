// Stand-in for the host platform: a device of the in-memory object manager, with its connectors,
// their parameters, its identification, description and driver settings. Plain stored values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public class DeviceObject : IDeviceObject2
    {
        public IMetaObject MetaObject { get; set; }

        public IDeviceIdentification DeviceIdentification { get; set; }

        public IDeviceInfo DeviceInfo { get; set; }

        public ConnectorCollection Connectors { get; } = new ConnectorCollection();

        public IDriverInfo DriverInfo { get; set; } = new DriverInfo();
    }

    public class DeviceIdentification : IDeviceIdentification
    {
        public int Type { get; set; }

        public string Id { get; set; }

        public string Version { get; set; }
    }

    public class DeviceInfo : IDeviceInfo2
    {
        public string Name { get; set; }

        public string Vendor { get; set; }

        public string DefaultInstanceName { get; set; }

        public IDictionary<string, IRepositoryFileReference> AdditionalFiles { get; } = new Dictionary<string, IRepositoryFileReference>();
    }

    public class DriverInfo : IDriverInfo8
    {
        public bool EnableDiagnosis { get; set; }
    }

    public class Connector : IConnector, IParameterSet
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();

        public IDeviceObject Device { get; set; }

        public int ModuleType { get; set; }

        public ConnectorRole ConnectorRole { get; set; }

        public IParameterSet HostParameterSet => this;

        public int Count => _parameters.Count;

        public object this[int nIndex] => _parameters[nIndex];

        public IDeviceObject GetDeviceObject() => Device;

        /// <summary>Adds a parameter with the id and value, and returns the connector.</summary>
        public Connector Add(long id, string value)
        {
            _parameters.Add(new Parameter { Id = id, Value = value });
            return this;
        }

        public bool Contains(long id) => _parameters.Any(p => p.Id == id);

        public IParameter GetParameter(long id) => _parameters.FirstOrDefault(p => p.Id == id);

        public void RemoveParameter(long lParameterId) => _parameters.RemoveAll(p => p.Id == lParameterId);

        public IEnumerator GetEnumerator() => _parameters.GetEnumerator();
    }

    public class Parameter : IParameter
    {
        public long Id { get; set; }

        public string Identifier { get; set; }

        public string VisibleName { get; set; }

        public string Description { get; set; }

        public string BaseType { get; set; }

        public string Value { get; set; }

        public bool HasSubElements => SubElements != null && SubElements.Count > 0;

        public IDataElementCollection SubElements { get; set; }

        public bool IsEnumeration => EnumerationValue != null;

        public IEnumerationValue EnumerationValue { get; set; }

        public ICustomItemList CustomItems { get; set; }

        public IIoMapping IoMapping { get; set; }

        public long BitSize { get; set; } = 1;

        public ChannelType ChannelType { get; set; }

        public IParameterSection Section { get; set; }

        public AccessRight OnlineAccess { get; set; }

        public AccessRight OfflineAccess { get; set; }

        public long GetBitSize() => BitSize;

        public string GetTypeString() => BaseType;

        public AccessRight GetAccessRight(bool bOnline) => bOnline ? OnlineAccess : OfflineAccess;
    }
}
