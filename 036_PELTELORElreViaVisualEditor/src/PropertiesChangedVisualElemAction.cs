using System.Collections;

namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.PropertyView;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its caller (the editor's property change, which has already handed the new
    /// values to the element and records this action with the list the element gave back): undo
    /// hands that list to the element's same property nodes, redo the new values again.
    /// </summary>
    internal sealed class PropertiesChangedVisualElemAction : IUndoableAction
    {
        private VisualEditor _editor;
        private int _nId;
        private IPropertyViewNode[] _nodes;
        private ArrayList _alUndoValues;
        private ArrayList _alRedoValues;
        private bool _bUpdateChanges;

        internal PropertiesChangedVisualElemAction(VisualEditor editor, int nId, IPropertyViewNode[] nodes, ArrayList alUndoValues, ArrayList alRedoValues, bool bUpdateChanges)
        {
            _editor = editor;
            _nId = nId;
            _nodes = nodes;
            _alUndoValues = alUndoValues;
            _alRedoValues = alRedoValues;
            _bUpdateChanges = bUpdateChanges;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            return Change(_alUndoValues);
        }

        public object Redo()
        {
            return Change(_alRedoValues);
        }

        private object Change(ArrayList alValues)
        {
            _editor.GetObjectToModify();
            IVisualElem elem = _editor.FindElementById(_nId);
            if (elem == null)
                return null;
            elem.PropertiesChanged(_nodes, alValues);
            if (_bUpdateChanges)
                elem.UpdateChanges();
            _editor.UpdatePropertyView();
            return elem;
        }
    }
}
