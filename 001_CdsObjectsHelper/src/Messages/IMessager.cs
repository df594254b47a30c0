using _3S.ElreVia.Core.Messages;

namespace CdsObjectsHelper.Messages
{
    /// <summary>
    /// Reports a message about a project object.
    /// </summary>
    public interface IMessager
    {
        void Add(CodeObject.ObjectRef objectRef, Severity severity, string textFormat, params object[] textArgs);
    }
}
