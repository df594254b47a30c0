// Stand-in for the host platform: raised before and after a script runs.
using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public abstract class ScriptExecutionEventArgs : EventArgs
    {
        public abstract IScriptSource Source { get; }
    }

    public abstract class ScriptExecutionEventArgs3 : ScriptExecutionEventArgs
    {
        public abstract Exception Exception { get; }

        public abstract int ExitCode { get; }
    }
}
