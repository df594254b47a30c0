using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;

namespace CodeBase
{
    /// <summary>
    /// Posts messages to the compile messages of the message storage.
    /// </summary>
    public static class CompilationMessageStore
    {
        public static void AddMessage(IMessage message)
        {
            SystemInstances.MessageStorage.AddMessage(new CompileMessageCategory(), message);
        }
    }
}
