namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// This command replaces original replace device command by a new one.
    /// It's necessary to this way to allows removing the CPU when updating the device.
    /// </summary>
    [TypeGuid("{b19bb6fb-9a64-403b-8504-e2c9a95de13a}")]
    public class CustomizedReplaceDeviceCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// GUID of the built-in replace device command; the override takes effect only while it
        /// matches that command.
        /// </summary>
        private static readonly Guid OriginalReplaceDeviceCommandGuid = new Guid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}");

        /// <inheritdoc />
        public override Guid OriginalCommandGuid => OriginalReplaceDeviceCommandGuid;

        /// <inheritdoc />
        public override bool GetEnabled(ICommand originalCommand)
        {
            // Both must hold: the built-in command must be enabled and the selected device must
            // pass the type check below.
            return originalCommand.Enabled && this.IsAllowedDevice();
        }

        /// <inheritdoc />
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // Visibility is left to the built-in command, so the check on device type only greys
            // the entry out.
            return originalCommand.IsVisible(isContextMenu);
        }

        /// <inheritdoc />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // called by integrations test of device editor
            if (arguments != null && (arguments.Length == 1) && (arguments[0] == "<interactive>"))
            {
                // Open the DiagramEditor if not opened yet
                // WORKAROUND: CODESYS does not open editors when executing formManager.ActivateObject in
                // the IDE through commands
                AP.Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(AP.PrimaryProject.Handle);
                // In this test path any failure of the built-in command is swallowed, so the test
                // run goes on even when the substitute device is missing.
                try
                {
                    originalCommand.ExecuteBatch(arguments);
                }
                catch (Exception)
                {
                    // Ignore substitute device missing exceptions
                }

                // The test path returns here and never reaches the target update handling below.
                return;
            }

            // During a target update, messages from the built-in command must not reach the
            // interactive message service.
            if (AP.Deps.TargetUpdateInfo.IsExecuting)
            {
                // Any failure in this block is shown as a single error message and is never
                // rethrown.
                try
                {
                    // It's necessary to redirect the CODESYS message to avoid deadlock
#pragma warning disable CS0618
                    var messageService = AP.Deps.Engine.Frame.MessageService;
#pragma warning restore CS0618
                    // Messages go to the console while the command runs.
                    AP.Deps.Engine.SetMessageService(new ConsoleMessageService());
                    // If this call throws, the saved message service is still put back.
                    try
                    {
                        originalCommand.ExecuteBatch(arguments);
                    }
                    finally
                    {
                        // Puts back the message service saved above.
                        AP.Deps.Engine.SetMessageService(messageService);
                    }
                }
                catch (Exception)
                {
                    // The replace device command does not support to modify the original project.
                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.ErrorReplaceDevice);
                    // Uses the message service current at this point, which is the restored one
                    // when the command threw.
                    AP.Deps.Engine.MessageService.Error(message);
                }

                return;
            }

            // If the command does not execute, it executes normally
            originalCommand.ExecuteBatch(arguments);
        }

        /// <summary>
        /// True only when the first selected node is a device whose type is in the list below; no
        /// device identification means false.
        /// </summary>
        private bool IsAllowedDevice()
        {
            // With nothing selected this is null, and it is passed on to the stub conversion as it
            // is.
            var stub = AP.PrimaryProject.SelectedSVNodes.FirstOrDefault();
            var deviceIdentification = CodeObject.Devicer.GetDeviceIdentification(CodeObject.Stubber.ToStub(stub));

            if (deviceIdentification == null)
            {
                return false;
            }

            // Only these four device types may be replaced.
            switch (deviceIdentification.Type)
            {
                case 18:
                case 65:
                case 81:
                case 101:
                    return true;
                default:
                    return false;
            }
        }
    }
}
