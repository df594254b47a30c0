/*
 * Defines a project-menu command that hands a device argument and a numeric index to
 * FENRATRAToolsDevice.DeleteDevice. It is always enabled and is hidden in context menus.
 * CreateBatchArguments returns only the command name.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;
using System.Drawing;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{66EE93EE-57E7-4EAC-B575-486448A6995E}")]
    public class DeleteDeviceRemotelyCommand : IStandardCommand
    {
        public Guid Category => CodeBase.Guids.CommandCategoryGuids.ProjectMenuCategoryGuid;

        public string Name => "Delete Device Remotely";

        public string Description => "Delete Device Remotely";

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
            // {"X"} and {"X","abc"} both pass 2, while {"X","7"} passes 7. An empty array throws
            // when arguments[0] is read.
            bool isIndex = arguments.Length > 1 && int.TryParse(arguments[1], out index);

            FENRATRAToolsDevice.DeleteDevice(arguments[0], isIndex ? index : 2);
        }

        public string[] CreateBatchArguments() => new string[] { Name };
    }
}
