// Stand-in for the host platform: a diff node listing members, into which the compare view inserts members of the other
// side and from which it deletes members, each at its index in the list.
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IDiffGenericListMemberNode : IDiffGenericNode
    {
        int VirtualIndex { get; set; }
    }

    public interface IDiffGenericListNode : IDiffGenericNode
    {
        void InsertAndDeleteFromList(IObject obj, IEnumerable<IDiffGenericListMemberNode> insertions, IEnumerable<IDiffGenericListMemberNode> deletions);
    }
}
