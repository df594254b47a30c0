/*
 * Disables the import and export commands, in both the main menu and the context menu, whenever
 * CoDeSysDeviceHelper.HasNextoPlcDevice reports false for the primary project. Once all system
 * instances are available, a handler subscribes to the command manager's enabled query and marks
 * matching commands disabled.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using ImportExport.Guids;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.NonNextoPLC
{
    [TypeGuid("{f8d4592e-0a9f-488c-b743-58c21cc5152d}")]
    [SystemInterface("Evsatro.DiagramEditor.BehavioralHooksNotNexto")]
    public class BehavioralHooksNotNexto : ISystemInstanceRequiresInitialization

    {
        private static readonly Guid[] CommandsToDisable =
        {
            CommandGuids.ImportContextMenuCommandGuid,
            CommandGuids.ImportMainMenuCommandGuid,
            CommandGuids.ExportContextMenuCommandGuid,
            CommandGuids.ExportMainMenuCommandGuid
        };
        public void OnAllSystemInstancesAvailable()
        {
            ((ICommandManager12)AP.Deps.Engine.CommandManager).QueryCommandEnabled += ExecuteDisableCommand;
        }

        private void ExecuteDisableCommand(object sender, QueryCommandEnabledEventArgs e)
        {
            var currentProject = AP.Deps.Engine.Projects.PrimaryProject;
            // The primary project is re-read on every query, so adding or removing the device
            // takes effect at the next query, and all other command GUIDs pass through unchanged.
            if (CommandsToDisable.Contains(e.CommandGuid) && !CoDeSysDeviceHelper.HasNextoPlcDevice(currentProject))
            {
                e.SetWillBeDisabled();
            }
        }
    }
}
