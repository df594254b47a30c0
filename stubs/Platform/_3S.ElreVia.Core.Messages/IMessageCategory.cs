// Stand-in for the host platform: a category of the message list.
namespace _3S.ElreVia.Core.Messages
{
    public interface IMessageCategory
    {
        string Text { get; }
    }
}
