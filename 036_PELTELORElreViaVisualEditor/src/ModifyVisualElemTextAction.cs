namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Undo and redo of an element's text changed in the editor's in-place text edit (written from its caller, the
    /// visualisation editor, which records it through its undo manager). Like the editor's other actions it keeps the
    /// editor and the element's id, because undo and redo look the element up again in the object to modify.
    /// </summary>
    internal sealed class ModifyVisualElemTextAction : IUndoableAction
    {
        private VisualEditor _editor;
        private int _nId;
        private string _stOldText;
        private string _stNewText;

        internal ModifyVisualElemTextAction(VisualEditor editor, int nId, string stOldText, string stNewText)
        {
            _editor = editor;
            _nId = nId;
            _stOldText = stOldText;
            _stNewText = stNewText;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            return SetText(_stOldText);
        }

        public object Redo()
        {
            return SetText(_stNewText);
        }

        /// <summary>Never merged, so every text change stays its own undo step.</summary>
        public bool Merge(IUndoableAction action)
        {
            return false;
        }

        private IVisualElem SetText(string stText)
        {
            _editor.GetObjectToModify();
            IVisualElem elem = _editor.FindElementById(_nId);
            elem.Text = stText;
            elem.Repaint = true;
            return elem;
        }
    }
}
