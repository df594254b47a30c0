// Stand-in for the host platform: the message storage behind the message list.
namespace _3S.ElreVia.Core.Messages
{
    public interface IMessageStorage
    {
        IMessageCategory[] Categories { get; }

        void AddMessage(IMessageCategory category, IMessage message);

        IMessage[] GetMessages(IMessageCategory category);

        IMessage[] GetMessages(IMessageCategory category, Severity severities);

        void ClearMessages(IMessageCategory category);

        event MessageEventHandler MessageAdded;
    }
}
