// Stand-in for the host platform: the undo manager of a project. The in-memory object manager
// keeps no undo history, so it is never inside a compound action, an undo or a redo.
using System;

namespace _3S.ElreVia.Core
{
    public class UndoManager : IUndoManager2
    {
        public bool InCompoundAction => false;

        public bool InUndo => false;

        public bool InRedo => false;

        public event EventHandler AfterEndCompoundAction;

        public event UndoEventHandler ActionUndone;

        public event UndoEventHandler ActionRedone;
    }
}
