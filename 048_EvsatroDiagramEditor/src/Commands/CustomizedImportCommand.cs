/*
 * Hides and disables the standard command named by OriginalDocumentCommandGuid in every context,
 * while keeping its execution.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{63F381A2-79D2-4270-987D-193AFDCAE12D}")]
    public class CustomizedImportCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalDocumentCommandGuid =
        new Guid("{97F08523-FF6E-4c15-A0C3-C0084FC5FE55}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalDocumentCommandGuid; }
        }

        /// <summary>
        /// Returns false whether or not the call comes from a context menu.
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
