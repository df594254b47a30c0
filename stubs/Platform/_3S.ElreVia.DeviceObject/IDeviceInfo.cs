// Stand-in for the host platform: the description of a device type and its additional files.
using System.Collections.Generic;
using System.IO;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceInfo
    {
        string Name { get; }

        string Vendor { get; }

        IDictionary<string, IRepositoryFileReference> AdditionalFiles { get; }
    }

    public interface IDeviceInfo2 : IDeviceInfo
    {
        string DefaultInstanceName { get; }
    }

    /// <summary>A file of the device repository that belongs to a device description.</summary>
    public interface IRepositoryFileReference
    {
        string Name { get; }

        Stream OpenFileStream();
    }
}
