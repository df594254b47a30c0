// Stand-in for the host platform: the undo manager (history of undoable actions, compound actions, save point).
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IUndoManager
    {
        bool CanUndo { get; }

        bool CanRedo { get; }

        bool InCompoundAction { get; }

        /// <summary>Whether the history stands at another place than the save point.</summary>
        bool Dirty { get; }

        void AddAction(IUndoableAction action);

        void BeginCompoundAction(string stDescription);

        void EndCompoundAction();

        void Undo();

        void Redo();

        void Clear();

        void SetSavePoint();

        /// <summary>Whether an undo is being run.</summary>
        bool InUndo { get; }
    }
}
