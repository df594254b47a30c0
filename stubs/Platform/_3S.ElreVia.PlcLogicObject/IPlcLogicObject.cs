// Stand-in for the host platform: the PLC logic object of a device (the node that holds its applications).
namespace _3S.ElreVia.PlcLogicObject
{
    public interface IPlcLogicObject : _3S.ElreVia.Core.Objects.IObject
    {
    }
}
