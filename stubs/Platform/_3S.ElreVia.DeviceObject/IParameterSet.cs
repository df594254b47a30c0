// Stand-in for the host platform: the parameters of a connector or device.
namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSet
    {
    }

    public interface IParameterSet2 : IParameterSet
    {
    }
}
