// Stand-in for the host platform: a named section that groups parameters.
namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSection
    {
        string Name { get; }

        string Description { get; }

        /// <summary>The section this one is nested in; null for a top-level section.</summary>
        IParameterSection Section { get; }
    }

    public interface IParameterSection2 : IParameterSection
    {
        IParameterSection2[] SubSections { get; }

        IParameterSection2 AddSubSection(IStringRef name, IStringRef description, int nBefore);

        void RemoveSubSection(IParameterSection section);
    }
}
