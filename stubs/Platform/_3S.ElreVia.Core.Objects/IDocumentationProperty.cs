// Stand-in for the host platform: the documentation property of a project object.
namespace _3S.ElreVia.Core.Objects
{
    public interface IDocumentationProperty : IObjectProperty
    {
    }
}
