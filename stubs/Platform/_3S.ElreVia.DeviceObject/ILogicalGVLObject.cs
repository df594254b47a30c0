// Stand-in for the host platform: the global variable list of a logical device's I/O.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface ILogicalGVLObject : IObject
    {
    }
}
