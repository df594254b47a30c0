// Stand-in for the host platform: the projects the engine has open, one of them primary.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core
{
    public interface IProject
    {
        int Handle { get; }
        string Name { get; }

        /// <summary>The project's file.</summary>
        string Path { get; }

        bool Library { get; }

        /// <summary>The project's file name without its extension.</summary>
        string Id { get; }

        /// <summary>Raised when the project's file moves (saved under another path).</summary>
        event ProjectChangedEventHandler PathChanged;

        /// <summary>The application online commands and pool visualisations go to, or Guid.Empty.</summary>
        System.Guid ActiveApplication { get; }
    }

    public delegate void ProjectChangedEventHandler(IProject project);

    public delegate void ProjectImportedEventHandler(IProject project);

    /// <summary>The projects, telling of a project imported into the primary one.</summary>
    public interface IProjects2 : IProjectManager
    {
        event ProjectImportedEventHandler ProjectImported;
    }

    public interface IProjectManager
    {
        IProject PrimaryProject { get; }

        IProject[] Projects { get; }

        /// <summary>The open project of that handle, or null.</summary>
        IProject GetProjectByHandle(int nHandle);

        /// <summary>Raised before another project becomes the primary one.</summary>
        event PrimaryProjectSwitchedEventHandler BeforePrimaryProjectSwitched;

        /// <summary>Raised once another project became the primary one.</summary>
        event PrimaryProjectSwitchedEventHandler PrimaryProjectSwitched;
    }

    public delegate void PrimaryProjectSwitchedEventHandler(IProject oldProject, IProject newProject);

    public class ProjectManager : IProjectManager
    {
        private readonly List<IProject> _projects = new List<IProject>();

        private IProject _primaryProject;

        /// <summary>The one added as primary; else, in a joined host, the _3S engine's primary project.</summary>
        public IProject PrimaryProject
        {
            get { return _primaryProject ?? HostPrimaryProject?.Invoke(); }
            private set { _primaryProject = value; }
        }

        /// <summary>The _3S engine's primary project, where this is the joined host's project manager.</summary>
        public System.Func<IProject> HostPrimaryProject { get; set; }

        public IProject[] Projects => _projects.ToArray();

        public IProject GetProjectByHandle(int nHandle)
        {
            foreach (IProject project in _projects)
                if (project.Handle == nHandle)
                    return project;
            IProject primary = PrimaryProject;
            return primary != null && primary.Handle == nHandle ? primary : null;
        }

        public void Add(IProject project, bool bPrimary)
        {
            _projects.Add(project);
            if (bPrimary || _primaryProject == null)
            {
                IProject oldProject = _primaryProject;
                BeforePrimaryProjectSwitched?.Invoke(oldProject, project);
                PrimaryProject = project;
                PrimaryProjectSwitched?.Invoke(oldProject, project);
            }
        }

        public event PrimaryProjectSwitchedEventHandler BeforePrimaryProjectSwitched;

        public event PrimaryProjectSwitchedEventHandler PrimaryProjectSwitched;
    }
}
