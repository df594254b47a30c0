// Stand-in for the host platform: the device parameters of a device, and a device made from an
// installed device description (the device-add command makes them).
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject5
    {
        public IDeviceIdentification DeviceIdentificationNoSimulation => DeviceIdentification;

        public IParameterSet DeviceParameterSet { get; set; } = new ParameterSet();

        public static DeviceObject FromDescription(DeviceDescription description)
        {
            var parameters = new ParameterSet();
            foreach (var element in description.Parameters)
                parameters.Add(Parameter.FromDescription(element));
            var device = new DeviceObject
            {
                DeviceIdentification = description.DeviceIdentification,
                DeviceParameterSet = parameters,
                DriverInfo = description.HasDriverInfo ? new DriverInfo() : null
            };
            foreach (Connector connector in description.Connectors)
                device.Connectors.Add(connector.CloneFor(device));
            device.DeviceInfo = description.DeviceInfo;
            foreach (KeyValuePair<string, string> type in description.Types)
                device.TypeDefinitions.Types[type.Key] = type.Value;
            return device;
        }
    }
}
