// Stand-in for the host platform: the projects the engine has open, one of them primary.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core
{
    public interface IProject
    {
        int Handle { get; }
        string Name { get; }
    }

    public interface IProjectManager
    {
        IProject PrimaryProject { get; }

        IEnumerable<IProject> Projects { get; }
    }

    public class Project : IProject
    {
        public Project(int nHandle, string stName)
        {
            Handle = nHandle;
            Name = stName;
        }

        public int Handle { get; }
        public string Name { get; }
    }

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

        public IEnumerable<IProject> Projects => _projects;

        public void Add(IProject project, bool bPrimary)
        {
            _projects.Add(project);
            if (bPrimary || _primaryProject == null)
                PrimaryProject = project;
        }
    }
}
