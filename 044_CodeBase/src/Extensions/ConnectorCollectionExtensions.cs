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
    }
}
