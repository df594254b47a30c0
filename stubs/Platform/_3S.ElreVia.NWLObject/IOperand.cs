// Stand-in for the host platform: an operand of a network element (a variable or a literal).
namespace _3S.ElreVia.NWLObject
{
    public interface IOperand
    {
        long Id { get; }

        string Text { get; set; }
    }
}
