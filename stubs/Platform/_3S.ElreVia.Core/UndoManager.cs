// Stand-in for the host platform: the undo manager of a project. The in-memory object manager
// keeps no undo history, so it is never inside an undo or a redo; it counts the compound actions
// begun and not yet ended.
using System;

namespace _3S.ElreVia.Core
{
    public class UndoManager : IUndoManager2
    {
        public bool InCompoundAction => _compoundDepth > 0;

        public bool InUndo => false;

        public bool InRedo => false;

        public event EventHandler AfterEndCompoundAction;

        public event UndoEventHandler ActionUndone;

        public event UndoEventHandler ActionRedone;

        private int _compoundDepth;

        public void BeginCompoundAction(string description)
        {
            _compoundDepth++;
        }

        /// <summary>Ends the innermost compound action; the outermost one's end is told.</summary>
        public void EndCompoundAction()
        {
            if (_compoundDepth > 0 && --_compoundDepth == 0)
                AfterEndCompoundAction?.Invoke(this, EventArgs.Empty);
        }
    }
}
