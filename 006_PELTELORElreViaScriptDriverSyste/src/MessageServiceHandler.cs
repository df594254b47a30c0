/*
 * Routes the engine's messages while a script runs. The executor's first Executing puts this
 * object in place of the engine's message service and keeps the old one in _shown; the matching
 * last Executed puts it back. A prompt first looks for a prepared answer in Dictionary under its
 * message key (when SEND_ANSWER is set). Failing that, it is shown through _shown (when
 * SHOW_PROMPT is set), and otherwise it gets its default result; answered and defaulted prompts
 * are logged as Information script messages. Errors, warnings and information go through Show,
 * which logs them instead of showing them when ANSWER_MESSAGE_BOX is set.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>
    /// The prompt settings of one executor's `system` object: how prompts are handled, and the
    /// answers a script gives in advance, by prompt. While the executor runs a script it stands
    /// in front of the engine's message service: a prompt whose message key the script answered
    /// gets that answer (SEND_ANSWER), else it is shown (SHOW_PROMPT) or gets its default; a prompt
    /// not shown and a message box the script answers (ANSWER_MESSAGE_BOX) become script messages.
    /// </summary>
    internal class MessageServiceHandler : IMessageService
    {
        private IMessageService _shown;
        /// <summary>
        /// Counts the executions of this executor that are in progress.
        /// </summary>
        private int _depth;

        internal MessageServiceHandler(IScriptExecutor executor)
        {
            Executor = executor;
            executor.Executing += (s, e) =>
            {
                // Only the outermost execution swaps the service: for a script run inside another,
                // the depth goes 0 to 1 (swap), 1 to 2, 2 to 1, and 1 to 0 (restore), so the inner
                // end does not restore early.
                if (_depth++ == 0)
                {
                    _shown = APEnvironment.Engine.MessageService;
                    ((IEngine2)APEnvironment.Engine).SetMessageService(this);
                }
            };
            executor.Executed += (s, e) =>
            {
                if (--_depth == 0)
                {
                    ((IEngine2)APEnvironment.Engine).SetMessageService(_shown);
                }
            };
        }

        internal IScriptExecutor Executor { get; }

        /// <summary>
        /// Keys are message keys compared with object equality, so a string key must match the
        /// prompt's key exactly, including case.
        /// </summary>
        public IDictionary<object, object> Dictionary { get; } = new Dictionary<object, object>();

        /// <summary>
        /// Defaults to showing prompts only; the flags combine, and each branch of Prompt tests its
        /// own flag.
        /// </summary>
        public PromptHandling PromptHandling { get; set; } = PromptHandling.SHOW_PROMPT;

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult)
        {
            // Passes no message key, so a prepared answer never applies to this overload.
            return Prompt(stMessage, choice, defaultResult, null);
        }

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments)
        {
            object answer;
            if (PromptHandling.HasFlag(PromptHandling.SEND_ANSWER) && stMessageKey != null && Dictionary.TryGetValue(stMessageKey, out answer))
            {
                // An answer stored as a string or other object is parsed from its text against the
                // member names, ignoring case; text that names no member makes Enum.Parse throw
                // out of Prompt.
                PromptResult result = answer is PromptResult given ? given : (PromptResult)Enum.Parse(typeof(PromptResult), answer.ToString(), true);
                // The log line is the message text, a space and the result's name.
                Executor.AddScriptMessage(Severity.Information, stMessage + " " + result);
                return result;
            }
            if (PromptHandling.HasFlag(PromptHandling.SHOW_PROMPT))
            {
                // With SEND_ANSWER set but no stored answer, the prompt falls through to here.
                return _shown.Prompt(stMessage, choice, defaultResult, stMessageKey, messageArguments);
            }
            // When neither branch takes the prompt, the default is logged and returned without
            // anything being shown.
            Executor.AddScriptMessage(Severity.Information, stMessage + " " + defaultResult);
            return defaultResult;
        }

        public void Error(string stMessage)
        {
            Show(Severity.Error, stMessage, () => _shown.Error(stMessage));
        }

        public void Error(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            Show(Severity.Error, stMessage, () => _shown.Error(stMessage, stMessageKey, messageArguments));
        }

        public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            Show(Severity.Error, stMessage, () => _shown.ErrorWithDetails(stMessage, detailsClickHandler, detailsClickArgs));
        }

        public void Warning(string stMessage)
        {
            Show(Severity.Warning, stMessage, () => _shown.Warning(stMessage));
        }

        public void Warning(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            Show(Severity.Warning, stMessage, () => _shown.Warning(stMessage, stMessageKey, messageArguments));
        }

        public void Information(string stMessage)
        {
            Show(Severity.Information, stMessage, () => _shown.Information(stMessage));
        }

        public void Information(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            Show(Severity.Information, stMessage, () => _shown.Information(stMessage, stMessageKey, messageArguments));
        }

        /// <summary>
        /// Each public method wraps its matching _shown call in a delegate, so the real display
        /// happens only when ANSWER_MESSAGE_BOX is not set.
        /// </summary>
        private void Show(Severity severity, string stMessage, Action show)
        {
            if (PromptHandling.HasFlag(PromptHandling.ANSWER_MESSAGE_BOX))
                Executor.AddScriptMessage(severity, stMessage);
            else
                show();
        }
    }
}
