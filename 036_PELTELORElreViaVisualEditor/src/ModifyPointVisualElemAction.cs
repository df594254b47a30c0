using System.Drawing;

namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its callers (the editor's point dragging, the same-size and size-to-grid
    /// commands, the element list's width and height and the frame resizing): moves one modify point
    /// of an element (4 is the bottom-right corner of a rectangle) from its old to its new position;
    /// undo moves it back. The start point and the kind (move, resize, rotate) are handed to the
    /// element as the caller gave them.
    /// </summary>
    internal sealed class ModifyPointVisualElemAction : IUndoableAction
    {
        private VisualEditor _editor;
        private int _nId;
        private Point _ptOld;
        private Point _ptNew;
        private int _nModifyPoint;
        private Point _ptStart;
        private ModifyPointAction _action;

        internal ModifyPointVisualElemAction(VisualEditor editor, int nId, Point ptOld, Point ptNew, int nModifyPoint, Point ptStart, ModifyPointAction action)
        {
            _editor = editor;
            _nId = nId;
            _ptOld = ptOld;
            _ptNew = ptNew;
            _nModifyPoint = nModifyPoint;
            _ptStart = ptStart;
            _action = action;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            return ModifyPoint(_ptNew, _ptOld);
        }

        public object Redo()
        {
            return ModifyPoint(_ptOld, _ptNew);
        }

        private object ModifyPoint(Point ptFrom, Point ptTo)
        {
            _editor.GetObjectToModify();
            IVisualElem elem = _editor.FindElementById(_nId);
            if (elem == null)
                return null;
            elem.ModifyPoint(_nModifyPoint, ptFrom, ptTo, _ptStart, _action);
            elem.Update(VisualUpdateFlags.GeometryChange);
            return elem;
        }
    }
}
