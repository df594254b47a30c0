/*
 * Gives scripts a read-only view of one message-list entry: Create wraps the message, and text and
 * severity read the wrapped message on every access instead of copying its values.
 */
using _3S.ElreVia.Core.Messages;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>A message of the message list, as `system.get_message_objects` hands it to scripts.</summary>
    internal class ScriptMessage : IScriptMessage
    {
        private readonly IMessage _message;

        private ScriptMessage(IMessage message)
        {
            _message = message;
        }

        public static IScriptMessage Create(IMessage message)
        {
            return new ScriptMessage(message);
        }

        public string text
        {
            get { return _message.Text; }
        }

        public Severity severity
        {
            get { return _message.Severity; }
        }
    }
}
