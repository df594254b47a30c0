// Stand-in for the host platform: the connectors of a device object, in their order.
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class ConnectorCollection : List<IConnector>, IConnectorCollection2
    {
        public IConnector GetConnector(int nModuleType) => Find(c => c.ModuleType == nModuleType);

        public IConnector GetConnector(string stInterface) => Find(c => c.Interface == stInterface);
        public IConnector GetById(int nConnectorId) => Find(c => c.ConnectorId == nConnectorId);

        public IConnector GetConnector(string stInterface, ConnectorRole role) => Find(c => c.Interface == stInterface && c.ConnectorRole == role);
    }
}
