// Stand-in for the host platform: raised before and after a script is compiled.
using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public abstract class ScriptCompilationEventArgs : EventArgs
    {
        public abstract IScriptExecutor Executor { get; }

        public abstract IScriptSource Source { get; }
    }
}
