// Stand-in for the host platform: the command manager version 048 casts to.
using System;

namespace _3S.ElreVia.Core
{
    public interface ICommandManager12 : ICommandManager11
    {
        /// <summary>The batch arguments the standard command builds; null when no standard command is registered under the guid.</summary>
        string[] CreateStandardCommandBatchArguments(Guid commandGuid, bool invokedByContextMenu);

        /// <summary>Asked before a command is shown.</summary>
        event EventHandler<QueryCommandVisibleEventArgs> QueryCommandVisible;
    }
}
