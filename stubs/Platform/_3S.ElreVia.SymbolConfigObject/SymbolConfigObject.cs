// Stand-in for the host platform: a symbol configuration object that holds what is set on it.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.SymbolConfigObject
{
    public class SymbolConfigObject : ISymbolConfigObject6
    {
        public IMetaObject MetaObject { get; set; }

        public bool SupportOPCUA { get; set; }
    }
}
