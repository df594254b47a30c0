// Stand-in for the host platform: the engine with the OEM customization.
namespace _3S.ElreVia.Core
{
    public interface IEngine3 : IEngine2
    {
        IOEMCustomization OEMCustomization { get; }
    }
}
