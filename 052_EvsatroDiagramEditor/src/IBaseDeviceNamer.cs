/*
 * Produces a base device name from a device's identification and info.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
    public interface IBaseDeviceNamer
    {
        string GetBaseDeviceName(IDeviceIdentification deviceIdentification, IDeviceInfo deviceInfo);
    }
}
