// Stand-in for the host platform: the undo manager the engine hands out.
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.Objects
{
    [TypeGuid("{80b00ace-b8b1-454a-83f8-f96f29308ec6}")]
    public class UndoManager : IUndoManager
    {
        private readonly List<IUndoableAction> _actions = new List<IUndoableAction>();
        private readonly Stack<CompoundAction> _compounds = new Stack<CompoundAction>();
        private int _nPosition;
        private IUndoableAction _savePoint;
        private bool _bSavePointLost;

        public bool CanUndo => _nPosition > 0 && !InCompoundAction;

        public bool CanRedo => _nPosition < _actions.Count && !InCompoundAction;

        public bool InCompoundAction => _compounds.Count > 0;

        public bool Dirty => _bSavePointLost || CurrentAction != _savePoint;

        private IUndoableAction CurrentAction => _nPosition > 0 ? _actions[_nPosition - 1] : null;

        public void AddAction(IUndoableAction action)
        {
            if (InCompoundAction)
            {
                _compounds.Peek().Actions.Add(action);
                return;
            }
            // actions after the current position can no longer be redone
            if (_savePoint != null && _actions.IndexOf(_savePoint) >= _nPosition)
                _bSavePointLost = true;
            _actions.RemoveRange(_nPosition, _actions.Count - _nPosition);
            _actions.Add(action);
            _nPosition = _actions.Count;
        }

        public void BeginCompoundAction(string stDescription)
        {
            _compounds.Push(new CompoundAction(stDescription));
        }

        public void EndCompoundAction()
        {
            CompoundAction compound = _compounds.Pop();
            if (compound.Actions.Count > 0)
                AddAction(compound);
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            _nPosition--;
            InUndo = true;
            try
            {
                _actions[_nPosition].Undo();
            }
            finally
            {
                InUndo = false;
            }
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            _actions[_nPosition].Redo();
            _nPosition++;
        }

        public void Clear()
        {
            _actions.Clear();
            _compounds.Clear();
            _nPosition = 0;
            _bSavePointLost = _savePoint != null;
        }

        public void SetSavePoint()
        {
            _savePoint = CurrentAction;
            _bSavePointLost = false;
        }

        public bool InUndo { get; private set; }

        private class CompoundAction : IUndoableAction
        {
            public CompoundAction(string stDescription)
            {
                Description = stDescription;
            }

            public List<IUndoableAction> Actions { get; } = new List<IUndoableAction>();

            public string Description { get; }

            public object Redo()
            {
                foreach (IUndoableAction action in Actions)
                    action.Redo();
                return null;
            }

            public object Undo()
            {
                for (int i = Actions.Count - 1; i >= 0; i--)
                    Actions[i].Undo();
                return null;
            }
        }
    }
}
