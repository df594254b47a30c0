// Stand-in for the host platform: a message of this namespace as the _3S message storage of the joined host
// (one platform under two namespaces) holds it.
using System;

namespace PELTELOR.ElreVia.Core.Messages
{
    internal class HostMessage : _3S.ElreVia.Core.Messages.IMessage
    {
        public HostMessage(IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }

        public _3S.ElreVia.Core.Messages.Severity Severity => (_3S.ElreVia.Core.Messages.Severity)Enum.Parse(typeof(_3S.ElreVia.Core.Messages.Severity), Message.Severity.ToString());

        public string Text => Message.Text;
    }
}
