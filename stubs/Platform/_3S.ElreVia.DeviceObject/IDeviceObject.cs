// Stand-in for the host platform: a device object with its connectors.
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject : IObject
    {
        IDeviceIdentification DeviceIdentification { get; }

        IDeviceInfo DeviceInfo { get; }

        ConnectorCollection Connectors { get; }

        bool Disable { get; }

        bool AllowsDirectCommunication { get; }
    }

    public interface IDeviceObject2 : IDeviceObject
    {
        IDriverInfo DriverInfo { get; }
    }

    public interface IDeviceObject3 : IDeviceObject2
    {
    }

    public interface IDeviceObject4 : IDeviceObject3
    {
    }

    public interface IDeviceObject5 : IDeviceObject4
    {
        IDeviceIdentification DeviceIdentificationNoSimulation { get; }
    }
}
