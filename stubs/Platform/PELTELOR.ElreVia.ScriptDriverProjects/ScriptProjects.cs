// Stand-in for the host platform: `projects` for scripts: the primary project, and a new one.
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverProjects
{
    public class ScriptProjects
    {
        private readonly ScriptDriverProjects _driver;

        internal ScriptProjects(ScriptDriverProjects driver)
        {
            _driver = driver;
        }

        private static IEngine Engine => ComponentManager.Singleton.GetSystemInstance<IEngine>();

        /// <summary>The primary project, or None if no project is open.</summary>
        public IExtendedObject<IScriptProject> primary
        {
            get
            {
                IProject project = Engine.Projects.PrimaryProject;
                return project == null ? null : _driver.Extend<IScriptProject>(new ScriptProject(_driver, project));
            }
        }

        /// <summary>Opens a new, empty project at the path as the primary project.</summary>
        public IExtendedObject<IScriptProject> create(string path)
        {
            var project = new Project(Engine.Projects.Projects.Select(p => p.Handle).DefaultIfEmpty(0).Max() + 1, path);
            ((ProjectManager)Engine.Projects).Add(project, true);
            return _driver.Extend<IScriptProject>(new ScriptProject(_driver, project));
        }
    }
}
