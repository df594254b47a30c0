using Microsoft.Scripting.Hosting;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>A compiled script together with its source and the executor that compiled it.</summary>
    internal sealed class ScriptSourceWrapper : IScriptSource
    {
        internal ScriptSourceWrapper(ScriptSource source, CompiledCode compiled, ScriptExecutor executor, ErrorListenerImpl listener)
        {
            Source = source;
            Compiled = compiled;
            Executor = executor;
            Listener = listener;
        }

        internal ScriptSource Source { get; }

        internal CompiledCode Compiled { get; }

        internal ErrorListenerImpl Listener { get; }

        public IScriptExecutor Executor { get; }

        public string Path
        {
            get { return Source.Path; }
        }
    }

    /// <summary>Unwraps the sources this engine hands out.</summary>
    internal static class ScriptSourceHelper
    {
        public static CompiledCode GetCompiled(IScriptSource source)
        {
            return ((ScriptSourceWrapper)source).Compiled;
        }

        public static ScriptSource GetSource(IScriptSource source)
        {
            return ((ScriptSourceWrapper)source).Source;
        }
    }

    /// <summary>The main scope of an executor, as scripting callers see it.</summary>
    internal sealed class ScriptScopeWrapper : IScriptScope
    {
        internal ScriptScopeWrapper(ScriptScope scope)
        {
            Scope = scope;
        }

        internal ScriptScope Scope { get; }
    }
}
