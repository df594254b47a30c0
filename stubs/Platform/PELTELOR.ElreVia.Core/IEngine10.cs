// Stand-in for the host platform: the engine as the refactoring plug-in sees it.
namespace PELTELOR.ElreVia.Core
{
    public interface IEngine10 : IEngine7
    {
    }
}
