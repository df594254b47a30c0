/*
 * Removes the host's disable-device command from menus by always reporting it as invisible and
 * disabled, while batch calls are still passed straight to the original command.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Replaces CoDeSys's DisableDeviceCommand to remove the "Disable device" context menu
    /// </summary>
    [TypeGuid("b9b0194d-6617-4220-a6d9-229d7a935e31")]
    public class CustomizedDisableDeviceCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The overridden command's GUID comes from the shared command GUID table rather than from
        /// a local field.
        /// </summary>
        public override System.Guid OriginalCommandGuid => CodeBase.Guids.CommandGuids.OriginalDisableDeviceCmd;

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
