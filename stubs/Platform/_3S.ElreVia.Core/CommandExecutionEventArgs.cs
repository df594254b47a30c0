// Stand-in for the host platform: the command manager's events around running a command.
using System;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Core
{
    public abstract class AbstractCommandExecutionEventArgs : EventArgs
    {
        protected AbstractCommandExecutionEventArgs(Guid commandGuid, ICommand command, string[] batchArguments)
        {
            CommandGuid = commandGuid;
            Command = command;
            BatchArguments = batchArguments;
        }

        public Guid CommandGuid { get; }

        public ICommand Command { get; }

        public string[] BatchArguments { get; }
    }

    public class CommandExecutingEventArgs : AbstractCommandExecutionEventArgs
    {
        public CommandExecutingEventArgs(Guid commandGuid, ICommand command, string[] batchArguments)
            : base(commandGuid, command, batchArguments)
        {
        }
    }

    public class CommandExecutedEventArgs : AbstractCommandExecutionEventArgs
    {
        public CommandExecutedEventArgs(Guid commandGuid, ICommand command, string[] batchArguments)
            : base(commandGuid, command, batchArguments)
        {
        }
    }

    public class CommandExceptionEventArgs : AbstractCommandExecutionEventArgs
    {
        public CommandExceptionEventArgs(Guid commandGuid, ICommand command, string[] batchArguments, Exception exception)
            : base(commandGuid, command, batchArguments)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        /// <summary>The customization that ran in place of the command; null if none did.</summary>
        public Commands.ICustomizedCommand CustomizedCommand { get; set; }
    }
}
