// Stand-in for the host platform: the undo manager that can drop the action added last.
namespace _3S.ElreVia.Core.Objects
{
    public interface IUndoManager4 : IUndoManager2
    {
        /// <summary>Forgets the action on top of the undo stack (a partly applied change).</summary>
        void RemoveLastAction();
    }
}
