/*
 * Toolbar command bound to ContextMenuCommand.ToggleSnapToGrid that gives BaseToolBarCommand its
 * batch path, name and icon. Like the shadows command, it overrides IsVisible so that it reports
 * itself invisible for both context-menu and other requests.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.ContextMenu;
using Evsatro.DiagramEditor.Plugin.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
	/// <summary>
	/// Snap to Grid Command
	/// </summary>
	[TypeGuid("{8d73920e-daef-462b-beda-235a3d558ebd}")]
    public class SnapToGridCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch path "diagram snaptogrid", returned unchanged by BatchCommand.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "snaptogrid" };

        /// <see cref="BaseToolBarCommand.BatchCommand"/>
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <see cref="BaseToolBarCommand.Name"/>
        public override string Name => Strings.DiagramEditorWrapper_SnapToGrid;

        /// <see cref="BaseToolBarCommand.SmallIcon"/>
        public override System.Drawing.Icon SmallIcon => Properties.Resources.SnapToGrid;

        /// <see cref="BaseToolBarCommand.Command"/>
        protected override ContextMenuCommand Command => ContextMenuCommand.ToggleSnapToGrid;

        /// <see cref="BaseToolBarCommand.IsVisible(bool)"/>
        public override bool IsVisible(bool isContextMenu)
        {
            // Ignores isContextMenu, so the base class's visibility logic is never used for this
            // command.
            return false;
        }
    }
}
