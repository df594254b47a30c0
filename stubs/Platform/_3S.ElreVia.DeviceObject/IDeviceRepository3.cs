// Stand-in for the host platform: the device repository, which tells when device descriptions are
using _3S.ElreVia.Core.Device;
// installed, updated or uninstalled.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public class DeviceRepositoryEventArgs : EventArgs
    {
        public DeviceRepositoryEventArgs(IDeviceIdentification deviceIdentification)
        {
            DeviceIdentification = deviceIdentification;
        }

        public IDeviceIdentification DeviceIdentification { get; }

        public DeviceRepositoryEventArgs(IDeviceIdentification deviceIdentification, IRepositorySource repositorySource)
            : this(deviceIdentification)
        {
            RepositorySource = repositorySource;
        }

        /// <summary>The place the description is installed in.</summary>
        public IRepositorySource RepositorySource { get; }
    }

    public delegate void DescriptionEventHandler(object sender, DeviceRepositoryEventArgs e);

    public interface IDeviceRepository3 : IDeviceRepository
    {
        event DescriptionEventHandler DescriptionInstalled;

        event DescriptionEventHandler DescriptionUpdated;

        event DescriptionEventHandler DescriptionUninstalled;
    }
}
