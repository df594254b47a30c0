// Stand-in for the host platform: the `projects` script driver. It gives scripts the projects
// object, and hands out script objects with the extensions of every registered
// IScriptObjectExtensionProvider.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverProjects
{
    [TypeGuid("{3A8D5F62-0C7B-4E19-8F24-6B5A4D3C2E18}")]
    public class ScriptDriverProjects : IScriptDriver, IScriptDriverProjects
    {
        private List<IScriptObjectExtensionProvider> _providers;

        public void OnDriverLoad(IScriptExecutor executor)
        {
            ((IScriptExecutor3)executor).ProvideObjectForScript("projects", new ScriptProjects(this));
        }

        public IExtendedObject<IScriptObject> CreateScriptObject(IScriptProject project, Guid objectGuid)
        {
            return Extend<IScriptObject>(new ScriptObject(this, project, objectGuid));
        }

        internal ExtendedObject<T> Extend<T>(T baseObject)
        {
            if (_providers == null)
            {
                _providers = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IScriptObjectExtensionProvider).FullName)
                    .Select(g => (IScriptObjectExtensionProvider)ComponentManager.Singleton.CreateInstance(g))
                    .ToList();
            }
            return new ExtendedObject<T>(baseObject, _providers.SelectMany(p => p.GetExtensions(baseObject)).ToList());
        }
    }
}
