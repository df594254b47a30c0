// Stand-in for the host platform: a named section that groups parameters.
namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSection
    {
    }

    public interface IParameterSection2 : IParameterSection
    {
    }
}
