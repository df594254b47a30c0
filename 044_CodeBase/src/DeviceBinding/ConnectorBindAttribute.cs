using System;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Names the connector of the device whose parameters the binding reads: by its interface name
    /// or by its module type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ConnectorBindAttribute : Attribute
    {
        public ConnectorBindAttribute(string connectorInterface)
        {
            Interface = connectorInterface;
        }

        public ConnectorBindAttribute(int moduleType)
        {
            ModuleType = moduleType;
        }

        public string Interface { get; }

        public int? ModuleType { get; }

        /// <summary>
        /// Returns the first connector of the collection that this attribute names, or null.
        /// </summary>
        public IConnector FindConnector(IConnectorCollection connectors)
        {
            return connectors?.Cast<IConnector>().FirstOrDefault(connector => ModuleType.HasValue
                ? connector.ModuleType == ModuleType.Value
                : string.Equals(connector.Interface, Interface, StringComparison.OrdinalIgnoreCase));
        }
    }
}
