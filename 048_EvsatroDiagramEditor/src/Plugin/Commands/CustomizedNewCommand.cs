namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using System.Windows.Forms;
    using CodeBase;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using Key;

    /// <summary>
    /// Overriden new project command
    /// </summary>
    [TypeGuid("{54ed9997-cf0e-44bb-b175-da25a38fb326}")]
    public class CustomizedNewCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// GUID of the built-in new project command this class wraps.
        /// </summary>
        private static readonly Guid OriginalNewCommandGuid = new Guid("{142063ff-039a-46ff-afd8-16c0c4afaacd}");
        /// <summary>
        /// True only while the original new command runs; the finally block resets it even when
        /// creation throws.
        /// </summary>
        private static bool _creatingNew;

        public static event ProjectCreatedEventHandler ProjectCreated;

        /// <summary>
        /// Gets or sets a value indicating whether CreatingNew is true.
        /// </summary>
        public static bool CreatingNew
        {
            get { return _creatingNew; }
            set { _creatingNew = value; }
        }

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid
        {
            get { return OriginalNewCommandGuid; }
        }

        /// <summary>
        /// Clears undo and redo history of the primary project; does nothing when no project is
        /// open.
        /// </summary>
        public static void ClearPrimaryProjectUndoStack()
        {
            var primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                var undoManagerHelper = new DiagramEditorWrapper.UndoManagerHelper(primaryProject.Handle);
                undoManagerHelper.CleanUndoRedo(); // Clear OnlineChange Undo/Redo stack.
            }
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            try
            {
                // The frame close button stays disabled for the whole command and is always
                // re-enabled in the finally block, even on failure.
                var form = Control.FromHandle(SystemInstances.FrameForm.Handle) as Form;
                CommonCode.DisableCloseButton(form);   // Disable Close button on CoDeSys frame

                if (SystemInstances.Engine.Projects.PrimaryProject != null)
                {
                    // This line is to solve the bug below:
                    //      Command "New" will execute "close", but this operation is interrupted by default popup dialog and command "New" goes on.
                    // Here we closed project first, in the same time,
                    //      if user selected 'Save'/'No' on popup dialog, click 'Cancel' will not break this command, project is closed already.
                    //      if user selected 'Cancel' on popup dialog, click 'Cancel' will break this command('New' will be double clicked), but the project is closed already. 
                    var closeCommand = new CustomizedCloseCommand();
                    ICommand closeCommandOriginal =
                        SystemInstances.Engine.CommandManager.GetCommand(closeCommand.OriginalCommandGuid);
                    // The existing project is closed through the customized close command before
                    // the original new command runs.
                    closeCommand.ExecuteBatch(new string[0], closeCommandOriginal); 
                }

                // Set just before the original command runs, so code reading CreatingNew sees true
                // only during project creation.
                _creatingNew = true;

                DontShowAgainMessage.DoNotShowAgainMessageCurrentConsumptionCB = false;
                originalCommand.ExecuteBatch(arguments);
            }
            finally
            {
                // The steps below also run when creation fails or is cancelled; ProjectCreated is
                // raised only when a primary project exists afterwards.
                _creatingNew = false;
                DiagramEditorWrapper.IsProjectClosed = false;

                // Undo history is cleared after creation so the new project does not start with
                // undoable steps.
                ClearPrimaryProjectUndoStack();

                if (ProjectCreated != null && SystemInstances.Engine.Projects.PrimaryProject != null)
                {
                    ProjectCreated(originalCommand,
                        new ProjectCreatedEventArgs(SystemInstances.Engine.Projects.PrimaryProject.Handle, null));
                }

                Control control = Control.FromHandle(SystemInstances.FrameForm.Handle);
                var form = control as Form;

                CommonCode.EnableCloseButton(form);   // Enable Close button on CoDeSys frame
            }
        }
    }
}
