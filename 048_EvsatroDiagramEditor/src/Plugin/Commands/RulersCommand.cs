/*
 * Toolbar command bound to ContextMenuCommand.ToggleRulers. It supplies only its batch path,
 * display name and icon, and leaves all other command behaviour, including visibility, to
 * BaseToolBarCommand.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.ContextMenu;
using Evsatro.DiagramEditor.Plugin.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
	/// <summary>
	/// Rulers Command
	/// </summary>
	[TypeGuid("{ffce2490-4ad5-4154-93b4-7fcc74c10d32}")]
    public class RulersCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch path "diagram rulers", returned unchanged by BatchCommand.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "rulers" };

        /// <see cref="BaseToolBarCommand.BatchCommand"/>
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <see cref="BaseToolBarCommand.Name"/>
        public override string Name => Strings.DiagramEditorWrapper_Rulers;

        /// <see cref="BaseToolBarCommand.SmallIcon"/>
        public override System.Drawing.Icon SmallIcon => Properties.Resources.Rulers;

        /// <see cref="BaseToolBarCommand.Command"/>
        protected override ContextMenuCommand Command => ContextMenuCommand.ToggleRulers;
    }
}
