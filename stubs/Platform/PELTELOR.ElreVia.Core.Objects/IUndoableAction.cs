// Stand-in for the host platform: an action the undo manager can undo and redo.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IUndoableAction
    {
        string Description { get; }

        object Redo();

        object Undo();
    }
}
