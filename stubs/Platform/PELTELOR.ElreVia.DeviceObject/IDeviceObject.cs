// Stand-in for the host platform: a device object of the project tree.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IDeviceObject : IObject
    {
        PELTELOR.ElreVia.Core.Device.IDeviceIdentification DeviceIdentification { get; }

        IDeviceInfo DeviceInfo { get; }

        /// <summary>How the device is reached.</summary>
        ICommunicationSettings CommunicationSettings { get; }
    }
}
