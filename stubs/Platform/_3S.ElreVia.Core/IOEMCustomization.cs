// Stand-in for the host platform: the product customization the engine runs with.
namespace _3S.ElreVia.Core
{
    public interface IOEMCustomization
    {
        string ProductPathComponent { get; }
    }
}
