// Stand-in for the host platform: a device object that also knows its identification without simulation.
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject5 : IDeviceObject2
    {
        IDeviceIdentification DeviceIdentificationNoSimulation { get; }

        IParameterSet DeviceParameterSet { get; }
    }
}
