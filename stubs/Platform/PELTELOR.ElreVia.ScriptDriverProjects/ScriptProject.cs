// Stand-in for the host platform: a project and its objects as scripts see them.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverProjects
{
    public class ScriptProject : IScriptProject
    {
        private readonly ScriptDriverProjects _driver;
        private readonly IProject _project;

        internal ScriptProject(ScriptDriverProjects driver, IProject project)
        {
            _driver = driver;
            _project = project;
        }

        internal static IObjectManager ObjectMgr => ComponentManager.Singleton.GetSystemInstance<IObjectManager>();

        public bool is_root => true;

        public int handle => _project.Handle;

        public Guid guid => Guid.Empty;

        public string path => _project.Path;

        public bool dirty => _project.Dirty;

        /// <summary>The top-level objects.</summary>
        public IList<object> get_children()
        {
            return ObjectMgr.GetAllObjects(handle)
                .Where(g => ObjectMgr.GetMetaObjectStub(handle, g).ParentObjectGuid == Guid.Empty)
                .Select(g => (object)_driver.CreateScriptObject(this, g)).ToList();
        }

        /// <summary>The objects of the project with that name.</summary>
        public IList<object> find(string name)
        {
            return ObjectMgr.GetAllObjects(handle)
                .Where(g => ObjectMgr.GetMetaObjectStub(handle, g).Name == name)
                .Select(g => (object)_driver.CreateScriptObject(this, g)).ToList();
        }

        /// <summary>Saves the project.</summary>
        public void save()
        {
            _project.Save();
        }
    }

    public class ScriptObject : IScriptObject
    {
        private readonly ScriptDriverProjects _driver;

        internal ScriptObject(ScriptDriverProjects driver, IScriptProject project, Guid objectGuid)
        {
            _driver = driver;
            this.project = project;
            guid = objectGuid;
        }

        public IScriptProject project { get; }

        public bool is_root => false;

        public int handle => project.handle;

        public Guid guid { get; }

        public string name => ScriptProject.ObjectMgr.GetMetaObjectStub(handle, guid).Name;

        public IList<object> get_children()
        {
            return ScriptProject.ObjectMgr.GetMetaObjectStub(handle, guid).SubObjectGuids
                .Select(g => (object)_driver.CreateScriptObject(project, g)).ToList();
        }
    }
}
