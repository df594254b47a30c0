// Stand-in for the host platform: the purposes a script executor is created for.
using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    [Flags]
    public enum ScriptExecutorFlags
    {
        None = 0,
        DebugPythonScriptTrigger = 1,
        DebugScriptFile = 2,
        DebugCompiledSource = 4,
        DebuggerInteractiveConsole = 8
    }
}
