// Stand-in for the host platform: a compiled script, bound to the executor that compiled it.
namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptSource
    {
        IScriptExecutor Executor { get; }

        string Path { get; }
    }
}
