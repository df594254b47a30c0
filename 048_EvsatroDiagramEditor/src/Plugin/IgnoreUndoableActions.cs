namespace Evsatro.DiagramEditor.Plugin
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;

    /// <summary>
    /// Undoable action to be added to <see cref="Project.RelatedProject"/>'s undo history
    /// </summary>
    /// <seealso cref="IUndoableAction"/>
    [TypeGuid("f7b2522b-7dce-4ecd-bf9d-4a0c84889b9e")]
    public class IgnoreUndoableActions : IUndoableAction
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            // The fixed text lets this action be recognised in the undo history as a marker; it
            // carries no state of its own.
            get
            {
                return "Stub action for signaling DiagramEditor event handler";
            }
        }

        /// <summary>
        /// Merges the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>Always return false, value is not used</returns>
        public bool Merge(IUndoableAction action)
        {
           // Returning false keeps each marker a separate entry, never merged into a neighbouring
           // action.
           return false;
        }

        /// <summary>
        /// Re-executes the action.
        /// </summary>
        /// <returns>Always returns null, value is not used</returns>
        public object Redo()
        {
            // Undo and Redo change nothing, so stepping through the history past this marker has
            // no effect on the project.
            return null;
        }

        /// <summary>
        /// Un-executes the action.
        /// </summary>
        /// <returns>Always returns null, value is not used</returns>
        public object Undo()
        {
            return null;
        }
    }
}
