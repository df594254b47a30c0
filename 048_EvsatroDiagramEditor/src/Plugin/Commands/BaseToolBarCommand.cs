namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using System.Drawing;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using Evsatro.DiagramEditor.ContextMenu;

    /// <summary>
    /// Base class for commands in Diagram Editor's tool bar.
    /// Implements the <see cref="_3S.CoDeSys.Core.Commands.IToggleCommand" />.
    /// </summary>
    /// <seealso cref="_3S.CoDeSys.Core.Commands.IToggleCommand" />
    public abstract class BaseToolBarCommand : IToggleCommand
    {
        /// <summary>
        /// The diagram command category
        /// </summary>
        private static readonly Guid DiagramCommandCategory = new Guid("{583a948d-1fff-4c44-8eed-ff3e7d350e39}");

        /// <summary>
        /// Gets the batch command.
        /// </summary>
        /// <value>The batch command.</value>
        public abstract string[] BatchCommand { get; }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        public Guid Category => DiagramCommandCategory;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description => Name;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public string ToolTipText => Name;

        /// <summary>
        /// Gets a value indicating whether this <see cref="BaseToolBarCommand"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public virtual bool Enabled => CurrentEditor != null;

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        /// <value>The large icon.</value>
        public Icon LargeIcon => SmallIcon;

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>The small icon.</value>
        public abstract Icon SmallIcon { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is checked.
        /// </summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        public bool Checked => CurrentEditor != null && CurrentEditor.GetContextMenuCommandState(Command);

        /// <summary>
        /// Gets a value indicating whether [radio check].
        /// </summary>
        /// <value><c>true</c> if [radio check]; otherwise, <c>false</c>.</value>
        public bool RadioCheck => false;

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>The command.</value>
        protected abstract ContextMenuCommand Command { get; }

        /// <summary>
        /// Gets the current editor.
        /// </summary>
        /// <value>The current editor.</value>
        protected static DiagramEditorWrapper CurrentEditor => SystemInstances.Engine.Frame.ActiveView as DiagramEditorWrapper;

        /// <summary>
        /// Called when the command was added to the UI.
        /// </summary>
        public void AddedToUI()
        {
        }

        /// <summary>
        /// Called when the command was removed from the UI.
        /// </summary>
        public void RemovedFromUI()
        {
        }

        /// <summary>
        /// Determines whether the command is visible.
        /// </summary>
        /// <param name="isContextMenu">Specifies whether the command is displayed from a context menu or in the tool bar.</param>
        /// <returns><c>true</c> if the command is visible; otherwise, <c>false</c>.</returns>
        public virtual bool IsVisible(bool isContextMenu)
        {
            // Toolbar commands never appear in context menus.
            if (isContextMenu)
            {
                return false;
            }

            // Visibility follows the active library browser: shown only when one exists and it is
            // enabled.
            LibraryBrowserWrapper toolBox = LibraryBrowserWrapper.ActiveToolbox;
            if (toolBox == null)
            {
                return false;
            }

            return toolBox.Enabled;
        }

        /// <summary>
        /// Executes the command with the specified arguments.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        public void ExecuteBatch(string[] arguments)
        {
            // Only an empty argument array is accepted, matching CreateBatchArguments, which
            // always returns an empty array.
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            if (arguments.Length != 0)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);
            }

            // Needs an interactive frame because the command acts on the active editor.
            if (SystemInstances.Engine.Frame == null)
            {
                throw new BatchInteractiveException(BatchCommand);
            }

            // Requires the active view to be a diagram editor, since CurrentEditor is null
            // otherwise; Enabled reports this same condition.
            CurrentEditor.ExecuteContextMenuCommand(Command, null);
        }

        /// <summary>
        /// Creates the batch arguments.
        /// Is used for building up macros and is not important for user tool bar commands.
        /// An empty array is returned.
        /// </summary>
        /// <returns>An empty string array.</returns>
        public string[] CreateBatchArguments() => new string[0];
    }
}
