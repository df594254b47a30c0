// Stand-in for the host platform: a device object with the types its description declares
// (the local types, by name).
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject14 : IDeviceObject9
    {
        ITypeList TypeDefinitions { get; }
    }

    public interface ITypeList
    {
        /// <summary>The declared types by name ("localTypes:..."), each with its declaration.</summary>
        IDictionary<string, string> Types { get; }
    }
}
