// Stand-in for the host platform: the PLC logic object of a device.
namespace PELTELOR.ElreVia.PlcLogicObject
{
    public interface IPlcLogicObject : Core.Objects.IObject
    {
    }
}
