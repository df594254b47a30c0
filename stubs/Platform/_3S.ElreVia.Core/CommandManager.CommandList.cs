// Stand-in for the host platform: the command list and the look-up of a command by its batch
// tokens (the script engine's `system.commands` uses them).
using System;
using System.Linq;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Core
{
    public partial class CommandManager
    {
        public ICommand[] Commands
        {
            get { return CommandGuids.Select(GetCommand).Where(c => c != null).ToArray(); }
        }

        /// <summary>The first command whose batch tokens are the given ones (case does not matter); null if none.</summary>
        public ICommand GetBatchCommand(string[] tokens)
        {
            if (tokens == null || tokens.Length == 0)
                return null;
            return Commands.FirstOrDefault(c => c.BatchCommand != null
                && c.BatchCommand.SequenceEqual(tokens, StringComparer.OrdinalIgnoreCase));
        }
    }
}
