// Stand-in for the host platform: a connector of a device object: its module type, parameters and the device it sits on.
namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
        int ModuleType { get; }

        ConnectorRole ConnectorRole { get; }

        IParameterSet HostParameterSet { get; }

        IDeviceObject GetDeviceObject();
    }
}
