// Stand-in for the host platform: a structured-text implementation of a POU.
namespace _3S.ElreVia.STObject
{
    public interface ISTImplementationObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; }
    }
}
