/*
 * Defines the toolbar command for diagram ports. BaseToolBarCommand supplies the behaviour, and
 * this class adds the batch words, caption, icon and the ContextMenuCommand.Ports value that the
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
    [TypeGuid("{43ec8a3b-1114-4338-bb0e-e82e5bc367c2}")]
    public class PortsCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "ports" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_Ports;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.Ports;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.Ports;
    }
}
