/*
 * Undo action that does nothing: it never merges, and Undo and Redo return null. Its description
 * marks it as a signal for the diagram editor's event handler.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("f7b2522b-7dce-4ecd-bf9d-4a0c84889b9e")]
    public class IgnoreUndoableActions : IUndoableAction {
        public string Description => "Stub action for signaling DiagramEditor event handler";

        public bool Merge(IUndoableAction action)
        {
            return false;
        }

        public object Redo()
        {
            return null;
        }

        public object Undo()
        {
            return null;
        }
    }
}
