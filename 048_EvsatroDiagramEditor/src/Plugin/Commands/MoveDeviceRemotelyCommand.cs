/*
 * Defines a project-menu command that hands a device argument and two numeric indices, old and
 * new, to FENRATRAToolsDevice.MoveDevice. It is always enabled and is hidden in context menus.
 * CreateBatchArguments returns only the command name.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;
using System.Drawing;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{FFABD666-A7BA-434F-A54D-E72C7BADE6D5}")]
    public class MoveDeviceRemotelyCommand : IStandardCommand
    {
        public Guid Category => CodeBase.Guids.CommandCategoryGuids.ProjectMenuCategoryGuid;

        public string Name => "Move Device Remotely";

        public string Description => "Move Device Remotely";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => SmallIcon;

        public bool Enabled => true;

        public string[] BatchCommand => null;

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI() { }

        public void RemovedFromUI() { }

        /// <summary>
        /// Arguments: device, old index, new index; missing or unparsable indices fall back to 2.
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            int oldIndex = 0, newIndex = 0;
            bool isOld = arguments.Length > 1 && int.TryParse(arguments[1], out oldIndex);
            // Each index falls back to 2 independently of the other. For example, {"X","7"} passes
            // old 7 and new 2, and {"X","a","4"} passes old 2 and new 4. An empty array throws
            // when arguments[0] is read.
            bool isNew = arguments.Length > 2 && int.TryParse(arguments[2], out newIndex);

            FENRATRAToolsDevice.MoveDevice(arguments[0],isOld ? oldIndex : 2 , isNew ? newIndex : 2);
        }

        public string[] CreateBatchArguments() => new string[] { Name };
    }
}
