// Stand-in for the host platform: the object properties of devices and explicit connectors, as their stubs carry them.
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

    public class DeviceProperty : IDeviceProperty
    {
        public DeviceProperty(IDeviceIdentification deviceIdentification)
        {
            DeviceIdentification = deviceIdentification;
        }

        public IDeviceIdentification DeviceIdentification { get; }
    }

    public class ExplicitConProperty : IExplicitConProperty
    {
        public ExplicitConProperty(int moduleType)
        {
            ModuleType = moduleType;
        }

        public int ModuleType { get; }
    }
}
