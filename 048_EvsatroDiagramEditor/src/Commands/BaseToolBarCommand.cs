#region

using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using Evsatro.DiagramEditor.Base.ContextMenu;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Base for diagram toolbar toggles: enabled and checked only while a diagram editor is the
    /// active view, and shown only while the library browser toolbox is enabled.
    /// </summary>
    public abstract class BaseToolBarCommand : IToggleCommand
    {
        private static readonly Guid DiagramCommandCategory =
            new Guid("{583a948d-1fff-4c44-8eed-ff3e7d350e39}");

        /// <summary>
        ///     Batch command
        /// </summary>
        public abstract string[] BatchCommand { get; }

        /// <summary>
        ///     <see cref="ICommand.Category" />
        /// </summary>
        public Guid Category
        {
            get { return DiagramCommandCategory; }
        }

        /// <summary>
        ///     Description
        /// </summary>
        public string Description
        {
            get { return Name; }
        }

        /// <summary>
        ///     Name
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        ///     ToolTip
        /// </summary>
        public string ToolTipText
        {
            get { return Name; }
        }

        /// <summary>
        ///     Enabled only while a diagram editor is active
        /// </summary>
        public virtual bool Enabled
        {
            get { return CurrentEditor != null; }
        }

        /// <summary>
        ///     Large Icon
        /// </summary>
        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        /// <summary>
        ///     Small Icon
        /// </summary>
        public abstract Icon SmallIcon { get; }

        /// <summary>
        ///     If <code>true</code> a checkbox will be drawn
        /// </summary>
        public bool Checked
        {
            // The check state mirrors the editor context menu state of Command, so both stay in
            // step.
            get { return CurrentEditor != null && CurrentEditor.GetContextMenuCommandState(Command); }
        }

        /// <summary>
        ///     If <code>true</code> the chekced state will be indicated by a radio button
        /// </summary>
        public bool RadioCheck
        {
            get { return false; }
        }

        /// <summary>
        ///     Current diagram editor, may be null
        /// </summary>
        protected static DiagramEditorWrapper CurrentEditor
        {
            get { return AP.Deps.Engine.Frame.ActiveView as DiagramEditorWrapper; }
        }

        /// <summary>
        ///     The corresponding context menu command
        /// </summary>
        protected abstract ContextMenuCommand Command { get; }

        #region Implementation of ICommand

        /// <summary>
        ///     <see cref="ICommand.AddedToUI" />
        /// </summary>
        public void AddedToUI()
        {
            //	Don't care
        }

        /// <summary>
        ///     <see cref="ICommand.RemovedFromUI" />
        /// </summary>
        public void RemovedFromUI()
        {
            //	Don't care
        }

        /// <summary>
        ///     <see cref="ICommand.IsVisible" />
        /// </summary>
        public virtual bool IsVisible(bool isContextMenu)
        {
            // Nothing is visible if we are invoked from context menu
            if (isContextMenu) return false;

            // Visibility depends on the toolbox, not on the editor, so a button can be visible yet
            // disabled.
            var currentBrowser = LibraryBrowserWrapper.ActiveToolbox;

            return currentBrowser != null && currentBrowser.Enabled;
        }

        /// <summary>
        ///     <see cref="ICommand.ExecuteBatch" />
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null) throw new ArgumentNullException("arguments");
            // Takes no arguments; any argument throws.
            if (arguments.Length > 0) throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            // Without a frame there is no UI to act on, so batch mode is rejected.
            if (AP.Deps.Engine.Frame == null) throw new BatchInteractiveException(BatchCommand);

            // Relies on Enabled having ensured an active editor; with none this throws.
            CurrentEditor.ExecuteContextMenuCommand(Command, null);
        }

        /// <summary>
        ///     <see cref="ICommand.CreateBatchArguments" />
        /// </summary>
        /// <returns><see langword="null" /> if the argument entry was cancelled.</returns>
        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        #endregion
    }
}
