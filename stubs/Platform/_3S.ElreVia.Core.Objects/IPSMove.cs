// Stand-in for the host platform: a change of the project structure that moved a node from one
// parent to another.
namespace _3S.ElreVia.Core.Objects
{
    public interface IPSMove : IPSChange
    {
        IPSNode OldParentNode { get; }

        IPSNode NewParentNode { get; }
    }
}
