// Stand-in for the host platform: the symbol configuration object's version that tells whether its
// symbols are offered over OPC UA.
namespace _3S.ElreVia.SymbolConfigObject
{
    public interface ISymbolConfigObject6 : ISymbolConfigObject
    {
        bool SupportOPCUA { get; set; }
    }
}
