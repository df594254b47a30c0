using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;

namespace CdsObjectsHelper.Messages
{
    /// <summary>
    /// A message at a source position, with its severity and text.
    /// </summary>
    internal class Message : IMessage
    {
        public Message(ISourcePosition sourcePosition, Severity severity, string text)
        {
            SourcePosition = sourcePosition;
            Severity = severity;
            Text = text;
        }

        public ISourcePosition SourcePosition { get; }

        public Severity Severity { get; }

        public string Text { get; }

        public override string ToString() => Text;
    }
}
