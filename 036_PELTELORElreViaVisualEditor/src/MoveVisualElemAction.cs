using System.Drawing;

namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its callers (the editor's drag, arrange, spacing, size-to-grid and element list
    /// moves, which apply it with Redo and then record it): moves one element from its start point
    /// to its end point; undo moves it back by the same distance.
    /// </summary>
    internal sealed class MoveVisualElemAction : IUndoableAction
    {
        /// <summary>
        /// The editor and the element id are kept rather than the element itself, because undo and
        /// redo look the element up again after the object was reopened for modification.
        /// </summary>
        private VisualEditor _editor;
        private int _nId;
        private Point _ptFrom;
        private Point _ptTo;

        internal MoveVisualElemAction(VisualEditor editor, int nId, Point ptFrom, Point ptTo)
        {
            _editor = editor;
            _nId = nId;
            _ptFrom = ptFrom;
            _ptTo = ptTo;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            return MoveBy(_ptFrom.X - _ptTo.X, _ptFrom.Y - _ptTo.Y);
        }

        public object Redo()
        {
            return MoveBy(_ptTo.X - _ptFrom.X, _ptTo.Y - _ptFrom.Y);
        }

        private object MoveBy(int nX, int nY)
        {
            _editor.GetObjectToModify();
            IVisualElem elem = _editor.FindElementById(_nId);
            if (elem == null)
                return null;
            elem.Offset(nX, nY);
            elem.Update(VisualUpdateFlags.GeometryChange);
            return elem;
        }
    }
}
