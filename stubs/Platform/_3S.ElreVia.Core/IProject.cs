// Stand-in for the host platform: an open project and the engine's list of them.
namespace _3S.ElreVia.Core
{
    public interface IProject
    {
        int Handle { get; }
    }

    public interface IProjectManager
    {
        IProject PrimaryProject { get; }
    }
}
