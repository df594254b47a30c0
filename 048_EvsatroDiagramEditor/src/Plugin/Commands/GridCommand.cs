/*
 * Toolbar command for the diagram grid: a fixed batch identifier pair, a localized name, an icon
 * from the plugin resources, and the ContextMenuCommand.Grid value handed to BaseToolBarCommand
 * through the Command property.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System.Drawing;

    using _3S.ElreVia.Core.Components;
    using Evsatro.DiagramEditor.ContextMenu;
    using Evsatro.DiagramEditor.Plugin.Properties;
    using Evsatro.Resources;

    [TypeGuid("{1e58305a-2235-47d8-a13c-622a0fdeeb2f}")]
    public class GridCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Every BatchCommand call returns this same static array, so a caller that changes an
        /// element changes it for all later calls.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new[] { "diagram", "grid" };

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
            get { return Strings.DiagramEditorWrapper_Grid; }
        }

        /// <inheritdoc/>
        public override Icon SmallIcon
        {
            get { return Resources.Grid; }
        }

        protected override ContextMenuCommand Command
        {
            get { return ContextMenuCommand.Grid; }
        }
    }
}
