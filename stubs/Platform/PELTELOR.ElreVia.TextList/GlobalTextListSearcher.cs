// Stand-in for the host platform: the searcher of the text list a text of an object stands in: the project's
// global text list first (the internal one), then the project's other text lists.
using System;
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

        public bool SearchForTextList(string stText, out bool bIsInternal, out string stTextListName)
        {
            bIsInternal = false;
            stTextListName = null;
            ObjectManager objects = new ObjectManager();
            IMetaObject found = null;
            foreach (IMetaObject mo in objects.GetAllObjects(_nProjectHandle))
            {
                ITextListObject textList = mo.Object as ITextListObject;
                if (textList == null || !Holds(textList, stText))
                    continue;
                if (textList is IGlobalTextListObject)
                {
                    found = mo;
                    bIsInternal = true;
                    break;
                }
                if (found == null)
                    found = mo;
            }
            if (found == null)
                return false;
            stTextListName = found.Name;
            return true;
        }

        private static bool Holds(ITextListObject textList, string stText)
        {
            for (int i = 0; i < textList.Count; i++)
            {
                if (string.Equals(textList.GetTextListRowAt(i).Default, stText, StringComparison.Ordinal))
                    return true;
            }
            return false;
        }
    }
}
