// Stand-in for the host platform: the symbol configuration object of an application (which
// variables are offered to clients), recognised by type.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.SymbolConfigObject
{
    public interface ISymbolConfigObject : IObject
    {
    }
}
