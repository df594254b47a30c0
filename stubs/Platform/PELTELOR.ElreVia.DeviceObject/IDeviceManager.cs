// Stand-in for the host platform: the device manager as the visualisation plug-ins are handed it; it tells when a
// device was updated.
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IDeviceManager
    {
        event DeviceEventHandler DeviceUpdated;
    }
}
