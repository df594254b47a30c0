// Stand-in for the host platform: an implementation written in structured text.
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.STObject
{
    public interface ISTImplementationObject : IObject
    {
        ITextDocument TextDocument { get; }
    }
}
