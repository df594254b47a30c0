using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its caller (the editor's UngroupSelectedGroups): dissolves the groups; the elements of each take the
    /// group's place among the elements of its container, in their order. Undoable: undo puts the same groups back
    /// with their elements.
    /// </summary>
    internal class UngroupSelectedGroupsAction : GroupElementsAction, IUndoableAction
    {
        private readonly VisualEditor _editor;
        private readonly IVisualElem[] _groups;

        internal UngroupSelectedGroupsAction(VisualEditor editor, IVisualElem[] groups)
            : base(editor)
        {
            _editor = editor;
            _groups = groups;
        }

        object IUndoableAction.Redo()
        {
            return Redo();
        }

        object IUndoableAction.Undo()
        {
            // The groups stand in the list again before the elements move back into them.
            foreach (IVisualElem group in _groups)
                _editor.CurrentVisualElemList.Add(group);
            return Undo();
        }

        protected override void Change(Dictionary<Guid, List<Guid>> children)
        {
            foreach (IVisualElem group in _groups)
            {
                Guid gdGroup = group.Identification;
                Guid? gdContainer = ContainerOf(children, gdGroup);
                if (!gdContainer.HasValue || !children.ContainsKey(gdGroup))
                    continue;
                List<Guid> container = children[gdContainer.Value];
                int iPosition = container.IndexOf(gdGroup);
                container.RemoveAt(iPosition);
                container.InsertRange(iPosition, children[gdGroup]);
                children[gdGroup].Clear();
            }
        }
    }
}
