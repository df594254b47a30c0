// Stand-in for the host platform: decides which parameter values a device update keeps.
namespace _3S.ElreVia.DeviceObject
{
    public interface IUpdateDeviceParametersFactory2
    {
    }
}
