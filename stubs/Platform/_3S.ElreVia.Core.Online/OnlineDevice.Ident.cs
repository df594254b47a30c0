// Stand-in for the host platform: the in-process device is the device object it stands for, so
// it identifies as that device object of the open projects.
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice11
    {
        public IDeviceIdentification GetTargetIdent(out string stName, out string stVendor, out string stDescription)
        {
            stName = stVendor = stDescription = null;
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            IProject project = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.Projects
                .FirstOrDefault(p => objectManager.ExistsObject(p.Handle, DeviceObjectGuid));
            if (project == null || !(objectManager.GetObjectToRead(project.Handle, DeviceObjectGuid).Object is IDeviceObject device))
            {
                return null;
            }
            stName = objectManager.GetMetaObjectStub(project.Handle, DeviceObjectGuid).Name;
            return device.DeviceIdentification;
        }
    }
}
