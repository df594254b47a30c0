using _3S.ElreVia.Core.Messages;

namespace CodeBase.Messages
{
    /// <summary>Puts messages into the compile message category of the message storage.</summary>
    public static class CompilationMessageStore
    {
        public static void AddMessage(IMessage message)
        {
            CdsObjectsHelper.AP.Deps.MessageStorage.AddMessage(CdsObjectsHelper.AP.Deps.CompileMessageCategory, message);
        }
    }
}
