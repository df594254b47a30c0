/*
 * Replaces the export command so that it is never shown in any menu and is never enabled, while a
 * batch call still passes its arguments unchanged to the original export command.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using System;

    /// <summary>
    /// Hides export menu item
    /// </summary>
    [TypeGuid("{2EFA02EC-A460-4CC7-8F90-1AEDCCCABFFA}")]
    public class CustomizedExportCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// Identifier of the replaced command, returned through OriginalCommandGuid.
        /// </summary>
        private static readonly Guid OriginalDocumentCommandGuid = new Guid("{2B5CA59B-BA1D-457d-8F49-0016A3F0E4D7}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalDocumentCommandGuid; }
        }

        /// <inheritdoc/>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        /// <inheritdoc/>
        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Batch execution is not blocked, so batch callers can still export even though the
            // user interface never offers the command.
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
