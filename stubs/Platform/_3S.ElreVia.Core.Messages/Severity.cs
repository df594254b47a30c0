// Stand-in for the host platform: the severity of a message.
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
        HighImportance = 32,
        All = FatalError | Error | Warning | Information | Text
    }
}
