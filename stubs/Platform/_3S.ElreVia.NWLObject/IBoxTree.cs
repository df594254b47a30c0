// Stand-in for the host platform: a node of a network's box tree, and the visitor that walks the
// nodes.
namespace _3S.ElreVia.NWLObject
{
    public interface IBoxTree
    {
        /// <summary>Unique within the body; -1 while the node is in no body.</summary>
        long Id { get; }

        void Visit(IBoxTreeVisitor visitor);
    }

    public interface IBoxTreeVisitor
    {
        void VisitOperand(IBoxTreeOperand operand);

        void VisitBox(IBoxTreeBox box);

        void VisitAssign(IBoxTreeAssign assign);

        void VisitTerminator(IBoxTreeTerminator terminator);
    }
}
