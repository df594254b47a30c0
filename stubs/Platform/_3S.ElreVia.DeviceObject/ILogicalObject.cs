// Stand-in for the host platform: the object of a logical device's I/O (beside its global variable list); a
// plug-in recognises it by type, no member is called.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface ILogicalObject : IObject
    {
    }
}
