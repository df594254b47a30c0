namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Class CustomizedMultipleDownloadCommand.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{95e0baa0-0607-498d-ac19-9762c71b0c14}")]
    public class CustomizedMultipleDownloadCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original multiple download command
        /// </summary>
        private static readonly Guid OriginalMultipleDownloadCommand = new Guid("{fe09b175-5f71-413a-b5ed-253520184b64}");

        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        public override Guid OriginalCommandGuid => OriginalMultipleDownloadCommand;

        /// <summary>
        /// Determines whether the command is visible.
        /// </summary>
        /// <param name="isContextMenu">if set to <c>true</c> [is context menu].</param>
        /// <param name="originalCommand">The original command.</param>
        /// <returns><c>true</c> if this instance is visible; otherwise, <c>false</c>.</returns>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand) => false;

        /// <inheritdoc/>
        public override bool GetEnabled(ICommand originalCommand) => false;

        /// <summary>
        /// Executes the batch.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="originalCommand">The original command.</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand) => originalCommand.ExecuteBatch(arguments);
    }
}
