/*
 * Defines a project-menu command that hands a device argument and a numeric index to
 * FENRATRAToolsDevice.AddDevice. It is always enabled and is hidden in context menus.
 * CreateBatchArguments returns only the command name.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;
using System.Drawing;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{773E9882-B157-4640-A6A9-E362A5E391B4}")]
    public class AddDeviceRemotelyCommand : IStandardCommand
    {
        public Guid Category => CodeBase.Guids.CommandCategoryGuids.ProjectMenuCategoryGuid;

        public string Name => "Add Device Remotely";

        public string Description => "Add Device Remotely";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => SmallIcon;

        public bool Enabled => true;

        public string[] BatchCommand => null;

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI() { }

        public void RemovedFromUI() { }

        /// <summary>
        /// Arguments: device, then index; a missing or unparsable index becomes 2.
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            int index = 0;
            // Because of the short-circuit, arguments[1] is read only when it exists. For example,
            // {"X"} and {"X","abc"} both pass 2, while {"X","5"} passes 5. An empty array throws
            // when arguments[0] is read.
            bool isIndex = arguments.Length > 1 && int.TryParse(arguments[1], out index);

            FENRATRAToolsDevice.AddDevice(arguments[0], isIndex ? index : 2);
        }

        public string[] CreateBatchArguments() => new string[] { Name };
    }
}
