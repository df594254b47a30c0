using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor's RemoveElementsFromGroup and MoveElementsInGroup, and the deletion of
    /// elements that share a group): takes the elements out of the group. With bMoveInsteadOfDelete they go to the end
    /// of the container that holds the group (they are dragged out of it), else they are deleted. Undoable.
    /// </summary>
    internal class RemoveElementsFromGroupAction : GroupElementsAction
    {
        private readonly Guid[] _elementIds;
        private readonly Guid _gdGroup;
        private readonly bool _bMoveInsteadOfDelete;

        internal RemoveElementsFromGroupAction(VisualEditor editor, Guid[] elementIds, Guid gdGroup, bool bMoveInsteadOfDelete)
            : base(editor)
        {
            _elementIds = elementIds;
            _gdGroup = gdGroup;
            _bMoveInsteadOfDelete = bMoveInsteadOfDelete;
        }

        protected override void Change(Dictionary<Guid, List<Guid>> children)
        {
            Guid gdGroup = GroupKey(children, _gdGroup);
            // Out of a group that is the visualisation itself, elements can only be deleted.
            Guid? gdTarget = gdGroup == Guid.Empty ? null : ContainerOf(children, gdGroup);
            foreach (Guid gdElem in _elementIds)
            {
                if (!children[gdGroup].Remove(gdElem))
                    continue;
                if (_bMoveInsteadOfDelete && gdTarget.HasValue)
                    children[gdTarget.Value].Add(gdElem);
            }
        }
    }
}
