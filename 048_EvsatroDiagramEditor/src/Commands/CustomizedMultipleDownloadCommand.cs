/*
 * Hides and disables the standard multiple-download command in menus, toolbars and context menus
 * alike.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{95e0baa0-0607-498d-ac19-9762c71b0c14}")]
    public class CustomizedMultipleDownloadCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalMultipleDownloadCommand =
            new Guid("{fe09b175-5f71-413a-b5ed-253520184b64}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalMultipleDownloadCommand; }
        }

        /// <summary>
        /// Returns false for both context-menu and non-context-menu requests.
        /// </summary>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        /// <summary>
        /// Still forwards to the original, so a caller that bypasses visibility and the enabled
        /// state runs the standard behaviour unchanged.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
