// Stand-in for the host platform: the open projects.
namespace _3S.ElreVia.Core
{
    public delegate void PrimaryProjectSwitchedEventHandler(IProject oldProject, IProject newProject);

    public interface IProjects
    {
        IProject PrimaryProject { get; }

        IProject[] Projects { get; }

        IProject GetProjectByHandle(int handle);

        event PrimaryProjectSwitchedEventHandler BeforePrimaryProjectSwitched;

        event PrimaryProjectSwitchedEventHandler PrimaryProjectSwitched;

        event PrimaryProjectSwitchedEventHandler AfterPrimaryProjectSwitched;

        IProject CreateProject(string location, string fileName, params System.Guid[] attributes);
    }
}
