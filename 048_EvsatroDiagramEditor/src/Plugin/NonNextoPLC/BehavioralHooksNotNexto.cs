/*
 * Disables four import and export commands while CoDeSysDeviceHelper.HasNextoPlcDevice reports
 * false for the primary project. The handler joins the command manager's enabled query only after
 * all system instances are available, and from then on it runs on every enabled query.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;

using ImportExport.Guids;

using System;
using System.Linq;

using Evsatro.Devices;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.NonNextoPLC
{
	[TypeGuid("{f8d4592e-0a9f-488c-b743-58c21cc5152d}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.BehavioralHooksNotNexto")]
    public class BehavioralHooksNotNexto : ISystemInstanceRequiresInitialization
    {
        /*
        * Event Handlers
        */
        public void OnAllSystemInstancesAvailable()
        {
            ((ICommandManager12)SystemInstances.Engine.CommandManager).QueryCommandEnabled += ExecuteDisableCommand;
        }
 
        /// <summary>
        /// The primary project is fetched on every query, so the outcome follows project changes
        /// without subscribing again.
        /// </summary>
        private void ExecuteDisableCommand(Object sender, QueryCommandEnabledEventArgs e)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            if(CommandsToDisable.Contains(e.CommandGuid) &&
                !CoDeSysDeviceHelper.HasNextoPlcDevice(project))
            {
                e.SetWillBeDisabled();
            }
        }

        static readonly Guid[] CommandsToDisable =
        {
            CommandGuids.ImportContextMenuCommandGuid,
            CommandGuids.ImportMainMenuCommandGuid,
            CommandGuids.ExportContextMenuCommandGuid,
            CommandGuids.ExportMainMenuCommandGuid
        };
    }
}
