/*
 * Hides and disables the standard project-environment command in menus, toolbars and context menus
 * alike.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{f37c012a-f094-4cb8-bf6b-0949925b0b68}")]
    public class CustomizedProjectEnvironmentCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalProjectEnvironmentCommandGuid =
            new Guid("a19fda3a-9040-47ba-a191-9f80a46388a6");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalProjectEnvironmentCommandGuid; }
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
