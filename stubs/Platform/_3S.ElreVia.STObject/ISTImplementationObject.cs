// Stand-in for the host platform: a structured-text implementation of a POU.
namespace _3S.ElreVia.STObject
{
    public interface ISTImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
        _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; }
    }
}
