// Stand-in for the host platform: the engine's list of open projects.
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core
{
    public class ProjectManager : IProjects
    {
        private readonly List<IProject> _projects = new List<IProject>();

        public IProject PrimaryProject { get; private set; }

        public IProject[] Projects => _projects.ToArray();

        public event PrimaryProjectSwitchedEventHandler BeforePrimaryProjectSwitched;

        public event PrimaryProjectSwitchedEventHandler PrimaryProjectSwitched;

        public event PrimaryProjectSwitchedEventHandler AfterPrimaryProjectSwitched;

        public IProject GetProjectByHandle(int handle)
        {
            return _projects.FirstOrDefault(p => p.Handle == handle);
        }

        /// <summary>Adds an opened project; the first one, or one opened as primary, becomes the primary project.</summary>
        public void Add(IProject project, bool primary)
        {
            _projects.Add(project);
            if (primary || PrimaryProject == null)
            {
                IProject old = PrimaryProject;
                BeforePrimaryProjectSwitched?.Invoke(old, project);
                PrimaryProject = project;
                PrimaryProjectSwitched?.Invoke(old, project);
                AfterPrimaryProjectSwitched?.Invoke(old, project);
            }
        }

        /// <summary>The extension of the host's project files.</summary>
        public const string ProjectExtension = ".project";

        /// <summary>
        /// Makes the project's folder and opens a new project there, empty but for its project information;
        /// the Primary attribute makes it the primary project. A file name without an extension takes the project extension.
        /// </summary>
        public IProject CreateProject(string location, string fileName, params System.Guid[] attributes)
        {
            System.IO.Directory.CreateDirectory(location);
            if (!System.IO.Path.HasExtension(fileName))
                fileName += ProjectExtension;
            // A handle no project of this run held: the object manager keeps a closed project's objects.
            Components.ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out Objects.ObjectManager objects);
            var project = new Project(_projects.Concat(_closed).Select(p => p.Handle).Concat(objects?.ProjectHandles ?? new int[0]).DefaultIfEmpty(0).Max() + 1, System.IO.Path.Combine(location, fileName));
            project.Attributes.AddRange(attributes);
            Add(project, attributes.Contains(ProjectAttributes.Primary));
            // as the host's, a new project holds its project information from the start
            objects?.AddObject(project.Handle, System.Guid.Empty, ProjectInfoObject.ProjectInfoObject.ObjectGuid, new ProjectInfoObject.ProjectInfoObject(), "Project Information", -1);
            return project;
        }

        private readonly List<IProject> _closed = new List<IProject>();

        /// <summary>
        /// Closes the project, told to the object manager before and after (while it is still the primary
        /// project), its editor views first; another open one, if any, becomes the primary project.
        /// </summary>
        public void Close(IProject project)
        {
            Components.ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out Objects.IObjectManager objects);
            (objects as Objects.ObjectManager)?.ReportProjectClosing(project.Handle);
            // the editor views of its objects close with it, while it is still open (they save into it)
            if (Components.ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out IEngine engine) && engine.Frame is Frame.Frame frame)
                frame.CloseEditorViewsOf(project.Handle);
            _projects.Remove(project);
            _closed.Add(project);
            (objects as Objects.ObjectManager)?.ReportProjectClosed(project.Handle);
            if (PrimaryProject == project)
            {
                IProject next = _projects.FirstOrDefault();
                BeforePrimaryProjectSwitched?.Invoke(project, next);
                PrimaryProject = next;
                PrimaryProjectSwitched?.Invoke(project, next);
                AfterPrimaryProjectSwitched?.Invoke(project, next);
            }
        }

        /// <summary>
        /// Opens the project stored at the path as the primary project. The stand-in keeps no project
        /// files: it opens again what was closed in this run (its objects stay in the object manager).
        /// </summary>
        public IProject Open(string path)
        {
            IProject project = _closed.LastOrDefault(p => string.Equals(System.IO.Path.GetFullPath(p.Path), System.IO.Path.GetFullPath(path), System.StringComparison.Ordinal));
            if (project == null)
            {
                throw new System.IO.FileNotFoundException("No project was stored at " + path + ".", path);
            }
            _closed.Remove(project);
            // its objects are loaded again
            if (Components.ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out Objects.IObjectManager objectManager) && objectManager is Objects.ObjectManager loader)
                loader.ReportObjectsLoaded(project.Handle);
            Add(project, true);
            return project;
        }
    }
}
