// Stand-in for the host platform: a device object that tells whether it runs simulated.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject4 : IDeviceObject2
    {
        bool SimulationMode { get; }
    }
}
