// Stand-in for the host platform: a message of the message storage, its category and severity.
using System;

namespace _3S.ElreVia.Core.Messages
{
    [Flags]
    public enum Severity
    {
        FatalError = 1,
        Error = 2,
        Warning = 4,
        Information = 8,
        Info = Information,
        Text = 16,
        All = FatalError | Error | Warning | Information | Text
    }

    public interface IMessage
    {
        Severity Severity { get; }

        string Text { get; }
    }

    public interface IMessageCategory
    {
        string Text { get; }
    }

    public delegate void MessageEventHandler(IMessageCategory category, IMessage message);
}
