// Stand-in for the host platform: a named section that groups parameters.
namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSection
    {
        string Name { get; }
    }

    public interface IParameterSection2 : IParameterSection
    {
        IParameterSection2[] SubSections { get; }

        IParameterSection2 AddSubSection(IStringRef name, IStringRef description, int nBefore);
    }
}
