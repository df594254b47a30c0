using _3S.ElreVia.Core.Messages;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>`system.ui` with a user interface: the message boxes of the engine's message service.</summary>
    internal class ScriptUi : IScriptUI
    {
        private readonly SystemImpl _system;

        internal ScriptUi(SystemImpl system)
        {
            _system = system;
        }

        public void info(string message)
        {
            APEnvironment.MessageService.Information(message);
        }

        public void warning(string message)
        {
            APEnvironment.MessageService.Warning(message);
        }

        public void error(string message)
        {
            APEnvironment.MessageService.Error(message);
        }
    }

    /// <summary>
    /// `system.ui` without a user interface while the script answers prompts itself: what would be a
    /// message box becomes a script message.
    /// </summary>
    internal class ScriptNoUi : IScriptUI
    {
        private readonly SystemImpl _system;

        internal ScriptNoUi(SystemImpl system)
        {
            _system = system;
        }

        public void info(string message)
        {
            _system.Executor.AddScriptMessage(Severity.Information, message);
        }

        public void warning(string message)
        {
            _system.Executor.AddScriptMessage(Severity.Warning, message);
        }

        public void error(string message)
        {
            _system.Executor.AddScriptMessage(Severity.Error, message);
        }
    }
}
