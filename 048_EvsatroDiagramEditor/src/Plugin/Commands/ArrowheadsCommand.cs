namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using _3S.ElreVia.Core.Components;
    using Nevron.Diagram;
    using Evsatro.DiagramEditor.ContextMenu;
    using Evsatro.DiagramEditor.Plugin.Properties;
    using Evsatro.Resources;

    /// <summary>
    /// Class ArrowheadsCommand.
    /// </summary>
    [TypeGuid("{ed14bf7e-675f-48ed-b068-02ae011047d5}")]
    public class ArrowheadsCommand : BaseToolBarCommand
    {
        /// <summary>
        /// The dummy batch command
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers =
        {
            "diagram",
            "arrowheads"
        };

        /// <summary>
        /// Gets the batch command.
        /// </summary>
        /// <value>The batch command.</value>
        public override string[] BatchCommand
        {
            // These identifiers name the command for batch execution; the command is never shown,
            // since IsVisible always returns false.
            get
            {
                return DummyBatchCommandIdentifiers;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseToolBarCommand" />
        public override string Name => Strings.DiagramEditorWrapper_Arrowheads;

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>The small icon.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseToolBarCommand" />
        public override System.Drawing.Icon SmallIcon => Resources.Arrowheads;

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>The command.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseToolBarCommand" />
        protected override ContextMenuCommand Command => ContextMenuCommand.Arrowheads;

        /// <summary>
        /// Determines whether the command is visible.
        /// </summary>
        /// <param name="isContextMenu">Specifies whether the command is displayed from a context menu or in the tool bar.</param>
        /// <returns><c>true</c> if the command is visible; otherwise, <c>false</c>.</returns>
        public override bool IsVisible(bool isContextMenu)
        {
            // Always hidden in both the context menu and the toolbar, overriding the base rule
            // that uses the library browser state.
            return false;
        }
    }
}
