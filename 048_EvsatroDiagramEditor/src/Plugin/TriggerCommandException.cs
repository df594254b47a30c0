/*
 * Saves a crash exception file whenever the engine's command manager reports that a command raised
 * an exception. The handler is attached from the instance factory's SystemInstanceCreated event.
 * The command manager is cast to ICommandManager7 to reach CommandRaisedException.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{c49b62db-0792-41b0-a04f-53eb8f2e549e}")]
    [SystemInterface("BehavioralNewTask")]
    public class TriggerCommandException
    {
        public TriggerCommandException()
        {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += (s, e) =>
            {
                // This runs each time the factory raises SystemInstanceCreated.
                AttachToCommandManager();
            };
        }

        private void AttachToCommandManager()
        {
            ((ICommandManager7)SystemInstances.Engine.CommandManager).CommandRaisedException += OnCommandRaisedException;
        }

        private void OnCommandRaisedException(object sender, CommandExceptionEventArgs e)
        {
            // The event arguments are passed on whole to the crash report.
            Crash.CrashReport.AutoSaveExceptionFile(e);
        }

        private static System.Guid originalAddObjectListCommandGuid = CodesysGuids.OriginalAddObjectListCommandGuid;
    }
}
