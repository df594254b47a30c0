/*
 * Base for commands that replace a standard command, which is named by OriginalCommandGuid. Every
 * ICustomizedStandardCommand member receives that original command and, by default, forwards to
 * it. Subclasses must implement ExecuteBatch and may override visibility, enabled state, name,
 * description, tooltip and batch-argument creation. Category, icons, batch identifiers and UI
 * registration always come from the original. Static helpers read the primary project's node
 * selection and the frame's views, so subclasses can act on the current selection or diagram
 * editor.
 */
#region

using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using CodeBase.Guids;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    public abstract class BaseOveriddenCommand : ICustomizedStandardCommand
    {
        #region Public properties

        /// <summary>
        ///     Gets guid identifying the command overridden by this one
        /// </summary>
        public abstract Guid OriginalCommandGuid { get; }

        /// <summary>
        ///     Get selected object
        /// </summary>
        protected static IObject GetSelectedObject
        {
            get
            {
                // With no primary project there is no selection, and the result stays null.
                var selectedNodes = AP.Deps.Engine.Projects.PrimaryProject != null
                    ? AP.Deps.Engine.Projects.PrimaryProject.SelectedSVNodes
                    : null;

                IObject objectToReturn = null;
                // Only a selection of exactly one node resolves to an object. Zero or several
                // selected nodes give null.
                if (selectedNodes != null && selectedNodes.Length == 1)
                {
                    // Search for the first non-folder node in SVNode hierarchy
                    var svNode = selectedNodes[0];
                    // Climbs parents while the node is a folder. For example, a folder inside a
                    // folder inside an object climbs two levels to the object. If every ancestor
                    // is a folder, the loop ends at null and no object is returned.
                    while (svNode != null && svNode.IsFolder)
                        svNode = svNode.Parent;

                    // The object comes from the node's read accessor, GetObjectToRead().Object.
                    if (svNode != null)
                        objectToReturn = svNode.GetObjectToRead().Object;
                }

                return objectToReturn;
            }
        }

        /// <summary>
        ///     Get selected serializable object node
        /// </summary>
        protected static ISVNode SelectedSVNode
        {
            get
            {
                var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    var selectedNodes = primaryProject.SelectedSVNodes;
                    // Uses the same single-selection rule as GetSelectedObject but returns the
                    // node itself, even when it is a folder.
                    if (selectedNodes != null && selectedNodes.Length == 1)
                        return selectedNodes[0];
                }

                return null;
            }
        }

        /// <summary>
        ///     Get selected serializable object nodes
        /// </summary>
        protected static ISVNode[] SelectedSVNodes
        {
            get
            {
                var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    // The selection is copied into a new array, so changes a caller makes to the
                    // result leave the project's own selection array untouched.
                    var numberOfSelectedNodes = primaryProject.SelectedSVNodes.Length;
                    var selectedNodes = new ISVNode[numberOfSelectedNodes];
                    Array.Copy(primaryProject.SelectedSVNodes, selectedNodes, numberOfSelectedNodes);
                    return selectedNodes;
                }

                // Without a primary project, this returns an empty array rather than null, so
                // callers can iterate without a null check.
                return new ISVNode[0];
            }
        }

        /// <summary>
        ///     Current editor
        /// </summary>
        protected static DiagramEditorWrapper CurrentEditor
        {
            // Null whenever the active view is not a diagram editor, including when no view is
            // active.
            get { return AP.Deps.Engine.Frame.ActiveView as DiagramEditorWrapper; }
        }

        /// <summary>
        ///     First visible editor
        /// </summary>
        protected static DiagramEditorWrapper FirstVisibleEditor
        {
            get
            {
                // Walks the views made by the diagram-editor factory in the order GetViews returns
                // them. The first visible one wins, and null is returned if none is visible.
                var ieviews = AP.Deps.Engine.Frame.GetViews(ObjectGuids.DiagramEditorFactoryGuid);
                foreach (IView view in ieviews)
                {
                    var chv = view as DiagramEditorWrapper;

                    if (chv.IsVisible) return chv;
                }

                return null;
            }
        }

        #endregion

        #region Implementation of ICustomizedStandardCommand

        /// <summary>
        ///     <see cref="ICustomizedDisposable.AddedToUI" />
        /// </summary>
        public void AddedToUI(ICommand originalCommand)
        {
            // Forwarding keeps the original command's UI registration lifecycle intact while this
            // command stands in for it.
            originalCommand.AddedToUI();
        }

        /// <summary>
        ///     <see cref="ICustomizedDisposable.RemovedFromUI" />
        /// </summary>
        public void RemovedFromUI(ICommand originalCommand)
        {
            originalCommand.RemovedFromUI();
        }

        /// <summary>
        ///     <see cref="ICustomizedBatchableCommand.ExecuteBatch" />
        /// </summary>
        public abstract void ExecuteBatch(string[] arguments, ICommand originalCommand);

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.CreateBatchArguments" />
        /// </summary>
        public virtual string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand)
        {
            // An IStandardCommand2 original receives the context-menu flag. Any other original
            // gets the parameterless call, so the flag is not passed on.
            var originalCommand2 = originalCommand as IStandardCommand2;
            return originalCommand2 != null
                ? originalCommand2.CreateBatchArguments(isInvokedByContextMenu)
                : originalCommand.CreateBatchArguments();
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetBatchCommand" />
        /// </summary>
        public string[] GetBatchCommand(ICommand originalCommand)
        {
            // This member and the other non-virtual forwards below (category, both icons) cannot
            // be changed by subclasses, so these values always match the original command.
            return originalCommand.BatchCommand;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.IsVisible" />
        /// </summary>
        public virtual bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // Virtual forwards such as this one are the hooks subclasses override to hide, disable
            // or rename the original command.
            return originalCommand.IsVisible(isContextMenu);
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetCategory" />
        /// </summary>
        public Guid GetCategory(ICommand originalCommand)
        {
            return originalCommand.Category;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetDescription" />
        /// </summary>
        public virtual string GetDescription(ICommand originalCommand)
        {
            return originalCommand.Description;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetLargeIcon" />
        /// </summary>
        public Icon GetLargeIcon(ICommand originalCommand)
        {
            return originalCommand.LargeIcon;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetName" />
        /// </summary>
        public virtual string GetName(ICommand originalCommand)
        {
            return originalCommand.Name;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetSmallIcon" />
        /// </summary>
        public Icon GetSmallIcon(ICommand originalCommand)
        {
            return originalCommand.SmallIcon;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.GetToolTipText" />
        /// </summary>
        public virtual string GetToolTipText(ICommand originalCommand)
        {
            return originalCommand.ToolTipText;
        }

        /// <summary>
        ///     <see cref="ICustomizedStandardCommand.Enabled" />
        /// </summary>
        public virtual bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled;
        }

        #endregion
    }
}
