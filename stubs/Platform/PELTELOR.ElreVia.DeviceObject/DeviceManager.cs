// Stand-in for the host platform: the device manager as the PELTELOR namespace's plug-ins are handed it, so that they
// can listen for device updates. No device of the PELTELOR namespace's object manager is updated in this host (the
// _3S device manager's updates are of the _3S namespace's devices, which the PELTELOR object manager does not hold),
// so DeviceUpdated is not raised.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.DeviceObject
{
    [TypeGuid("{2674f9cd-b613-425a-b686-df8966dc0a64}")]
    [SystemInterface("PELTELOR.ElreVia.DeviceObject.IDeviceManager")]
    public class DeviceManager : IDeviceManager
    {
        public event DeviceEventHandler DeviceUpdated;
    }
}
