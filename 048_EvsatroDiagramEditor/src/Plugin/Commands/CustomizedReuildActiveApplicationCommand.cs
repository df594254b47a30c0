/*
 * Hides the rebuild-application menu item: the command reports itself invisible and disabled
 * everywhere, including context menus, yet a batch call still reaches the original rebuild command
 * with its arguments unchanged.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Hides REbuild application menu item.
    /// </summary>
    [TypeGuid("{a3f89f2f-6eb0-4036-8e1b-565a2517e02c}")]
    public class CustomizedReuildActiveApplicationCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalRebuildCommandGuid = new Guid("{50dc8f97-9e21-4b15-a504-ea2549ab61e0}");

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid
        {
            get { return OriginalRebuildCommandGuid; }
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
            // Forwarding keeps the original rebuild available to batch callers even though the
            // user interface never offers it.
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
