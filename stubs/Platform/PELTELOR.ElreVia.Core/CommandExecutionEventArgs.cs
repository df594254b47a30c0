// Stand-in for the host platform: the command manager's events around running a command, as the PELTELOR
// plug-ins see them (the command's GUID and its arguments).
using System;

namespace PELTELOR.ElreVia.Core
{
    public class CommandExecutingEventArgs : EventArgs
    {
        public CommandExecutingEventArgs(Guid commandGuid, string[] batchArguments)
        {
            CommandGuid = commandGuid;
            BatchArguments = batchArguments;
        }

        public Guid CommandGuid { get; }

        public string[] BatchArguments { get; }
    }

    public class CommandExecutedEventArgs : EventArgs
    {
        public CommandExecutedEventArgs(Guid commandGuid, string[] batchArguments)
        {
            CommandGuid = commandGuid;
            BatchArguments = batchArguments;
        }

        public Guid CommandGuid { get; }

        public string[] BatchArguments { get; }
    }
}
