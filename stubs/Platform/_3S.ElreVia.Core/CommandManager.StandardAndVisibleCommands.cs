// Stand-in for the host platform: the command manager also answers as the version 048 casts to: it runs a
// standard command with the arguments the command builds, and asks its listeners whether a command is hidden.
using System;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Core
{
    public partial class CommandManager : ICommandManager12
    {
        public event EventHandler<QueryCommandEnabledEventArgs> QueryCommandEnabled;

        public event EventHandler<QueryCommandVisibleEventArgs> QueryCommandVisible;

        public string[] CreateStandardCommandBatchArguments(Guid commandGuid, bool invokedByContextMenu)
        {
            object command = GetCommandObject(commandGuid);
            if (command is IStandardCommand2 command2)
                return command2.CreateBatchArguments(invokedByContextMenu);
            return (command as IStandardCommand)?.CreateBatchArguments();
        }

        public void ExecuteStandardCommand(Guid commandGuid, bool invokedByContextMenu)
        {
            string[] arguments = CreateStandardCommandBatchArguments(commandGuid, invokedByContextMenu);
            if (arguments != null)
                ExecuteCommand(commandGuid, arguments);
        }

        public bool IsCommandVisible(Guid commandGuid, bool contextMenu)
        {
            ICommand command = GetCommand(commandGuid);
            if (command == null || !command.IsVisible(contextMenu))
                return false;
            var query = new QueryCommandEnabledEventArgs(commandGuid, Guid.Empty);
            QueryCommandEnabled?.Invoke(this, query);
            var visible = new QueryCommandVisibleEventArgs(commandGuid);
            QueryCommandVisible?.Invoke(this, visible);
            return !query.WillBeHidden && !visible.WillBeHidden;
        }
    }
}
