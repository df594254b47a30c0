using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace Tests.Parts
{
    // Builds the Profibus devices of the tests from the platform's device stand-in classes.
    internal static class ProfibusDevices
    {
        public static Parameter P(long id, string name, string type, string value, ChannelType channel = ChannelType.None) =>
            new Parameter { Id = id, Identifier = name, VisibleName = name, BaseType = type, Value = value, ChannelType = channel };

        public static Connector Con(int moduleType, ConnectorRole role, params Parameter[] parameters)
        {
            var connector = new Connector { ModuleType = moduleType, ConnectorRole = role };
            foreach (Parameter parameter in parameters)
                connector.Add(parameter);
            return connector;
        }

        public static DeviceObject Dev(IDeviceIdentification identification, params Connector[] connectors)
        {
            var device = new DeviceObject { DeviceIdentification = identification ?? new DeviceIdentification() };
            foreach (Connector connector in connectors)
            {
                connector.Device = device;
                device.Connectors.Add(connector);
            }
            return device;
        }

        public static string[] Channels(IConnector connector, ChannelType type) =>
            connector.HostParameterSet.Cast<IParameter>().Where(p => p.ChannelType == type).Select(p => p.Identifier).ToArray();
    }
}
