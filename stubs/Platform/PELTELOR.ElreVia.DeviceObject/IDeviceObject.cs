// Stand-in for the host platform: a device object.
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IDeviceObject : Core.Objects.IObject
    {
    }
}
