// Stand-in for the host platform: the end of a network that leaves it: a jump to a label or a
// return, taken when the condition tree is true (always without one).
namespace _3S.ElreVia.NWLObject
{
    public interface IBoxTreeTerminator : IBoxTree
    {
        /// <summary>"JMP" or "RET".</summary>
        string Kind { get; set; }

        string Label { get; set; }

        IBoxTree Condition { get; set; }
    }
}
