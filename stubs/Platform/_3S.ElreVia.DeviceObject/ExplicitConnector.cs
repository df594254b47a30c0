// Stand-in for the host platform: a connector that the device description marks explicit; the
// device-add command also puts it in the project as an object of its own below its device.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public class ExplicitConnector : Connector, IExplicitConnector
    {
        private IMetaObject _metaObject;

        /// <summary>
        /// The meta object it was given (taken for modification, it is saved through that one), else the object below
        /// the connector's device that is this connector (of the same id); null when there is none.
        /// </summary>
        public IMetaObject MetaObject
        {
            set { _metaObject = value; }
            get
            {
                if (_metaObject != null)
                {
                    return _metaObject;
                }
                IMetaObject device = Device?.MetaObject;
                if (device == null)
                {
                    return null;
                }
                var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
                foreach (Guid guid in device.SubObjectGuids)
                {
                    IMetaObject child = objects.GetObjectToRead(device.ProjectHandle, guid);
                    if (child.Object is IExplicitConnector connector && connector.ConnectorId == ConnectorId)
                    {
                        return child;
                    }
                }
                return null;
            }
        }

        /// <summary>A device is plugged below the connector with the connector's own interface.</summary>
        public IEnumerable<string> GetPossibleInterfacesForInsert(int nIndex) => Interface == null ? new string[0] : new[] { Interface };
    }
}
