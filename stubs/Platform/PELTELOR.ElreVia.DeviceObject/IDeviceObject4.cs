// Stand-in for the host platform: a device object that tells whether it runs simulated.
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IDeviceObject4 : IDeviceObject
    {
        bool SimulationMode { get; }
    }
}
