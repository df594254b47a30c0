/*
 * Tracks which commands are running by keeping a counter per command GUID that rises when the
 * command manager reports a command starting and falls when it reports the command finished or
 * raised an exception. The counters are wired only once OnAllSystemInstancesAvailable runs, so
 * until then every query returns false. The Is...Executing properties query IsCommandExecuting for
 * fixed command GUIDs.
 */
namespace Evsatro.DiagramEditor
{
    using CodeObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using CodeBaseGuids = global::CodeBase.Guids;

    [TypeGuid("5f7cf72f-41b5-41b1-9c83-03002aed0c3d")]
    [SystemInterface("Evsatro.DiagramEditor.CommandMonitor")]
    public class CommandMonitor : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Counts overlapping runs per command GUID: a command that starts twice before either run
        /// ends reads 2 and stays executing until both have ended.
        /// </summary>
        private readonly Dictionary<Guid, int> _commandsCounter = [];

        public bool IsLoginActiveApplicationExecuting =>
            IsCommandExecuting(CodeBaseGuids.CommandGuids.LoginActiveApplicationCommandGuid);

        public bool IsAddDeviceExecuting => IsCommandExecuting(CodeBaseGuids.CommandGuids.AddDeviceCommandGuid);

        public bool IsLogoutActiveApplicationExecuting =>
            IsCommandExecuting(CodeBaseGuids.CommandGuids.LogoutActiveApplicationCommandGuid);

        public bool IsExtractArchiveExecuting =>
            IsCommandExecuting(CodeBaseGuids.CommandGuids.ExtractArchiveCommandGuid);

        public bool IsDocumentExecuting => IsCommandExecuting(CodeBaseGuids.CommandGuids.DocumentCommandGuid);

        public void OnAllSystemInstancesAvailable()
        {
            ((ICommandManager3)AP.CommandManager).CommandExecuting += (_, e) => IncrementCounter(e!.CommandGuid);
            ((ICommandManager3)AP.CommandManager).CommandExecuted += (_, e) => DecrementCounter(e!.CommandGuid);
            ((ICommandManager7)AP.CommandManager).CommandRaisedException += (_, e) => DecrementCounter(e!.CommandGuid);
        }

        /// <summary>
        /// A GUID never seen, or one whose count has fallen to zero or below, reads as not
        /// executing.
        /// </summary>
        public bool IsCommandExecuting(Guid commandGuid) =>
            _commandsCounter.TryGetValue(commandGuid, out var counter) && counter > 0;

        private void IncrementCounter(Guid commandGuid)
        {
            // A missing key leaves counter at its default of 0, so the first start stores 1.
            _commandsCounter.TryGetValue(commandGuid, out var counter);
            _commandsCounter[commandGuid] = counter + 1;
        }

        private void DecrementCounter(Guid commandGuid)
        {
            // A finish for a GUID that was never counted is ignored instead of creating a new
            // entry.
            if (_commandsCounter.TryGetValue(commandGuid, out var counter))
            {
                _commandsCounter[commandGuid] = counter - 1;
            }
        }
    }
}
