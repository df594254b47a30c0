using System;
using _3S.ElreVia.Core.Messages;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Severity = _3S.ElreVia.Core.Messages.Severity;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// Collects what the compiler reports for one script. Each report goes to the caller's handler,
    /// or, without one, to the executor's script messages. The most severe error is kept, so the
    /// compilation can throw it.
    /// </summary>
    internal sealed class ErrorListenerImpl : ErrorListener
    {
        private readonly EventHandler<ScriptNotificationEventArgs> _handler;
        private Severity _mostSevere;

        internal ErrorListenerImpl(EventHandler<ScriptNotificationEventArgs> handler, ScriptExecutor executor)
        {
            _handler = handler;
            Executor = executor;
        }

        internal ScriptExecutor Executor { get; }

        public bool HadErrors
        {
            get { return MostSevereException != null; }
        }

        public Exception MostSevereException { get; private set; }

        public override void ErrorReported(ScriptSource source, string message, SourceSpan span, int errorCode, Microsoft.Scripting.Severity severity)
        {
            Severity sev;
            switch (severity)
            {
                case Microsoft.Scripting.Severity.FatalError:
                    sev = Severity.FatalError;
                    break;
                case Microsoft.Scripting.Severity.Error:
                    sev = Severity.Error;
                    break;
                case Microsoft.Scripting.Severity.Warning:
                    sev = Severity.Warning;
                    break;
                default:
                    sev = Severity.Information;
                    break;
            }
            OnScriptEvent(source, message, span, errorCode, sev);
        }

        public void OnScriptEvent(ScriptSource source, string message, SourceSpan span, int errorCode, Severity severity)
        {
            var args = new ScriptNotificationEventArgs(Executor, source.Path, message, severity, span.Start.Line, span.Start.Column);
            if (_handler != null)
                _handler(Executor, args);
            else
                Executor.AddScriptMessage(severity, message);

            // FatalError has the lowest flag value, so a lower value is more severe.
            bool isError = severity == Severity.Error || severity == Severity.FatalError;
            if (isError && (MostSevereException == null || severity < _mostSevere))
            {
                _mostSevere = severity;
                MostSevereException = new SyntaxErrorException(message, null, span.Start.Line, span.Start.Column);
            }
        }
    }
}
