// Stand-in for the host platform: the project compare's generic diff tree (a node, the content provider that builds
// the nodes, the context a snippet is compared in); a node gives its children, its text and icon, and compares itself
// without its children.
namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IDiffGenericNode
    {
        System.Collections.Generic.IList<IDiffGenericNode> ChildNodes { get; }

        bool EqualsFlat(IDiffGenericNode other);

        System.Drawing.Icon Icon { get; }

        string GetString();
    }

    public interface IDiffGenericContentProviderBase
    {
    }

    public interface IDiffGenericSnippetContext
    {
    }
}
