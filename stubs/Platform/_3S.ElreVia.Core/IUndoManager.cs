// Stand-in for the host platform: the undo manager of a project and its events.
using System;

namespace _3S.ElreVia.Core
{
    public delegate void UndoEventHandler(object sender, UndoEventArgs e);

    public class UndoEventArgs : EventArgs
    {
    }

    public interface IUndoManager
    {
        bool InCompoundAction { get; }

        bool InUndo { get; }

        bool InRedo { get; }

        void BeginCompoundAction(string description);

        void EndCompoundAction();
    }

    // IUndoManager2 stands in _3S.ElreVia.Core.Objects, where its callers name it.
}
