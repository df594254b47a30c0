/*
 * Defines the toolbar command for zooming into the diagram. BaseToolBarCommand supplies the
 * behaviour, and this class adds the batch words, caption, icon and the ContextMenuCommand.ZoomIn
 * value that the base class acts on.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using global::Evsatro.DiagramEditor.Base.ContextMenu;
    using global::Evsatro.DiagramEditor.Properties;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <inheritdoc />
    [TypeGuid("{ae3216b8-9d98-47ff-91e3-a69d4d8e08a5}")]
    public class ZoomInCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "zoomin" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_ZoomIn;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.ZoomIn;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.ZoomIn;
    }
}
