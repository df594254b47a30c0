// Stand-in for the host platform: the script executor contracts (one executor hosts one Python engine).
using System;
using System.Collections.Generic;
using System.Reflection;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Utilities;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface IScriptExecutor
    {
        IScriptEngine Engine { get; }

        IMessageCategory ScriptMessageCategory { get; set; }

        void Execute(string stFileOrPath);

        void ExecuteFile(string stFilePath);

        void ExecuteSource(string stScriptSource);

        IMessage AddScriptMessage(Severity sev, string stText);

        IMessage AddScriptMessage(Severity sev, string stText, int iProject, Guid obj, long lPosition, short sLength);

        event EventHandler<ScriptExecutionEventArgs> Executing;

        event EventHandler<ScriptExecutionEventArgs> Executed;
    }

    public interface IScriptExecutor2 : IScriptExecutor
    {
        event EventHandler<ScriptCompilationEventArgs> Compiling;

        event EventHandler<ScriptCompilationEventArgs> Compiled;

        void LoadDrivers();

        void LoadDrivers(DriverFilter filter);
    }

    public interface IScriptExecutor3 : IScriptExecutor2
    {
        bool TraceActive { get; set; }

        IList<string> SearchPath { get; }

        void AddAssemblyReference(Assembly assembly);

        void ProvideObjectForScript(string name, object value);
    }

    public interface IScriptExecutor4 : IScriptExecutor3, IDisposable
    {
        IList<object> ScriptArguments { get; }

        IProgressCallback CurrentProgressCallback { get; }

        bool AbortAutocheck { get; set; }

        IScriptSource CompileFile(string stFilePath, EventHandler<ScriptNotificationEventArgs> handler = null);

        IScriptSource CompileSource(string stSource, string stModulePath, EventHandler<ScriptNotificationEventArgs> handler = null);

        void Execute(IScriptSource source, EventHandler<ScriptNotificationEventArgs> handler = null);
    }
}
