// Stand-in for the host platform: an operand of a network element.
namespace _3S.ElreVia.NWLObject
{
    public interface IOperand
    {
    }
}
