// Stand-in for the host platform: the engine that holds the system instances.
namespace _3S.ElreVia.Core
{
    public interface IEngine
    {
        void Initialize();

        void Shutdown();

        IProjects Projects { get; }
    }
}
