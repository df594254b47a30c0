// Stand-in for the host platform: a network (FBD/LD/IL) implementation of a POU.
namespace _3S.ElreVia.NWLObject
{
    public interface INWLImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
        /// <summary>The view the body opens in ("Fbd", "Ld", "Il").</summary>
        string DefaultViewMode { get; set; }

        INetwork[] NetworkList { get; }

        INetwork GetNetwork(int nIndex);

        void InsertNetwork(int nIndex, INetwork network);

        void RemoveNetwork(int nIndex);
    }
}
