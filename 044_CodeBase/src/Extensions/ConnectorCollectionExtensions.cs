using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Extensions
{
    public static class ConnectorCollectionExtensions
    {
        /// <summary>
        /// Null for a device without connectors.
        /// </summary>
        public static IConnector GetFirstConnector(this IConnectorCollection connectors)
        {
            return connectors.Cast<IConnector>().FirstOrDefault();
        }

        /// <summary>
        /// The first connector of the module type and role; null when there is none.
        /// </summary>
        public static IConnector GetConnector(this IConnectorCollection connectors, int moduleType, ConnectorRole connectorRole)
        {
            return connectors.Cast<IConnector>().FirstOrDefault(c => c.ModuleType == moduleType && c.ConnectorRole == connectorRole);
        }

        /// <summary>
        /// The first connector of the interface and role (of any role when null); null when there is none.
        /// </summary>
        public static IConnector GetConnector(this IConnectorCollection connectors, string connectorInterface, ConnectorRole? connectorRole)
        {
            return connectors.Cast<IConnector>().FirstOrDefault(c => c.Interface == connectorInterface && (connectorRole == null || c.ConnectorRole == connectorRole));
        }
    }
}
