using System.Collections.Generic;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>
    /// The prompt settings of one executor's `system` object: how prompts are handled, and the
    /// answers a script gives in advance, by prompt.
    /// </summary>
    internal class MessageServiceHandler
    {
        internal MessageServiceHandler(IScriptExecutor executor)
        {
            Executor = executor;
        }

        internal IScriptExecutor Executor { get; }

        public IDictionary<object, object> Dictionary { get; } = new Dictionary<object, object>();

        public PromptHandling PromptHandling { get; set; } = PromptHandling.SHOW_PROMPT;
    }
}
