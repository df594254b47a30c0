// Stand-in for the host platform: the device repository. The installed device descriptions are the
// XML files of the Devices folder in the program's folder (see DeviceDescription).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Core.Device
{
    [TypeGuid("{5E2B7C14-9A36-4F08-B1D2-7C6E5F4A3B29}")]
    [SystemInterface("_3S.ElreVia.Core.Device.IDeviceRepository")]
    public class DeviceRepository : IDeviceRepository, _3S.ElreVia.DeviceObject.IDeviceRepository, _3S.ElreVia.DeviceObject.IDeviceRepository3
    {
        public string Folder
        {
            get { return Path.Combine(ComponentManager.Singleton.PlugInsFolder, "Devices"); }
        }

        /// <summary>Read from the folder on every call, so a description installed meanwhile is found.</summary>
        public IDeviceDescription[] GetAllDevices()
        {
            if (!Directory.Exists(Folder))
                return new IDeviceDescription[0];
            return Directory.GetFiles(Folder, "*.xml")
                .Select(f => (IDeviceDescription)new DeviceDescription(XElement.Load(f)))
                .ToArray();
        }

        public IDeviceDescription GetDevice(IDeviceIdentification deviceIdentification)
        {
            return GetAllDevices().FirstOrDefault(d => d.DeviceIdentification.Type == deviceIdentification.Type
                && d.DeviceIdentification.Id == deviceIdentification.Id && d.DeviceIdentification.Version == deviceIdentification.Version);
        }

        /// <summary>The one place: the Devices folder.</summary>
        public IRepositorySource[] Sources
        {
            get { return new IRepositorySource[] { new RepositorySource(new Uri(Path.GetFullPath(Folder)).AbsoluteUri) }; }
        }

        public event _3S.ElreVia.DeviceObject.DescriptionEventHandler DescriptionInstalled;

        public event _3S.ElreVia.DeviceObject.DescriptionEventHandler DescriptionUpdated;

        public event _3S.ElreVia.DeviceObject.DescriptionEventHandler DescriptionUninstalled;

        /// <summary>Tells the listeners that a description was installed.</summary>
        public void Install(IDeviceIdentification deviceIdentification)
        {
            DescriptionInstalled?.Invoke(this, new _3S.ElreVia.DeviceObject.DeviceRepositoryEventArgs(deviceIdentification, Sources[0]));
        }

        /// <summary>Tells the listeners that a description was updated.</summary>
        public void Update(IDeviceIdentification deviceIdentification)
        {
            DescriptionUpdated?.Invoke(this, new _3S.ElreVia.DeviceObject.DeviceRepositoryEventArgs(deviceIdentification, Sources[0]));
        }

        /// <summary>Tells the listeners that a description was uninstalled.</summary>
        public void Uninstall(IDeviceIdentification deviceIdentification)
        {
            DescriptionUninstalled?.Invoke(this, new _3S.ElreVia.DeviceObject.DeviceRepositoryEventArgs(deviceIdentification, Sources[0]));
        }

        public IDeviceIdentification CreateDeviceIdentification(int type, string id, string version)
        {
            return new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = type, Id = id, Version = version };
        }
    }
}
