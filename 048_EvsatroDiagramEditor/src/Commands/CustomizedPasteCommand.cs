namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using global::Evsatro.Devices;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Implements the original's command edit.paste. The device editor will also reaceive a
    /// paste command and then pastes the content also on its diagram.
    /// See also <seealso cref="EditMenuExtension.CreateCommandsFromPasteEventArgs"/>.
    /// </summary>
    [TypeGuid("{b683bfe2-8391-406c-90e8-1225b0cef73c}")]
    public class CustomizedPasteCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// GUID of the built-in edit paste command.
        /// </summary>
        private static readonly Guid OriginalPasteCommandGuid = new Guid("{73a7678b-2707-44f6-963b-8a4b3c05a331}");

        /// <inheritdoc />
        public override Guid OriginalCommandGuid => OriginalPasteCommandGuid;

        /// <inheritdoc />
        public override bool GetEnabled(ICommand originalCommand)
        {
            // Visibility is inherited from the base class; only enablement comes from the built-in
            // command.
            return originalCommand.Enabled;
        }

        /// <inheritdoc />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // The flag marks the whole paste so other handlers can tell pasted devices apart; it
            // is cleared at the end.
            CoDeSysDeviceHelper.IsPasting = true;

            // In wizard mode nothing is pasted, only the flag is set and cleared.
            if (!BehavioralHooks.Singleton.IsWizard)
            {
                var editor = CurrentEditor;
                if (editor == null)
                {
                    // Try a visible editor to end up here after the wrapper has received the command
                    if (originalCommand.Enabled)
                    {
                        // If this throws, IsPasting stays true, since no try/finally clears it.
                        originalCommand.ExecuteBatch(arguments);

                        // Clipboard command ended without additional command. So, no pending move here.
                        CoDeSysDeviceHelper.IsCutting = false;
                    }
                    else
                    {
                        // When the command is disabled with no active editor, it runs only if some
                        // editor is visible.
                        editor = FirstVisibleEditor;
                        if (editor != null)
                        {
                            originalCommand.ExecuteBatch(arguments);
                        }
                    }
                }
                else
                {
                    // If the editor won't handle the paste, no move is pending, so the cut state
                    // is cleared before running.
                    if (!editor.CanExecuteStandardCommand(OriginalCommandGuid))
                    {
                        CoDeSysDeviceHelper.IsCutting = false;
                    }

                    originalCommand.ExecuteBatch(arguments);
                }
            }

            // Cleared only when execution gets here without an exception.
            CoDeSysDeviceHelper.IsPasting = false;
        }
    }
}
