namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Class CustomizedProjectEnvironmentCommand.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{f37c012a-f094-4cb8-bf6b-0949925b0b68}")]
    public class CustomizedProjectEnvironmentCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original project environment command unique identifier
        /// </summary>
        private static readonly Guid OriginalProjectEnvironmentCommandGuid = new Guid("a19fda3a-9040-47ba-a191-9f80a46388a6");

        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override Guid OriginalCommandGuid => OriginalProjectEnvironmentCommandGuid;

        /// <summary>
        /// Determines whether this instance is visible.
        /// </summary>
        /// <param name="isContextMenu">if set to <c>true</c> [is context menu].</param>
        /// <param name="originalCommand">The original command.</param>
        /// <returns><c>true</c> if this instance is visible; otherwise, <c>false</c>.</returns>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand) => false;

        /// <summary>
        /// Gets the enabled.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns><c>true</c> if the command is enabled, <c>false</c> otherwise.</returns>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override bool GetEnabled(ICommand originalCommand) => false;

        /// <summary>
        /// Executes the batch.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="originalCommand">The original command.</param>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand) => originalCommand.ExecuteBatch(arguments);
    }
}
