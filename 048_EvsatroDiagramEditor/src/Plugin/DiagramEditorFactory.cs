/*
 * Gives the platform DiagramEditorWrapper views through Create, while AcceptsObjectType reports no
 * object type as accepted. The constructor also hooks FormClosing on the main frame form. When a
 * primary project is open, closing the window first runs CustomizedCloseCommand in batch mode
 * against the platform command it names as its original.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Controls;
using _3S.ElreVia.Core.Views;
using CodeBase.Guids;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.Utilities;
using static _3S.ElreVia.Core.SystemInstances;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Singleton for creating diagram editors.
    /// </summary>
    [TypeGuid("{8E927087-D548-48F8-81BC-417408A2380B}")]
    public class DiagramEditorFactory : IModelessEditorViewFactory
    {
        /// <inheritdoc/>
        public DiagramEditorFactory()
        {
            // FrameForm's window handle is mapped back to its managed Form so FormClosing can be
            // subscribed; each constructed factory adds one more handler.
            var form = Control.FromHandle(((IWin32Window)FrameForm).Handle) as Form;
            form.FormClosing += OnForm_FormClosing;
        }

        /// <inheritdoc/>
        public string Name
        {
            get
            {
                return Evsatro.Resources.Strings.DiagramEditor_Caption;
            }
        }

        /// <inheritdoc/>
        public string Description
        {
            get
            {
                return Evsatro.Resources.Strings.DiagramEditor_Description;
            }
        }

        /// <inheritdoc/>
        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return Properties.Resources.DiagramEditor;
            }
        }

        /// <inheritdoc/>
        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return Properties.Resources.DiagramEditor;
            }
        }

        private static void OnForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Engine.Projects.PrimaryProject != null)
            {
                var customizedCloseCommand = new CustomizedCloseCommand();
                // The platform command is looked up by the guid that the customized command
                // reports as its original, then passed to ExecuteBatch with an empty argument
                // list.
                var closeCommand = Engine.CommandManager.GetCommand(customizedCloseCommand.OriginalCommandGuid);

                try
                {
                    customizedCloseCommand.ExecuteBatch(new string[0], closeCommand);
                }
                catch (OperationCanceledException ex)
                {
                    VeltebexMessageBox.ShowError(ex.Message);
                    e.Cancel = true;
                }

                // Checked even after a cancelled close; when the wrapper reports the project
                // closed, the application exits.
                if (DiagramEditorWrapper.IsProjectClosed)
                {
                    System.Windows.Forms.Application.Exit();
                }
            }
        }

        /// <inheritdoc/>
        public IEditorView Create()
        {
            return new DiagramEditorWrapper();
        }

        /// <inheritdoc/>
        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return false;
        }
    }
}
