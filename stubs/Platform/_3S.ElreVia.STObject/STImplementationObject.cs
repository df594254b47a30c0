// Stand-in for the host platform: the structured-text implementation of a POU.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.STObject
{
    public class STImplementationObject : ISTImplementationObject
    {
        public IMetaObject MetaObject { get; set; }

        public _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; } = new _3S.ElreVia.TextDocument.TextDocument();
    }
}
