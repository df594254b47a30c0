// Stand-in for the host platform: the command manager that finds and runs the registered commands.
using System;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Core
{
    public interface ICommandManager
    {
        ICommand GetCommand(Guid commandGuid);

        ICommand GetBatchCommand(string[] tokens);

        ICommand[] Commands { get; }
    }

    public interface ICommandManager2 : ICommandManager
    {
        void ExecuteCommand(Guid commandGuid, params string[] arguments);

        /// <summary>Runs a standard command with the batch arguments it builds itself.</summary>
        void ExecuteStandardCommand(Guid commandGuid, bool invokedByContextMenu);
    }

    public interface ICommandManager3 : ICommandManager2
    {
        event EventHandler<CommandExecutingEventArgs> CommandExecuting;

        event EventHandler<CommandExecutedEventArgs> CommandExecuted;

        /// <summary>Whether the registered command is shown, and no listener hides it.</summary>
        bool IsCommandVisible(Guid commandGuid, bool contextMenu);
    }

    public interface ICommandManager7 : ICommandManager3
    {
        event EventHandler<CommandExceptionEventArgs> CommandRaisedException;
    }
}
