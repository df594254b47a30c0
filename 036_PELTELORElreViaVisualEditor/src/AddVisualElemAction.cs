namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its callers (adding an element, and bringing elements to the front, which
    /// appends them at the end of the list): puts the element into the current element list at the
    /// index it was given; undo takes it out again.
    /// </summary>
    internal class AddVisualElemAction : IUndoableAction
    {
        private VisualEditor _editor;
        private IVisualElem _elem;
        private int _nIndex;

        internal AddVisualElemAction(VisualEditor editor, IVisualElem elem, int nIndex)
        {
            _editor = editor;
            _elem = elem;
            _nIndex = nIndex;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            _editor.GetObjectToModify();
            _editor.CurrentVisualElemList.Remove(_elem);
            return _elem;
        }

        public object Redo()
        {
            _editor.GetObjectToModify();
            _editor.CurrentVisualElemList.Insert(_nIndex, _elem);
            return _elem;
        }
    }
}
