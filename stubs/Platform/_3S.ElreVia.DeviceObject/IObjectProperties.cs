// Stand-in for the host platform: the object properties a device's stub carries: the device's
// identification, and the module type of an explicit connector.
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceProperty : IObjectProperty
    {
        IDeviceIdentification DeviceIdentification { get; }
    }

    public interface IExplicitConProperty : IObjectProperty
    {
        int ModuleType { get; }
    }
}
