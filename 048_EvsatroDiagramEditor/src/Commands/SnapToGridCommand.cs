/*
 * Defines the toolbar command for snapping to the diagram grid on top of BaseToolBarCommand, with
 * its batch words, caption, icon and ContextMenuCommand.SnapToGrid value. Its IsVisible override
 * returns false in every case, so the command is registered but never shown.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using global::Evsatro.DiagramEditor.Base.ContextMenu;
    using global::Evsatro.DiagramEditor.Properties;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <inheritdoc />
    [TypeGuid("{8d73920e-daef-462b-beda-235a3d558ebd}")]
    public class SnapToGridCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered, even though the command itself
        /// stays hidden.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "snaptogrid" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_SnapToGrid;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.SnapToGrid;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.SnapToGrid;

        /// <inheritdoc />
        public override bool IsVisible(bool isContextMenu)
        {
            // This command produce unwanted selections
            return false;
        }
    }
}
