// Stand-in for the host platform: an open project.
namespace _3S.ElreVia.Core
{
    public delegate void ProjectEventHandler(IProject project);

    public interface IProject
    {
        int Handle { get; }

        string Path { get; }

        bool Dirty { get; }

        event ProjectEventHandler DirtyChanged;

        event ProjectEventHandler ActiveApplicationChanged;
    }
}
