// Stand-in for the host platform: a device object: its identification and its connectors.
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public class DeviceObject : IDeviceObject
    {
        public DeviceObject(IDeviceIdentification identification, params IConnector[] connectors)
        {
            DeviceIdentification = identification;
            Connectors = new ConnectorCollection(connectors);
        }

        public IDeviceIdentification DeviceIdentification { get; }

        public IConnectorCollection Connectors { get; }

        public IMetaObject MetaObject { get; set; }

        private sealed class ConnectorCollection : IConnectorCollection
        {
            private readonly IConnector[] _connectors;

            internal ConnectorCollection(IConnector[] connectors)
            {
                _connectors = connectors;
            }

            public IEnumerator GetEnumerator()
            {
                return _connectors.GetEnumerator();
            }
        }
    }
}
