using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor's z-order commands for elements nested in a group): brings the elements to
    /// the front of the group's nested elements (its end, painted last) or sends them to the back, all the way or by one
    /// place. The elements keep their order among each other. Undoable.
    /// </summary>
    internal class MoveElementsInGroupAction : GroupElementsAction
    {
        private readonly Guid[] _elementIds;
        private readonly Guid _gdGroup;
        private readonly bool _bInFront;
        private readonly bool _bByOne;

        internal MoveElementsInGroupAction(VisualEditor editor, Guid[] elementIds, Guid gdGroup, bool bInFront, bool bByOne)
            : base(editor)
        {
            _elementIds = elementIds;
            _gdGroup = gdGroup;
            _bInFront = bInFront;
            _bByOne = bByOne;
        }

        protected override void Change(Dictionary<Guid, List<Guid>> children)
        {
            List<Guid> order = children[GroupKey(children, _gdGroup)];
            HashSet<Guid> moved = new HashSet<Guid>(_elementIds);
            if (!_bByOne)
            {
                List<Guid> selected = order.FindAll(moved.Contains);
                order.RemoveAll(moved.Contains);
                order.InsertRange(_bInFront ? order.Count : 0, selected);
                return;
            }

            // By one place: each moved element swaps with its neighbour in the direction, unless that one moves too.
            if (_bInFront)
            {
                for (int i = order.Count - 2; i >= 0; i--)
                {
                    if (moved.Contains(order[i]) && !moved.Contains(order[i + 1]))
                        Swap(order, i, i + 1);
                }
            }
            else
            {
                for (int i = 1; i < order.Count; i++)
                {
                    if (moved.Contains(order[i]) && !moved.Contains(order[i - 1]))
                        Swap(order, i, i - 1);
                }
            }
        }

        private static void Swap(List<Guid> order, int i, int j)
        {
            Guid gd = order[i];
            order[i] = order[j];
            order[j] = gd;
        }
    }
}
