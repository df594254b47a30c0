// Stand-in for the host platform: what a script executor is created with.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptExecutorCreationArguments<out TExecutor> where TExecutor : IScriptExecutor
    {
        ScriptExecutorFlags ExecutorFlags { get; }

        IDictionary<string, object> PythonInterpreterOptions { get; }

        IEnumerable<string> SearchPath { get; }

        string Prefix { get; }

        string ExecName { get; }

        string Version { get; }
    }
}
