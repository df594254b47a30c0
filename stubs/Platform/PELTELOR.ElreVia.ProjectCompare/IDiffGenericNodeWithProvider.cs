// Stand-in for the host platform: a diff node that knows the content provider it was made by.
namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IDiffGenericNodeWithProvider : IDiffGenericNode
    {
        IDiffGenericContentProviderBase Provider { get; }
    }
}
