using _3S.ElreVia.Core.Components;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>
    /// The script driver that gives every script the `system` object, and the host assembly with the
    /// types its API takes (Severity, PromptHandling), which scripts import from there.
    /// </summary>
    [TypeGuid("{2F6A8C3E-7B41-4D92-A5E0-6C1B9D8E4F27}")]
    public class ScriptDriverSystem : IScriptDriver
    {
        public void OnDriverLoad(IScriptExecutor executor)
        {
            var exec = (IScriptExecutor3)executor;
            exec.AddAssemblyReference(typeof(ISystem).Assembly);
            exec.ProvideObjectForScript("system", new SystemImpl(executor));
        }
    }
}
