// Stand-in for the host platform: the undo manager of a project as the object namespace names it,
// with its history of undoable actions and the events told around compound actions, undo and redo.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IUndoManager : _3S.ElreVia.Core.IUndoManager
    {
        bool CanUndo { get; }

        bool CanRedo { get; }

        void AddAction(IUndoableAction action);

        void Undo();

        void Redo();

        void Clear();
    }

    public interface IUndoManager2 : IUndoManager
    {
        event EventHandler AfterEndCompoundAction;

        event UndoEventHandler ActionUndone;

        event UndoEventHandler ActionRedone;
    }
}
