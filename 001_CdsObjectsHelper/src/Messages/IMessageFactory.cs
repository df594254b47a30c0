using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;

namespace CdsObjectsHelper.Messages
{
    /// <summary>
    /// Builds messages about an object or a position in it.
    /// </summary>
    public interface IMessageFactory
    {
        IMessage Create(CodeObject.ObjectRef objectRef, Severity severity, string textFormat, params object[] textArgs);
        IMessage Create(ISourcePosition sourcePosition, Severity severity, string textFormat, params object[] textArgs);
    }
}
