namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// This command disables the Export command from Project menu.
    /// The export command imports/exports symbols and program entries and because of this
    /// was modified a lot.
    /// </summary>
    [TypeGuid("{2EFA02EC-A460-4CC7-8F90-1AEDCCCABFFA}")]
    public class CustomizedExportCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// GUID of the built-in export command in the Project menu.
        /// </summary>
        private static readonly Guid OriginalDocumentCommandGuid = new Guid("{2B5CA59B-BA1D-457d-8F49-0016A3F0E4D7}");

        /// <inheritdoc />
        public override Guid OriginalCommandGuid => OriginalDocumentCommandGuid;

        /// <inheritdoc />
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // Always hidden, so the built-in export can't be reached from menus.
            return false;
        }

        /// <inheritdoc />
        public override bool GetEnabled(ICommand originalCommand)
        {
            // Always disabled, which also keeps ExecuteBatch from being reached through the UI.
            return false;
        }

        /// <inheritdoc />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // It won't be executed anymore
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
