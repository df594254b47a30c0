// Stand-in for the host platform: the engine, third version.
namespace _3S.ElreVia.Core
{
    public interface IEngine3 : IEngine2
    {
    }
}
