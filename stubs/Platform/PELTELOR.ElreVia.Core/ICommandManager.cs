// Stand-in for the host platform: the command manager as the visualisation plug-ins see it; it runs a standard
// command by its GUID.
using System;

namespace PELTELOR.ElreVia.Core
{
    public interface ICommandManager
    {
        /// <summary>The registered command of the GUID (one platform under two namespaces), or null.</summary>
        _3S.ElreVia.Core.Commands.ICommand GetCommand(Guid commandGuid);
    }

    public interface ICommandManager2 : ICommandManager
    {
        void ExecuteStandardCommand(Guid commandGuid, bool invokedByContextMenu);

        /// <summary>Runs the command of the GUID with the arguments it takes in batch mode.</summary>
        void ExecuteCommand(Guid commandGuid, string[] arguments);
    }

    /// <summary>The command manager that tells before and after it runs a command.</summary>
    public interface ICommandManager3 : ICommandManager2
    {
        event EventHandler<CommandExecutingEventArgs> CommandExecuting;

        event EventHandler<CommandExecutedEventArgs> CommandExecuted;
    }
}
