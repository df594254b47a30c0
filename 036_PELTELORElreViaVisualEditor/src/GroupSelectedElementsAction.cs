using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its caller (the editor's GroupSelectedElements): puts the selected elements into a new group element,
    /// which takes the place of the first of them among the elements of its container. Undoable: undo takes the elements
    /// out again and the group away; redo puts the same group back.
    /// </summary>
    internal class GroupSelectedElementsAction : GroupElementsAction, IUndoableAction
    {
        private readonly VisualEditor _editor;
        private readonly Guid[] _elementIds;
        private readonly int _nGroupId;
        private IVisualElem _group;

        internal GroupSelectedElementsAction(VisualEditor editor, Guid[] elementIds, int nGroupId)
            : base(editor)
        {
            _editor = editor;
            _elementIds = elementIds;
            _nGroupId = nGroupId;
        }

        object IUndoableAction.Redo()
        {
            _editor.GetObjectToModify();
            if (_group == null)
            {
                _group = VisualObjectManager.Singleton.CreateElementByTypeName("VisuFbGroup", null, _editor.CurrentVisualObject.UniqueIdentifier, _nGroupId, _editor.ProjectHandle, _editor.ObjectGuid, true, null, null);
                IVisualElem5 group5 = _group as IVisualElem5;
                if (group5 != null && group5.NestedElements == null)
                    group5.NestedElements = new IVisualElem[0];
            }
            // The group stands in the list (at its end) before the elements move into it.
            _editor.CurrentVisualElemList.Add(_group);
            return Redo();
        }

        object IUndoableAction.Undo()
        {
            object result = Undo();
            _editor.CurrentVisualElemList.Remove(_group);
            return result;
        }

        protected override void Change(Dictionary<Guid, List<Guid>> children)
        {
            Guid gdGroup = _group.Identification;
            if (!children.ContainsKey(gdGroup))
                return;
            Guid? gdContainerOfGroup = ContainerOf(children, gdGroup);
            Guid gdContainer = Guid.Empty;
            int iPosition = -1;
            foreach (Guid gdElem in _elementIds)
            {
                Guid? gdFrom = ContainerOf(children, gdElem);
                if (!gdFrom.HasValue || gdElem == gdGroup)
                    continue;
                // The group goes where the first element stood, in that element's container.
                if (iPosition < 0)
                {
                    gdContainer = gdFrom.Value;
                    iPosition = children[gdContainer].IndexOf(gdElem);
                }
                children[gdFrom.Value].Remove(gdElem);
                children[gdGroup].Add(gdElem);
            }
            if (iPosition < 0 || !gdContainerOfGroup.HasValue)
                return;
            children[gdContainerOfGroup.Value].Remove(gdGroup);
            children[gdContainer].Insert(Math.Min(iPosition, children[gdContainer].Count), gdGroup);
        }
    }
}
