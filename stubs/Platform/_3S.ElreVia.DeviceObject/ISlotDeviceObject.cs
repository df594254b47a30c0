// Stand-in for the host platform: a slot of a device, which holds the device plugged into it.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface ISlotDeviceObject : IObject
    {
        IDeviceObject GetDeviceObject();
    }

    public interface ISlotDeviceObject2 : ISlotDeviceObject
    {
        /// <summary>Whether a device is plugged into the slot.</summary>
        bool HasDevice { get; }
    }
}
