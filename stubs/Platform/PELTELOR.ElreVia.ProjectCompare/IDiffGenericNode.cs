// Stand-in for the host platform: the project compare's generic diff tree (a node, the content provider that builds
// the nodes, the context a snippet is compared in); contracts only, as nothing here calls them.
namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IDiffGenericNode
    {
    }

    public interface IDiffGenericContentProviderBase
    {
    }

    public interface IDiffGenericSnippetContext
    {
    }
}
