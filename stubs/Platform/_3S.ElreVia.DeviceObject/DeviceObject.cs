// Stand-in for the host platform: a device object: its identification and its connectors.
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;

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

        /// <summary>The object manager's entry of this device, null while it is in no project.</summary>
    public IMetaObject MetaObject
    {
        get
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            foreach (int handle in ((ObjectManager)ComponentManager.Singleton.GetSystemInstance<IObjectManager>()).ProjectHandles)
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
            return null;
        }
    }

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
