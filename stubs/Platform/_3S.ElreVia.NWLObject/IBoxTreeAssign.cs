// Stand-in for the host platform: an assignment of a network (a coil in LD): the value tree goes to
// the target, negated, set or reset.
namespace _3S.ElreVia.NWLObject
{
    public interface IBoxTreeAssign : IBoxTree
    {
        IOperand Target { get; set; }

        IBoxTree Value { get; set; }

        bool Negated { get; set; }

        /// <summary>"set", "reset" or "none".</summary>
        string Storage { get; set; }
    }
}
