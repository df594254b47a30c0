// Stand-in for the host platform: a box of a network (an operator, a function or a function block
// call) with its named inputs and outputs.
namespace _3S.ElreVia.NWLObject
{
    public interface IBoxTreeBox : IBoxTree
    {
        string BoxType { get; set; }

        /// <summary>The instance a function block is called on; empty for operators and functions.</summary>
        string Instance { get; set; }

        IBoxTreeParams InputParams { get; }

        IBoxTreeParams OutputParams { get; }
    }

    public interface IBoxTreeBox5 : IBoxTreeBox
    {
        bool? En { get; set; }

        bool? Eno { get; set; }
    }

    /// <summary>The parameters of a box in order: their names and, for inputs, the trees wired to them.</summary>
    public interface IBoxTreeParams
    {
        string[] Names { get; }

        IBoxTree[] Trees { get; }

        void Add(string stName, IBoxTree tree);

        void SetName(int nIndex, string stName);
    }
}
