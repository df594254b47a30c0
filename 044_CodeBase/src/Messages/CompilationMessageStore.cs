using System;
using _3S.ElreVia.Core.LanguageModel;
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

        /// <summary>Adds a message about an object; the text is <paramref name="format"/> filled with <paramref name="args"/>, if any.</summary>
        public static void AddMessage(int projectHandle, Guid objectGuid, Severity severity, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            AddMessage(new Message(projectHandle, objectGuid, text, severity));
        }

        /// <summary>Adds a message about an object that points at a position in its source.</summary>
        public static void AddMessageWithDetails(int projectHandle, Guid objectGuid, Severity severity, string text, ISourcePosition position)
        {
            AddMessage(new Message(projectHandle, objectGuid, text, severity, false, position.Position, position.PositionOffset, position.Length));
        }

        /// <summary>Adds each of the messages.</summary>
        public static void AddMessages(System.Collections.Generic.IEnumerable<IMessage> messages)
        {
            foreach (IMessage message in messages)
            {
                AddMessage(message);
            }
        }
    }
}
