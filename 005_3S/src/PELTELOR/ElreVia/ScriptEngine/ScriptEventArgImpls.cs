using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// The event arguments of one script run. The executor fills in the result, the exception and
    /// the exit code as the run goes.
    /// </summary>
    internal sealed class ScriptExecutionEventargImpl : ScriptExecutionEventArgs3
    {
        private readonly IScriptSource _source;

        internal object ReturnValueMember;
        internal Exception ExceptionMember;
        internal int ExitCodeMember;
        internal object ExitArgMember;

        internal ScriptExecutionEventargImpl(IScriptSource source)
        {
            _source = source;
        }

        /// <summary>Compiler and runtime notifications of this run.</summary>
        public event EventHandler<ScriptNotificationEventArgs> Notifications;

        public override IScriptSource Source
        {
            get { return _source; }
        }

        public override Exception Exception
        {
            get { return ExceptionMember; }
        }

        public override int ExitCode
        {
            get { return ExitCodeMember; }
        }

        public object ReturnValue
        {
            get { return ReturnValueMember; }
        }

        public object ExitArg
        {
            get { return ExitArgMember; }
        }
    }

    /// <summary>
    /// The event arguments of one compilation. The executor is the one the error listener reports to.
    /// </summary>
    internal sealed class ScriptCompilationEventArgImpl : ScriptCompilationEventArgs
    {
        private readonly ErrorListenerImpl _listener;

        internal IScriptSource SourceMember;
        internal Exception ExceptionMember;

        internal ScriptCompilationEventArgImpl(object origin, string path, ErrorListenerImpl listener)
        {
            Origin = origin;
            Path = path;
            _listener = listener;
        }

        public object Origin { get; }

        public string Path { get; }

        public override IScriptExecutor Executor
        {
            get { return _listener.Executor; }
        }

        public override IScriptSource Source
        {
            get { return SourceMember; }
        }

        public Exception Exception
        {
            get { return ExceptionMember; }
        }
    }
}
