// Stand-in for the host platform: the command manager version whose listeners may disable or hide a command.
using System;

namespace _3S.ElreVia.Core
{
    public interface ICommandManager11 : ICommandManager9
    {
        /// <summary>Asked before a command is shown or run.</summary>
        event EventHandler<QueryCommandEnabledEventArgs> QueryCommandEnabled;
    }
}
