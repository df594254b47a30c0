// Stand-in for the host platform: the undo manager of a project. It keeps the actions added in its
// undo and redo stacks (the fields _undoActionStack/_redoActionStack callers reach by reflection)
// and counts the compound actions begun and not yet ended.
using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Utilities;

namespace _3S.ElreVia.Core
{
    public class UndoManager : _3S.ElreVia.Core.Objects.IUndoManager4
    {
        public bool InCompoundAction => _compoundDepth > 0;

        public bool InUndo => _inUndo;

        public bool InRedo => _inRedo;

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

        private LStack<IUndoableAction> _undoActionStack = new LStack<IUndoableAction>();

        private LStack<IUndoableAction> _redoActionStack = new LStack<IUndoableAction>();

        private bool _inUndo;

        private bool _inRedo;

        public bool CanUndo => _undoActionStack.Count > 0 && !InCompoundAction;

        public bool CanRedo => _redoActionStack.Count > 0 && !InCompoundAction;

        /// <summary>Puts the action on top of the undo stack; what was undone can no longer be redone.</summary>
        public void AddAction(IUndoableAction action)
        {
            _undoActionStack.Push(action);
            _redoActionStack.Clear();
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            IUndoableAction action = _undoActionStack.Pop();
            _inUndo = true;
            try { action.Undo(); }
            finally { _inUndo = false; }
            _redoActionStack.Push(action);
            ActionUndone?.Invoke(this, new UndoEventArgs());
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            IUndoableAction action = _redoActionStack.Pop();
            _inRedo = true;
            try { action.Redo(); }
            finally { _inRedo = false; }
            _undoActionStack.Push(action);
            ActionRedone?.Invoke(this, new UndoEventArgs());
        }

        /// <summary>Forgets every action that could be undone or redone.</summary>
        public void Clear()
        {
            _undoActionStack.Clear();
            _redoActionStack.Clear();
        }

        /// <summary>Forgets the action on top of the undo stack, if any.</summary>
        public void RemoveLastAction()
        {
            if (_undoActionStack.Count > 0)
                _undoActionStack.Pop();
        }
    }
}
