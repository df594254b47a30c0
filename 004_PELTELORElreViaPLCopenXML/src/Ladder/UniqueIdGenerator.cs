using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.PLCopenXML.Ladder
{
    /// <summary>
    /// The elements of a graphical body by local id, in the order they were added, and the next
    /// free local id (the power rails' reserved ids are never handed out). On export it also keeps
    /// the branch each element was written for.
    /// </summary>
    internal class UniqueIdGenerator
    {
        private readonly List<GraphicalObjectBase> _objects;
        private readonly Dictionary<ulong, GraphicalObjectBase> _byId = new Dictionary<ulong, GraphicalObjectBase>();
        private readonly Dictionary<GraphicalObjectBase, long> _branchIds = new Dictionary<GraphicalObjectBase, long>();
        private ulong _lastIssued;

        /// <summary>The elements are added to the given list, which stays the body's list.</summary>
        internal UniqueIdGenerator(ref List<GraphicalObjectBase> objects)
        {
            _objects = objects;
        }

        internal bool ContainsKey(ulong nLocalId)
        {
            return _byId.ContainsKey(nLocalId);
        }

        internal void Add(GraphicalObjectBase gob)
        {
            _byId.Add(gob.LocalId, gob);
            _objects.Add(gob);
        }

        internal GraphicalObjectBase Get(ulong nLocalId)
        {
            GraphicalObjectBase gob;
            return _byId.TryGetValue(nLocalId, out gob) ? gob : null;
        }

        internal IEnumerable<GraphicalObjectBase> GetAllObjects()
        {
            return _objects;
        }

        /// <summary>An id above every id in use or handed out before, skipping the reserved ones.</summary>
        internal ulong GetNextLocalId()
        {
            ulong max = _byId.Keys.Where(id => id != Common.ReservedIdRightPowerRail).DefaultIfEmpty(Common.ReservedIdLeftPowerRail).Max();
            ulong next = System.Math.Max(max, _lastIssued) + 1;
            if (next == Common.ReservedIdRightPowerRail)
                next++;
            _lastIssued = next;
            return next;
        }

        internal void SetBranchId(GraphicalObjectBase gob, long branchId)
        {
            _branchIds[gob] = branchId;
        }

        /// <summary>The branch the element was written for; 0 when it belongs to none.</summary>
        internal long GetBranchId(GraphicalObjectBase gob)
        {
            long branchId;
            return _branchIds.TryGetValue(gob, out branchId) ? branchId : 0;
        }
    }
}
