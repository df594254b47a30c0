// Stand-in for the host platform: the description of a device type and its additional files.
using System.Collections.Generic;
using System.IO;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceInfo
    {
        string Name { get; }

        string Vendor { get; }

        IRepositoryFileReferenceCollection AdditionalFiles { get; }

        /// <summary>The catalogue categories the device belongs to.</summary>
        int[] Categories { get; }

        string OrderNumber { get; }

        string Description { get; }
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

namespace _3S.ElreVia.DeviceObject
{
    /// <summary>A file reference of the device repository that knows the file's path.</summary>
    public interface IRepositoryFileReference2 : IRepositoryFileReference
    {
        string GetFilePath { get; }
    }

    /// <summary>The additional files of a device description by key; a missing key gives null.</summary>
    public interface IRepositoryFileReferenceCollection : IDictionary<string, IRepositoryFileReference>
    {
        string[] FileRefKeys { get; }

        new IRepositoryFileReference this[string stKey] { get; set; }
    }
}
