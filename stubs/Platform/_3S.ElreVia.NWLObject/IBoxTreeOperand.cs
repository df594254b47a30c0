// Stand-in for the host platform: a box tree leaf holding an operand (a contact in LD), negated or
// on an edge.
namespace _3S.ElreVia.NWLObject
{
    public interface IBoxTreeOperand : IBoxTree
    {
        IOperand Operand { get; set; }

        bool Negated { get; set; }

        /// <summary>"rising", "falling" or "none".</summary>
        string Edge { get; set; }
    }
}
