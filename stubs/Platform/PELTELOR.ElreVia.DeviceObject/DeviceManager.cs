// Stand-in for the host platform: the device manager of the PELTELOR namespace, a system instance. It tells when one
// of this namespace's devices was updated; no stand-in updates such a device, so it has nothing to tell yet (the
// other namespace's device manager tells of its own devices, which this namespace's object manager does not hold).
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.DeviceObject
{
    [TypeGuid("{3c1d8e52-7f4a-4b6e-9d21-6a0f5b8c2e17}")]
    [SystemInterface("PELTELOR.ElreVia.DeviceObject.IDeviceManager")]
    public class DeviceManager : IDeviceManager
    {
        public event DeviceEventHandler DeviceUpdated;
    }
}
