/*
 * Exposes an always-enabled project-menu command that adds a device by passing batch arguments to
 * FENRATRAToolsDevice.AddDevice: the first argument as given, and the second parsed as the port.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;
using System.Drawing;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{773E9882-B157-4640-A6A9-E362A5E391B4}")]
    public class AddDeviceRemotelyCommand : IStandardCommand
    {
        #region Implementation of ICommand

        public Guid Category { get => CommandCategoryGuids.ProjectMenuCategoryGuid; }
        public string Name { get => "Add Device Remotely"; }
        public string Description { get => "Add Device Remotely"; }
        public string ToolTipText { get => Name; }
        public Icon SmallIcon { get => null; }
        public Icon LargeIcon { get => SmallIcon; }
        public bool Enabled { get => true; }
        public string[] BatchCommand { get => null; }
        /// <summary>
        /// Returns the negation of bContextMenu, so the command appears in ordinary menus and never
        /// in context menus.
        /// </summary>
        public bool IsVisible(bool bContextMenu) { return !bContextMenu; }
        public void AddedToUI() { }
        public void RemovedFromUI() { }
        /// <summary>
        /// Requires at least one argument, since arguments[0] is read unconditionally and an empty
        /// array throws there.
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            int port = 0;
            // A missing port, or "abc" or null as the port, leaves ok false, so AddDevice receives
            // 2 instead of the parsed 0.
            var ok = arguments.Length > 1 && int.TryParse(arguments[1], out port);
            FENRATRAToolsDevice.AddDevice(arguments[0], ok ? port : 2);
        }
        /// <summary>
        /// Feeding this result back into ExecuteBatch passes the command name as the device
        /// argument, and port 2, because there is no second element.
        /// </summary>
        public string[] CreateBatchArguments() { return new string[] { Name }; }

        #endregion Implementation of ICommand
    }
}
