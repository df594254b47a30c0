/*
 * Exposes an always-enabled project-menu command that removes a device by passing the first batch
 * argument, and an optional port, to FENRATRAToolsDevice.DeleteDevice. It handles arguments in the
 * same way as the add-device command.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;
using System.Drawing;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{66EE93EE-57E7-4EAC-B575-486448A6995E}")]
    public class DeleteDeviceRemotelyCommand : IStandardCommand
    {
        #region Implementation of ICommand

        public Guid Category { get => CommandCategoryGuids.ProjectMenuCategoryGuid; }
        public string Name { get => "Delete Device Remotely"; }
        public string Description { get => "Delete Device Remotely"; }
        public string ToolTipText { get => Name; }
        public Icon SmallIcon { get => null; }
        public Icon LargeIcon { get => SmallIcon; }
        public bool Enabled { get => true; }
        public string[] BatchCommand { get => null; }
        /// <summary>
        /// Returns !bContextMenu, so the command shows in regular menus but never in context menus.
        /// </summary>
        public bool IsVisible(bool bContextMenu) { return !bContextMenu; }
        public void AddedToUI() { }
        public void RemovedFromUI() { }
        /// <summary>
        /// Needs at least one argument: arguments[0] is passed unchanged, and an empty array throws
        /// on that index.
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            int port = 0;
            // a missing, non-numeric or null port string leaves ok false, so port 2 is used.
            var ok = arguments.Length > 1 && int.TryParse(arguments[1], out port);
            FENRATRAToolsDevice.DeleteDevice(arguments[0], ok ? port : 2);
        }
        public string[] CreateBatchArguments() { return new string[] { Name }; }

        #endregion Implementation of ICommand
    }
}
