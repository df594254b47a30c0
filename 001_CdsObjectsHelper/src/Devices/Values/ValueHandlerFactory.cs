using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices.Values
{
    /// <summary>
    /// Makes the value handler of a connector of a device description: the values its parameters
    /// have as the description gives them.
    /// </summary>
    [TypeGuid("{5B8E3C21-9D4A-4F7E-B062-1A3C5E7D9F24}")]
    public class ValueHandlerFactory : IValueHandlerFactory
    {
        public IValueHandler Create(IDeviceDescription deviceDescription, int connectorId)
        {
            return new ValueHandler(deviceDescription?.Connectors.Cast<IConnector>().FirstOrDefault(connector => connector.ConnectorId == connectorId));
        }

        private sealed class ValueHandler : IValueHandler
        {
            private readonly IConnector connector;

            public ValueHandler(IConnector connector)
            {
                this.connector = connector;
            }

            /// <summary>A parameter the connector does not hold (or no connector) gives the type's default.</summary>
            public T GetValue<T>(uint parameterId)
            {
                IParameter parameter = connector?.HostParameterSet.GetParameter(parameterId);
                return parameter == null ? default(T) : (T)Convert.ChangeType(parameter.Value, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }
}
