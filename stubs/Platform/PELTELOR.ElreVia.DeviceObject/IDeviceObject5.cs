// Stand-in for the host platform: a device object that also knows its identification without simulation.
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IDeviceObject5 : IDeviceObject
    {
        PELTELOR.ElreVia.Core.Device.IDeviceIdentification DeviceIdentificationNoSimulation { get; }
    }
}
