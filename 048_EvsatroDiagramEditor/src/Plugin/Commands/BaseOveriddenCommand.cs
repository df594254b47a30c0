namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Objects;

    /// <summary>
    /// Base class comands that overrides the original commands
    /// Implements the <see cref="_3S.CoDeSys.Core.Commands.ICustomizedStandardCommand" />.
    /// </summary>
    /// <seealso cref="_3S.CoDeSys.Core.Commands.ICustomizedStandardCommand" />
    public abstract class BaseOveriddenCommand : ICustomizedStandardCommand
    {
        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        public abstract Guid OriginalCommandGuid { get; }

        /// <summary>
        /// Executes the batch.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="originalCommand">The original command.</param>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public abstract void ExecuteBatch(string[] arguments, ICommand originalCommand);

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        /// <value>The selected object.</value>
        protected static IObject GetSelectedObject
        {
            get
            {
                // No primary project gives null nodes and therefore a null result.
                ISVNode[] sVNodes = SystemInstances.Engine.Projects.PrimaryProject?.SelectedSVNodes;
                IObject retVal = null;
                if (sVNodes != null && sVNodes.Length == 1)
                {
                    ISVNode sVNode = sVNodes[0];
                    // Folders hold no object, so the walk goes up to the nearest non-folder
                    // ancestor; reaching the root without one gives null.
                    while (sVNode != null && sVNode.IsFolder)
                    {
                        sVNode = sVNode.Parent;
                    }

                    if (sVNode != null)
                    {
                        retVal = sVNode.GetObjectToRead().Object;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the selected sv node.
        /// </summary>
        /// <value>The selected sv node.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        protected static ISVNode SelectedSVNode
        {
            get
            {
                var primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    var listNodes = primaryProject.SelectedSVNodes;

                    // Zero or several selected nodes give null, so callers act only on a single
                    // selection.
                    if (listNodes != null && listNodes.Length == 1)
                    {
                        return listNodes[0];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the selected sv node.
        /// </summary>
        /// <value>The selected sv node.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        protected static ISVNode[] SelectedSVNodes
        {
            get
            {
                var primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    // Returns a copy, so later selection changes in the project do not alter the
                    // array a caller holds while it reselects nodes.
                    var total = primaryProject.SelectedSVNodes.Length;
                    var listNodes = new ISVNode[total];
                    Array.Copy(primaryProject.SelectedSVNodes, listNodes, total);
                    return listNodes;
                }

                // With no primary project an empty array is returned rather than null.
                return new ISVNode[0];
            }
        }

        /// <summary>
        /// Gets the diagram editor wrapper if acitve.
        /// </summary>
        /// <value>The current editor.</value>
        protected static DiagramEditorWrapper CurrentEditor => SystemInstances.Engine.Frame.ActiveView as DiagramEditorWrapper;

        /// <summary>
        /// Gets the first visible diagram editor.
        /// </summary>
        /// <value>The first visible editor.</value>
        protected static DiagramEditorWrapper FirstVisibleEditor
        {
            get
            {
                // Returns the first visible editor in the order the frame lists its views, or null
                // when none is visible.
                foreach (var view in SystemInstances.Engine.Frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid))
                {
                    var editor = view as DiagramEditorWrapper;
                    if (editor.IsVisible)
                    {
                        return editor;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Called when the command was added to the UI.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        public void AddedToUI(ICommand originalCommand) => originalCommand.AddedToUI();

        /// <summary>
        /// Called when the command was removed from the UI.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        public void RemovedFromUI(ICommand originalCommand) => originalCommand.RemovedFromUI();

        /// <summary>
        /// Creates an array of arguments for batch execution.
        /// </summary>
        /// <param name="isInvokedByContextMenu">Specifies whether the command is executed via a context menu.</param>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The array of arguments.</returns>
        public virtual string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand) => originalCommand is IStandardCommand2 command2 ? command2.CreateBatchArguments(isInvokedByContextMenu) : originalCommand.CreateBatchArguments();

        /// <summary>
        /// Gets the batch command.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The batch command.</returns>
        public string[] GetBatchCommand(ICommand originalCommand) => originalCommand.BatchCommand;

        /// <summary>
        /// Determines whether the command is visible.
        /// </summary>
        /// <param name="isContextMenu">Specifies whether the command is displayed from a context menu or in the tool bar.</param>
        /// <param name="originalCommand">The original command.</param>
        /// <returns><c>true</c> if the command is visible; otherwise, <c>false</c>.</returns>
        public virtual bool IsVisible(bool isContextMenu, ICommand originalCommand) => originalCommand.IsVisible(isContextMenu);

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The category.</returns>
        public Guid GetCategory(ICommand originalCommand) => originalCommand.Category;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The description.</returns>
        public virtual string GetDescription(ICommand originalCommand) => originalCommand.Description;

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The large icon.</returns>
        public System.Drawing.Icon GetLargeIcon(ICommand originalCommand) => originalCommand.LargeIcon;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The name.</returns>
        public virtual string GetName(ICommand originalCommand) => originalCommand.Name;

        /// <summary>
        /// Returns the Icon that is associated with this command.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The small icon.</returns>
        public System.Drawing.Icon GetSmallIcon(ICommand originalCommand) => originalCommand.SmallIcon;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns>The tool tip text.</returns>
        public virtual string GetToolTipText(ICommand originalCommand) => originalCommand.ToolTipText;

        /// <summary>
        /// Gets the enabled.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns><c>true</c> if the command is enabled, <c>false</c> otherwise.</returns>
        public virtual bool GetEnabled(ICommand originalCommand) => originalCommand.Enabled;
    }
}
