// Stand-in for the host platform: one message of the message storage.
namespace _3S.ElreVia.Core.Messages
{
    public interface IMessage
    {
        string Text { get; }
    }
}
