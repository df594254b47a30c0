    /*
     * Defines the toolbar command for diagram rulers. BaseToolBarCommand supplies the behaviour,
     * and this class adds the batch words, caption, icon and the ContextMenuCommand.Rulers value
     * that the base class acts on.
     */
    namespace Evsatro.DiagramEditor.Commands
{
    using global::Evsatro.DiagramEditor.Base.ContextMenu;
    using global::Evsatro.DiagramEditor.Properties;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <inheritdoc />
    [TypeGuid("{ffce2490-4ad5-4154-93b4-7fcc74c10d32}")]
    public class RulersCommand : BaseToolBarCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "diagram", "rulers" };

        /// <inheritdoc />
        public override string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public override string Name => Strings.DiagramEditorWrapper_Rulers;

        /// <inheritdoc />
        public override System.Drawing.Icon SmallIcon => Resources.Rulers;

        /// <inheritdoc />
        protected override ContextMenuCommand Command => ContextMenuCommand.Rulers;
    }
}
