using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Replaces CoDeSys's DeleteCommand to add some customization
    /// </summary>
    [TypeGuid("{4f3fe88c-11ef-4fe6-a4b1-a9c486514816}")]
    public class CustomizedDeleteCommand : BaseOveriddenCommand
    {
        /// <summary>GUID of the original command to override</summary>
        private static readonly Guid OriginalDeleteCommandGuid = new Guid("{c5aaecf0-f55a-4864-871e-4584d1ccc9af}");
        public override Guid OriginalCommandGuid => OriginalDeleteCommandGuid;

        /// <summary>
        /// Check if deleting is enabled
        /// </summary>
        internal static bool CommandEnabled
        {
            get
            {
                // Deleting is refused as soon as any one selected node is protected. An empty
                // selection leaves the command enabled.
                foreach (var node in BaseOveriddenCommand.SelectedSVNodes)
                {
                    var deviceObject = node.GetObjectToRead().Object as IDeviceObject;
                    // if the selected object is a device, check if we are allowed to delete it
                    if (deviceObject != null && !UniqueDevices.CanDeleteOrCopyDevice(deviceObject))
                    {
                        // A device is protected when UniqueDevices refuses to delete or copy it.
                        return false;
                    }
                    // we don't allow deleting the Modbus client & server nodes
                    if (ModbusHelper.Connectors.Contains(node.Name))
                    {
                        return false;
                    }
                    // Application objects can never be deleted through this command, whatever
                    // their name or device.
                    if (typeof(IApplicationObject).IsAssignableFrom(node.ObjectType))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        public override string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand)
        {
            // The user confirms before deleting. No is the default answer, so dismissing the
            // prompt keeps the objects.
            if (AP.MessageService.Prompt(Strings.CustomizedDeleteCommand_Confirm, PromptChoice.YesNo, PromptResult.No) == PromptResult.Yes)
            {
                return base.CreateBatchArguments(isInvokedByContextMenu, originalCommand);
            }
            // Returning null passes on no arguments, so a refused confirmation never reaches
            // ExecuteBatch.
            return null;
        }

        /// <summary>
        /// The original command's own enablement still applies. This only adds the protection rules
        /// on top of it.
        /// </summary>
        public override bool GetEnabled(ICommand originalCommand)
        {
            // Can be disabled
            return originalCommand.Enabled && CommandEnabled;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
