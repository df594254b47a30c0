/*
 * Overrides the insert-device command. It is hidden from menus. Its enabled state combines a
 * uniqueness check on the selected node with the original command's flag, the add-device flag and
 * its own visibility. Batch calls go straight to the original command.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// Overriden insert device command.
    /// </summary>
    [TypeGuid("{623fb5d7-75b2-4610-870c-526bea728262}")]
    public class CustomizedInsertDeviceCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalInsertDeviceCommandGuid = new Guid("{99c26731-71f6-42cd-8184-434991a5bbc2}");

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid
        {
            get { return OriginalInsertDeviceCommandGuid; }
        }

        /// <inheritdoc/>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        /// <inheritdoc/>
        public override bool GetEnabled(ICommand originalCommand)
        {
            var selectedNode = SelectedSVNode;
            // When the selected node's object is not an IDeviceObject, the cast yields null and
            // UniqueDevices.CanAddNewChild receives that null; with nothing selected the check is
            // skipped.
            if (selectedNode != null && !UniqueDevices.CanAddNewChild(selectedNode.GetObjectToRead().Object as IDeviceObject))
            {
                return false;
            }
            
            // The last term ties enablement to visibility, so while IsVisible returns false this
            // expression is false whatever the other two flags are.
            return originalCommand.Enabled
                   && CustomizedAddDeviceCommand.CommandEnabled
                   && IsVisible(false, originalCommand);
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
