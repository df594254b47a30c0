using System;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;

namespace CodeBase.Messages
{
    /// <summary>
    /// A message about one object of a project (or the whole project when the object is
    /// Guid.Empty), as the verifiers post it to the compile messages.
    /// </summary>
    public class Message : IMessage, ISourcePosition
    {
        public Message(int projectHandle, Guid objectGuid, string text, Severity severity)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
            Text = text;
            Severity = severity;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public string Text { get; }

        public Severity Severity { get; }

        public ISourcePosition SourcePosition => this;

        public long Position => -1;

        public short PositionOffset => 0;

        public short Length => 0;

        public override string ToString() => Text;
    }
}
