// Stand-in for the host platform: the in-process device answers a device scan. It is the device
// object it stands for, so the devices it finds are those the project has plugged below that object.
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceScan;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice
    {
        /// <summary>The devices below this one, each with its type, id and name as the scan reads them.</summary>
        public List<IScannedDevice> ScanDevices()
        {
            var found = new List<IScannedDevice>();
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            IProject project = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.Projects
                .FirstOrDefault(p => objectManager.ExistsObject(p.Handle, DeviceObjectGuid));
            if (project == null)
            {
                return found;
            }
            foreach (var child in objectManager.GetMetaObjectStub(project.Handle, DeviceObjectGuid).SubObjectGuids)
            {
                if (objectManager.GetObjectToRead(project.Handle, child).Object is IDeviceObject device)
                {
                    found.Add(new ScannedDevice
                    {
                        DeviceType = device.DeviceIdentification.Type,
                        DeviceTypeName = device.DeviceIdentification.Id,
                        DeviceID = device.DeviceIdentification.Id,
                        DeviceName = objectManager.GetMetaObjectStub(project.Handle, child).Name
                    });
                }
            }
            return found;
        }
    }
}
