namespace Evsatro.DiagramEditor
{
    using System;
    using System.Drawing;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Views;
    using CodeBase.Guids;

    using System.Windows.Forms;

    /// <summary>
    /// Implements a factory that generates editor views of type 'DiagramEditorWrapper'.
    /// <seealso cref="IEditorViewFactory"/>
    /// </summary>
    [TypeGuid("{8E927087-D548-48F8-81BC-417408A2380B}")]
    public class DiagramEditorFactory : IModelessEditorViewFactory
    {
        /// <summary>
        /// The default constructor.
        /// </summary>
        public DiagramEditorFactory()
        {
            // The factory hooks the main window's closing event in its constructor, so each
            // factory instance adds one more handler.
            Form frame = Control.FromHandle(AP.Deps.FrameForm.Handle) as Form;
            frame.FormClosing += OnForm_FormClosing;
        }

        /// <summary>
        /// Get name of editor.
        /// </summary>
        public string Name
        {
            get { return Evsatro.Resources.Strings.DiagramEditor_Caption; }
        }

        /// <summary>
        /// Get description of editor.
        /// </summary>
        public string Description
        {
            get { return Evsatro.Resources.Strings.DiagramEditor_Description; }
        }

        /// <summary>
        /// Get Icon of editor.
        /// </summary>
        public Icon LargeIcon
        {
            get { return DiagramEditor.Properties.Resources.DiagramEditor; }
        }

        /// <summary>
        /// Get Icon of editor.
        /// </summary>
        public Icon SmallIcon
        {
            get { return DiagramEditor.Properties.Resources.DiagramEditor; }
        }

        /// <summary>
        /// Close the primary project when the main form is closing, only if a project is open
        /// </summary>
        private static void OnForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (AP.PrimaryProject != null)
            {
                try
                {
                    // The close command can ask the user to save; a project still open afterwards
                    // means the user kept it.
                    AP.CommandManager.ExecuteCommand(CommandGuids.CloseCommandGuid);

                    // If the open project has been closed, exit the application
                    if (AP.PrimaryProject == null)
                    {
                        // Exit is called directly once the project is closed, so the shutdown
                        // continues.
                        Application.Exit();
                    }
                    else
                    {
                        //If the project has not been discarded, cancel the event.
                        e.Cancel = true;
                    }
                }
                catch (OperationCanceledException)
                {
                    // A cancelled close dialog keeps the main window open.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Creates a new instance of 'DiagramEditorWrapper'.
        /// </summary>
        /// <returns>Instance of creaated view.</returns>
        public IEditorView Create()
        {
            return new DiagramEditorWrapper();
        }

        /// <summary>
        /// Indicates whether object type can be edited with this editor factory or not.
        /// </summary>
        /// <param name="objectType">The object type.</param>
        /// <param name="embeddedObjectTypes">Embedded object types.</param>
        /// <returns>True if the editor for given object type and its embedded object types can be created; otherwise False.</returns>
        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            // Never accepts any object type, so this editor opens only when picked explicitly, for
            // example through DeviceEditorSelectionEventArgs.
            return false;
        }
    }
}
