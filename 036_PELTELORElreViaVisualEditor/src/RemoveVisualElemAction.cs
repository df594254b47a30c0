namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its callers (deleting the selected elements and the z-order commands): takes the
    /// element out of the current element list; undo inserts it again at the index it had.
    /// </summary>
    internal sealed class RemoveVisualElemAction : IUndoableAction
    {
        private VisualEditor _editor;
        private IVisualElem _elem;
        private int _nIndex;
        private int _nId;

        internal RemoveVisualElemAction(VisualEditor editor, IVisualElem elem, int nIndex, int nId)
        {
            _editor = editor;
            _elem = elem;
            _nIndex = nIndex;
            _nId = nId;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            _editor.GetObjectToModify();
            _editor.CurrentVisualElemList.Insert(_nIndex, _elem);
            return _elem;
        }

        public object Redo()
        {
            _editor.GetObjectToModify();
            // The element is looked up again by its id, in case the list holds another instance of it by now.
            IVisualElem elem = _editor.FindElementById(_nId);
            if (elem != null)
                _elem = elem;
            _editor.CurrentVisualElemList.Remove(_elem);
            return _elem;
        }
    }
}
