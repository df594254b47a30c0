// Stand-in for the host platform: a message of the message storage.
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Messages
{
    public interface IMessage
    {

        Severity Severity { get; }

        string Text { get; }
    }
}
