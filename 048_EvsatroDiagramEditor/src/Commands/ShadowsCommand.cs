    /*
     * Defines the toolbar command for diagram shadows on top of BaseToolBarCommand, with its batch
     * words, caption, icon and ContextMenuCommand.Shadows value. Its IsVisible override returns
     * false in every case, so the command is registered but never shown.
     */
    namespace Evsatro.DiagramEditor.Commands
{
    using global::Evsatro.DiagramEditor.Properties;
    using global::Evsatro.DiagramEditor.Base.ContextMenu;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <inheritdoc />
    [TypeGuid("{2d9ba332-2d48-4388-b77e-36f9642ce285}")]
    public class ShadowsCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered, even though the command itself
        /// stays hidden.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "shadows" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_Shadows;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.Shadows;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.Shadows;

        /// <inheritdoc />
        public override bool IsVisible(bool isContextMenu)
        {
            // This command produce unwanted selections
            return false;
        }
    }
}
