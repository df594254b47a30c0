/*
 * Toolbar command for diagram ports, built like the grid command: a fixed batch identifier pair, a
 * localized name, an icon from the plugin resources, and the ContextMenuCommand.Ports value given
 * to BaseToolBarCommand through Command.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System.Drawing;

    using _3S.ElreVia.Core.Components;
    using Evsatro.DiagramEditor.ContextMenu;
    using Evsatro.DiagramEditor.Plugin.Properties;
    using Evsatro.Resources;

    [TypeGuid("{43ec8a3b-1114-4338-bb0e-e82e5bc367c2}")]
    public class PortsCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Every BatchCommand call returns this one static array instance, so changing an element
        /// would change it for all later callers.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new[] { "diagram", "ports" };

        /// <summary>
        /// Gets batch command definition.
        /// </summary>
        public override string[] BatchCommand
        {
            get { return DummyBatchCommandIdentifiers; }
        }

        /// <summary>
        /// Gets command name.
        /// </summary>
        public override string Name
        {
            get { return Strings.DiagramEditorWrapper_Ports; }
        }

        /// <inheritdoc/>
        public override Icon SmallIcon
        {
            get { return Resources.Ports; }
        }

        /// <inheritdoc/>
        protected override ContextMenuCommand Command
        {
            get { return ContextMenuCommand.Ports; }
        }
    }
}
