// Stand-in for the host platform: the searcher of the text lists an object's texts are found in (the global
// text list or the object's own).
namespace PELTELOR.ElreVia.TextList
{
    public interface IGlobalTextListSearcher
    {
        /// <summary>Searches for the object's texts (with or without the library text lists).</summary>
        void Initialize(int nProjectHandle, System.Guid objectGuid, bool bIncludeLibraries);

        /// <summary>Whether the text is in a text list; which one, and whether it is the object's own.</summary>
        bool SearchForTextList(string stText, out bool bIsInternal, out string stTextListName);
    }
}
