/*
 * Tracks which commands are running with a counter per command. The counter goes up when a command
 * starts executing and down when it finishes or throws, so nested or overlapping runs of one
 * command are counted. Counting starts only after OnAllSystemInstancesAvailable subscribes to the
 * command manager. IsLogoutActiveApplicationExecuting checks the log-off command.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{5f7cf72f-41b5-41b1-9c83-03002aed0c3d}"), SystemInterface("Evsatro.DiagramEditor.Plugin.CommandMonitor")]
    class CommandMonitor : ISystemInstanceRequiresInitialization
    {
        public bool IsLogoutActiveApplicationExecuting => IsCommandExecuting(CommandGuids.LogOffCommandGuid);

        readonly Dictionary<Guid, int> _commandsCounter = new Dictionary<Guid, int>();

        public void OnAllSystemInstancesAvailable()
        {
            ((ICommandManager3)AP.CommandManager).CommandExecuting += (s, e) => IncrementCounter(e.CommandGuid);
            ((ICommandManager3)AP.CommandManager).CommandExecuted += (s, e) => DecrementCounter(e.CommandGuid);
            AP.CommandManager.CommandRaisedException += (s, e) => DecrementCounter(e.CommandGuid);
        }

        public bool IsCommandExecuting(Guid commandGuid)
        {
            return _commandsCounter.TryGetValue(commandGuid, out int executingAmmount) && executingAmmount > 0;
        }

        void IncrementCounter(Guid commandGuid)
        {
            _commandsCounter.TryGetValue(commandGuid, out int counter);
            _commandsCounter[commandGuid] = counter + 1;
        }

        void DecrementCounter(Guid commandGuid)
        {
            // Commands never seen executing are ignored, so no negative entry is created for them.
            if (_commandsCounter.TryGetValue(commandGuid, out int counter))
            {
                _commandsCounter[commandGuid] = counter - 1;
            }
        }
    }
}
