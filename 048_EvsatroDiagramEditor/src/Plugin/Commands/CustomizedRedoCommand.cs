/*
 * Replaces the redo command so that its enabled state follows the active editor when there is one,
 * and flags the device helper as in a redo while the original command runs without an editor.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using System;

    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    [TypeGuid("{6a08fbc2-6f04-4838-a957-9736f3990fb6}")]
    public class CustomizedRedoCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalRedoCommandGuid = new Guid("{871b29a1-9e9f-47f9-a5ce-d56c40976743}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalRedoCommandGuid; }
        }

        /// <inheritdoc/>
        public override bool GetEnabled(ICommand originalCommand)
        {
            var editor = CurrentEditor;
            if (editor == null)
            {
                return originalCommand.Enabled;
            }

            // With an editor open, the editor alone decides, asked by the redo command's GUID;
            // without one the original command's own Enabled value is used.
            return editor.CanExecuteStandardCommand(OriginalCommandGuid);
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (CurrentEditor == null)
            {
                // codesys device object may not be in modifying status during undo/redo
                Evsatro.Devices.CoDeSysDeviceHelper.IsRedo = true;
            }

            originalCommand.ExecuteBatch(arguments);

            // The flag is cleared after the original command returns, whether or not it was set
            // above.
            Evsatro.Devices.CoDeSysDeviceHelper.IsRedo = false;
        }
    }
}
