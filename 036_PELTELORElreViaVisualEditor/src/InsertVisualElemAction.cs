namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its callers (the z-order commands, which take an element out and insert it one
    /// step or all the way further back): inserts the element into the current element list at the
    /// index; undo takes it out again.
    /// </summary>
    internal sealed class InsertVisualElemAction : IUndoableAction
    {
        private VisualEditor _editor;
        private IVisualElem _elem;
        private int _nIndex;

        /// <remarks>The callers take the id after the element left the list (so it is -1); the element itself is kept.</remarks>
        internal InsertVisualElemAction(VisualEditor editor, IVisualElem elem, int nIndex, int nId)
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
