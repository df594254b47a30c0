// Stand-in for the host platform: the handler of the message storage's MessageAdded event.
namespace _3S.ElreVia.Core.Messages
{
    public delegate void MessageEventHandler(IMessageCategory category, IMessage message);
}
