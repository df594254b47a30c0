/*
 * Toolbar command bound to ContextMenuCommand.ToggleShadows that gives BaseToolBarCommand its
 * batch path, name and icon. Unlike the rulers command, it overrides IsVisible so that it reports
 * itself invisible for both context-menu and other requests.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.ContextMenu;
using Evsatro.DiagramEditor.Plugin.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
	/// <summary>
	/// Shadows Command
	/// </summary>
	[TypeGuid("{2d9ba332-2d48-4388-b77e-36f9642ce285}")]
    public class ShadowsCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch path "diagram shadows", returned unchanged by BatchCommand.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "shadows" };

        /// <see cref="BaseToolBarCommand.BatchCommand"/>
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <see cref="BaseToolBarCommand.Name"/>
        public override string Name => Strings.DiagramEditorWrapper_Shadows;

        /// <see cref="BaseToolBarCommand.SmallIcon"/>
        public override System.Drawing.Icon SmallIcon => Properties.Resources.Shadows;

        /// <see cref="BaseToolBarCommand.Command"/>
        protected override ContextMenuCommand Command => ContextMenuCommand.ToggleShadows;

        /// <see cref="BaseToolBarCommand.IsVisible(bool)"/>
        public override bool IsVisible(bool isContextMenu)
        {
            // Ignores isContextMenu, so the base class's visibility logic is never used for this
            // command.
            return false;
        }
    }
}
