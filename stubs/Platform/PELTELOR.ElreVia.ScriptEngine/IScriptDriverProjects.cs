// Stand-in for the host platform: the `projects` script driver as other drivers reach it, and the
// extensions drivers add to the script objects it hands out.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptDriverProjects
    {
        IExtendedObject<IScriptObject> CreateScriptObject(IScriptProject project, Guid objectGuid);
    }

    /// <summary>Gives a script project or object the extension objects whose members scripts may call on it.</summary>
    public interface IScriptObjectExtensionProvider
    {
        IEnumerable<object> GetExtensions(object baseObject);
    }
}
