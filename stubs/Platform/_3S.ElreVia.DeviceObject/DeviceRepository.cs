// Stand-in for the host platform: the device repository. Installing, updating or uninstalling a
// description raises the matching event.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{8a7f3c1e-5b2d-4e6a-9c0f-1d2e3f4a5b6c}")]
    [SystemInterface("_3S.ElreVia.DeviceObject.IDeviceRepository")]
    public class DeviceRepository : IDeviceRepository3
    {
        public event DescriptionEventHandler DescriptionInstalled;

        public event DescriptionEventHandler DescriptionUpdated;

        public event DescriptionEventHandler DescriptionUninstalled;

        public void Install(IDeviceIdentification deviceIdentification)
        {
            DescriptionInstalled?.Invoke(this, new DeviceRepositoryEventArgs(deviceIdentification));
        }

        public void Update(IDeviceIdentification deviceIdentification)
        {
            DescriptionUpdated?.Invoke(this, new DeviceRepositoryEventArgs(deviceIdentification));
        }

        public void Uninstall(IDeviceIdentification deviceIdentification)
        {
            DescriptionUninstalled?.Invoke(this, new DeviceRepositoryEventArgs(deviceIdentification));
        }
    }
}
