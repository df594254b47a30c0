// Stand-in for the host platform: the device repository. The installed device descriptions are the
// XML files of the Devices folder in the program's folder (see DeviceDescription). The device categories
// the plug-ins register are created once all system instances are there, as the catalogue lists them.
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
    public class DeviceRepository : IDeviceRepository, _3S.ElreVia.DeviceObject.IDeviceRepository, _3S.ElreVia.DeviceObject.IDeviceRepository3, _3S.ElreVia.DeviceObject.IDeviceRepository7, ISystemInstanceRequiresInitialization
    {
        private IDeviceCategory[] _categories = new IDeviceCategory[0];

        public void OnAllSystemInstancesAvailable()
        {
            _categories = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IDeviceCategory).FullName)
                .Select(g => ComponentManager.Singleton.CreateInstance<IDeviceCategory>(g)).ToArray();
        }

        public string Folder
        {
            get { return Path.Combine(ComponentManager.Singleton.PlugInsFolder, "Devices"); }
        }

        /// <summary>
        /// Read from the folder on every call, so a description installed meanwhile is found. The repository holds one
        /// description of an identification (type, id, version, module id): of two files naming the same, the last written.
        /// </summary>
        public IDeviceDescription[] GetAllDevices()
        {
            if (!Directory.Exists(Folder))
                return new IDeviceDescription[0];
            return Directory.GetFiles(Folder, "*.xml").OrderByDescending(File.GetLastWriteTimeUtc)
                .Select(f => (IDeviceDescription)new DeviceDescription(XElement.Load(f)))
                .GroupBy(d => (d.DeviceIdentification.Type, d.DeviceIdentification.Id, d.DeviceIdentification.Version, (d.DeviceIdentification as IModuleIdentification)?.ModuleId)).Select(g => g.First())
                .ToArray();
        }

        public IDeviceDescription GetDevice(IDeviceIdentification deviceIdentification)
        {
            // No identification (a controller without a CPU module) names no device.
            if (deviceIdentification == null)
            {
                return null;
            }
            // A module's own description, else its device's.
            IDeviceDescription[] descriptions = GetAllDevices().Where(d => d.DeviceIdentification.Type == deviceIdentification.Type
                && d.DeviceIdentification.Id == deviceIdentification.Id && d.DeviceIdentification.Version == deviceIdentification.Version).ToArray();
            string moduleId = (deviceIdentification as IModuleIdentification)?.ModuleId;
            return descriptions.FirstOrDefault(d => moduleId != null && (d.DeviceIdentification as IModuleIdentification)?.ModuleId == moduleId)
                ?? descriptions.FirstOrDefault(d => !(d.DeviceIdentification is IModuleIdentification));
        }

        /// <summary>The one place: the Devices folder.</summary>
        public IRepositorySource[] Sources
        {
            get { return new IRepositorySource[] { new RepositorySource(new Uri(Path.GetFullPath(Folder)).AbsoluteUri) }; }
        }

        public IDeviceDescription[] GetAllDevices(IDeviceIdentification deviceIdentification)
        {
            return GetAllDevices().Where(d => d.DeviceIdentification.Type == deviceIdentification.Type
                && d.DeviceIdentification.Id == deviceIdentification.Id).ToArray();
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

        /// <summary>
        /// Installs a description file: a device description is copied into the folder; another file goes to the
        /// first registered converter whose file filter takes its name, and each description it makes is written
        /// there. Gives the identifications installed (none when no converter takes the file).
        /// </summary>
        public IDeviceIdentification[] InstallFile(string stFile)
        {
            Directory.CreateDirectory(Folder);
            string name = Path.GetFileNameWithoutExtension(stFile);
            var installed = new System.Collections.Generic.List<string>();
            if (XElement.Load(stFile).Name == "DeviceDescription")
            {
                installed.Add(Path.Combine(Folder, Path.GetFileName(stFile)));
                File.Copy(stFile, installed[0], true);
            }
            else
            {
                PlugInCache cache = ComponentManager.Singleton.PlugInCache;
                IDeviceDescriptionConverterFactory factory = cache.GetTypesFast(typeof(IDeviceDescriptionConverterFactory).FullName)
                    .Select(g => ComponentManager.Singleton.CreateInstance<IDeviceDescriptionConverterFactory>(g))
                    .FirstOrDefault(f => Takes(f.FileFilter, Path.GetFileName(stFile)));
                IDeviceDescriptionConverter converter = factory?.Create();
                using (Stream stream = File.OpenRead(stFile))
                {
                    if (converter != null && converter.Import(stream, Path.GetFileName(stFile)))
                    {
                        for (int i = 0; i < converter.DeviceDescriptionCount; i++)
                        {
                            installed.Add(Path.Combine(Folder, name + "_" + i + ".xml"));
                            using (Stream description = File.Create(installed[i]))
                                converter.GetDeviceDescription(i, description);
                        }
                    }
                }
            }
            IDeviceIdentification[] identifications = installed.Select(f => new DeviceDescription(XElement.Load(f)).DeviceIdentification).ToArray();
            foreach (IDeviceIdentification identification in identifications)
            {
                Install(identification);
            }
            return identifications;
        }

        /// <summary>Whether a file dialog filter ("Text|*.a;*.b|...") takes the file name.</summary>
        private static bool Takes(string stFilter, string stFileName)
        {
            string[] parts = (stFilter ?? string.Empty).Split('|');
            return Enumerable.Range(0, parts.Length / 2).SelectMany(i => parts[2 * i + 1].Split(';'))
                .Any(p => System.Text.RegularExpressions.Regex.IsMatch(stFileName, "^" + System.Text.RegularExpressions.Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
        }

        public IDeviceIdentification CreateDeviceIdentification(int type, string id, string version)
        {
            return new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = type, Id = id, Version = version };
        }

        public IModuleIdentification CreateModuleIdentification(int type, string id, string version, string moduleId)
        {
            return new _3S.ElreVia.DeviceObject.ModuleIdentification { Type = type, Id = id, Version = version, ModuleId = moduleId };
        }
    }
}
