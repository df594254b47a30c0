/*
 * Pairs a box tree with the existing network it connects to; both read-only fields are set once by
 * the constructor without null checks.
 */
using _3S.ElreVia.NWLObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class LDImplementationPart
    {
        internal readonly IBoxTree BoxTree;
        internal readonly INetwork ConnectedToExistingNetwork;


        internal LDImplementationPart(IBoxTree boxTree, INetwork connectedToExistingNetwork)
        {
            BoxTree = boxTree;
            ConnectedToExistingNetwork = connectedToExistingNetwork;
        }
    }
}
