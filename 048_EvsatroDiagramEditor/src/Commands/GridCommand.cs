/*
 * Defines the toolbar command for the diagram grid. BaseToolBarCommand supplies the behaviour, and
 * this class adds the batch words, caption, icon and the ContextMenuCommand.Grid value that the
 * base class acts on.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using global::Evsatro.DiagramEditor.Base.ContextMenu;
    using global::Evsatro.DiagramEditor.Properties;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <inheritdoc />
    [TypeGuid("{1e58305a-2235-47d8-a13c-622a0fdeeb2f}")]
    public class GridCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "grid" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_Grid;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.Grid;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.Grid;
    }
}
