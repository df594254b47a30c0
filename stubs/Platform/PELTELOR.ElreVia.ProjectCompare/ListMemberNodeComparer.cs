// Stand-in for the host platform: orders the members a list node inserts (by rising index, so each lands at its index)
// or deletes (by falling index, so a removal does not move the members still to remove).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ProjectCompare
{
    public class ListMemberNodeComparer : IComparer<IDiffGenericListMemberNode>
    {
        private readonly bool _bInsert;

        public ListMemberNodeComparer(bool bInsert)
        {
            _bInsert = bInsert;
        }

        public int Compare(IDiffGenericListMemberNode x, IDiffGenericListMemberNode y)
        {
            int iResult = x.VirtualIndex.CompareTo(y.VirtualIndex);
            return _bInsert ? iResult : -iResult;
        }
    }
}
