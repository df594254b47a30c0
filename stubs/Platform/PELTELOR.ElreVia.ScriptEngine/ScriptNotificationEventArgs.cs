// Stand-in for the host platform: a warning or error the compiler reports for a script.
using System;
using _3S.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public class ScriptNotificationEventArgs : EventArgs
    {
        public ScriptNotificationEventArgs(IScriptExecutor executor, string path, string message, Severity severity, int startLine, int startColumn)
        {
            Executor = executor;
            Path = path;
            Message = message;
            Severity = severity;
            StartLine = startLine;
            StartColumn = startColumn;
        }

        public IScriptExecutor Executor { get; }

        public string Path { get; }

        public string Message { get; }

        public Severity Severity { get; }

        public int StartLine { get; }

        public int StartColumn { get; }
    }
}
