// Stand-in for the host platform: the messages of the message list by category.
namespace _3S.ElreVia.Core.Messages
{
    public interface IMessageStorage
    {
        void AddMessage(IMessageCategory category, IMessage message);
    }
}
