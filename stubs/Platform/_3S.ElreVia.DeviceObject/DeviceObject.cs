// Stand-in for the host platform: a device object made from an installed device description, with
// its parameters and, for a PLC, its driver settings.
using System.Collections;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public class DeviceObject : IDeviceObject5
    {
        public DeviceObject(DeviceDescription description)
        {
            DeviceIdentification = description.DeviceIdentification;
            var parameters = new ParameterSet();
            foreach (var element in description.Parameters)
                parameters.Add(new Parameter(element));
            DeviceParameterSet = parameters;
            if (description.HasDriverInfo)
                DriverInfo = new DriverInfo();
        }

        public IMetaObject MetaObject => null;

        public IDeviceIdentification DeviceIdentification { get; }

        public IDeviceIdentification DeviceIdentificationNoSimulation => DeviceIdentification;

        public IConnectorCollection Connectors { get; } = new ConnectorCollection();

        public IDriverInfo DriverInfo { get; }

        public IParameterSet DeviceParameterSet { get; }

        private sealed class ConnectorCollection : IConnectorCollection
        {
            public IEnumerator GetEnumerator() => new IConnector[0].GetEnumerator();
        }
    }
}
