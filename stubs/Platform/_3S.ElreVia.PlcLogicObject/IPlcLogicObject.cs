// Stand-in for the host platform: the PLC logic object below a device, parent of the applications.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.PlcLogicObject
{
    public interface IPlcLogicObject : IObject
    {
    }
}
