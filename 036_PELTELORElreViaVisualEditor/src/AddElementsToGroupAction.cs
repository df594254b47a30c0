using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor's AddElementsToGroup, when elements are dropped on a group): moves the
    /// elements out of the containers that hold them to the end of the group's nested elements. Undoable.
    /// </summary>
    internal class AddElementsToGroupAction : GroupElementsAction
    {
        private readonly Guid[] _elementIds;
        private readonly Guid _gdGroup;

        internal AddElementsToGroupAction(VisualEditor editor, Guid[] elementIds, Guid gdGroup)
            : base(editor)
        {
            _elementIds = elementIds;
            _gdGroup = gdGroup;
        }

        protected override void Change(Dictionary<Guid, List<Guid>> children)
        {
            Guid gdGroup = GroupKey(children, _gdGroup);
            foreach (Guid gdElem in _elementIds)
            {
                // The group itself is never nested into itself.
                if (gdElem == gdGroup)
                    continue;
                Guid? gdContainer = ContainerOf(children, gdElem);
                if (gdContainer.HasValue)
                    children[gdContainer.Value].Remove(gdElem);
                children[gdGroup].Add(gdElem);
            }
        }
    }
}
