/*
 * Hides the single-cycle menu item: the command is invisible and disabled in every menu, including
 * context menus, while batch execution still passes its arguments unchanged to the original
 * single-cycle command.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Hides single cycle menu item.
    /// </summary>
    [TypeGuid("{1145f6e9-912d-4959-99c8-fd586b819999}")]
    public class CustomizedSingleCycleActiveApplicationCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalSingleCycleCommandGuid = new Guid("{285207b7-3503-4338-9c8d-b73c42d99ee3}");

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid
        {
            get { return OriginalSingleCycleCommandGuid; }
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
            // Forwarding keeps the original single cycle reachable from batch calls even though no
            // menu shows it.
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
