// Stand-in for the host platform: the device manager (one for both namespaces) tells the visualisation plug-ins
// when a device of their object manager was updated, as it tells its own listeners.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceManager : PELTELOR.ElreVia.DeviceObject.IDeviceManager
    {
        private PELTELOR.ElreVia.DeviceObject.DeviceEventHandler _peltelorDeviceUpdated;

        event PELTELOR.ElreVia.DeviceObject.DeviceEventHandler PELTELOR.ElreVia.DeviceObject.IDeviceManager.DeviceUpdated
        {
            add { _peltelorDeviceUpdated += value; }
            remove { _peltelorDeviceUpdated -= value; }
        }

        /// <summary>The plug-ins of the second namespace hear of a device their object manager holds.</summary>
        private void RaisePeltelorDeviceUpdated(int nProjectHandle, Guid objectGuid)
        {
            if (new PELTELOR.ElreVia.Core.Objects.ObjectManager().ExistsObject(nProjectHandle, objectGuid))
                _peltelorDeviceUpdated?.Invoke(this, new PELTELOR.ElreVia.DeviceObject.DeviceEventArgs(nProjectHandle, objectGuid));
        }
    }
}
