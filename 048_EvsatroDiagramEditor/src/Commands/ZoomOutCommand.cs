/*
 * Defines the toolbar command for zooming out of the diagram. BaseToolBarCommand supplies the
 * behaviour, and this class adds the batch words, caption, icon and the ContextMenuCommand.ZoomOut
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
    [TypeGuid("{9d6326d3-2381-4962-aa6c-3ecacf2975b0}")]
    public class ZoomOutCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "zoomout" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_ZoomOut;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.ZoomOut;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.ZoomOut;
    }
}
