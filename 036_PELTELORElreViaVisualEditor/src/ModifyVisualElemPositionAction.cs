namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its caller (the editor's mouse modification of an element that takes its whole position as one
    /// object, IVisualElemUndoRedo): sets the element to its position after the change; undo sets it back to the
    /// position before.
    /// </summary>
    internal sealed class ModifyVisualElemPositionAction : IUndoableAction
    {
        private VisualEditor _editor;
        private int _nId;
        private object _oldPosition;
        private object _newPosition;

        internal ModifyVisualElemPositionAction(VisualEditor editor, int nId, object oldPosition, object newPosition)
        {
            _editor = editor;
            _nId = nId;
            _oldPosition = oldPosition;
            _newPosition = newPosition;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            return SetPosition(_oldPosition);
        }

        public object Redo()
        {
            return SetPosition(_newPosition);
        }

        private object SetPosition(object position)
        {
            _editor.GetObjectToModify();
            IVisualElemUndoRedo elem = _editor.FindElementById(_nId) as IVisualElemUndoRedo;
            if (elem == null)
                return null;
            elem.SetPositionInfoObject(position);
            ((IVisualElem)elem).Update(VisualUpdateFlags.GeometryChange);
            return elem;
        }
    }
}
