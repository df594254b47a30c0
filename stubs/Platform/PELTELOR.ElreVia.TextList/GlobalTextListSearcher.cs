// Stand-in for the host platform: the searcher of the text lists an object's texts are found in. It looks through the
// text lists of the project the object stands in, the global text list first; a text is found where a list has a row
// of that id. Initialize's object is not read (every text list of its project is searched); bIncludeLibraries is not
// honoured: which library projects the object's application references the searcher is not told.
using System;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TextList
{
    [TypeGuid("{3FD0BDD1-F4C3-4E69-B5F6-1C9DE5476845}")]
    public class GlobalTextListSearcher : IGlobalTextListSearcher
    {
        private int _nProjectHandle;

        public void Initialize(int nProjectHandle, Guid objectGuid, bool bIncludeLibraries)
        {
            _nProjectHandle = nProjectHandle;
        }

        /// <summary>Whether a text list of the project has a row of that id: which one, and whether it is the global text list.</summary>
        public bool SearchForTextList(string stText, out bool bIsInternal, out string stTextListName)
        {
            bIsInternal = false;
            stTextListName = null;
            foreach (IMetaObject mo in new ObjectManager().GetAllObjects(_nProjectHandle).OrderBy(m => m.Object is IGlobalTextListObject ? 0 : 1))
            {
                ITextListObject list = mo.Object as ITextListObject;
                if (list != null && list.GetTextFromID(stText, string.Empty) != null)
                {
                    bIsInternal = list is IGlobalTextListObject;
                    stTextListName = mo.Name;
                    return true;
                }
            }
            return false;
        }
    }
}
