// Stand-in for the host platform: an installed device description (see Core.Device.DeviceDescription).
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceDescription
    {
        IDeviceIdentification DeviceIdentification { get; }

        string Name { get; }

        IDeviceInfo DeviceInfo { get; }

        IConnectorCollection Connectors { get; }

        /// <summary>Whether the device catalogue leaves the device out.</summary>
        bool HideInCatalogue { get; }
    }
}
