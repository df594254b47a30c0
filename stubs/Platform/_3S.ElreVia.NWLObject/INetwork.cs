// Stand-in for the host platform: one network of a network body: its comment, label and title and
// its box trees (one per output, assignment or jump).
namespace _3S.ElreVia.NWLObject
{
    public interface INetwork
    {
        bool OutCommented { get; set; }

        string Comment { get; set; }

        string Label { get; set; }

        string Title { get; set; }

        int NetworkItemCount { get; }

        IBoxTree GetTree(int nIndex);

        void AddTree(IBoxTree tree);
    }
}
