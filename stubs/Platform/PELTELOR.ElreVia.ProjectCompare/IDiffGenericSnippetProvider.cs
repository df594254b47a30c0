// Stand-in for the host platform: a service the visualisation plug-ins are handed; a snippet's provider names the
// content provider it belongs to.
namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IDiffGenericSnippetProvider
    {
        IDiffGenericContentProviderBase Parent { get; }
    }
}
