// Stand-in for the host platform: an action the undo manager can undo and redo, and merge with the next one.
namespace _3S.ElreVia.Core.Objects
{
    public interface IUndoableAction
    {
        string Description { get; }

        bool Merge(IUndoableAction action);

        object Redo();

        object Undo();
    }
}
