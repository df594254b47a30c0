/*
 * Sets one member of an element and sets it back on undo. Redo and Undo each hand one stored value
 * to SetValue, which finds the element by id, writes the member and updates the element.
 */
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.Wizards.Common
{
    /// <summary>
    /// Written from its callers (the wizards' AddActionIfNeeded): sets one member of an element,
    /// found again by its id, and sets the old value back on undo.
    /// </summary>
    internal sealed class ChangeVisualElemMemberAction : IUndoableAction
    {
        private readonly VisualEditor _editor;
        private readonly int _nId;
        private readonly string _stMemberPath;
        /// <summary>
        /// Null where the element had no such member when AddActionIfNeeded made the action, so
        /// Undo then writes null.
        /// </summary>
        private readonly object _oldValue;
        private readonly object _newValue;

        internal ChangeVisualElemMemberAction(VisualEditor editor, int nId, string stMemberPath, object oldValue, object newValue)
        {
            _editor = editor;
            _nId = nId;
            _stMemberPath = stMemberPath;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Redo()
        {
            return SetValue(_newValue);
        }

        public object Undo()
        {
            return SetValue(_oldValue);
        }

        private object SetValue(object value)
        {
            _editor.GetObjectToModify();
            // The element is found by id on every call rather than kept; the cast throws where the
            // element found is not an IVisualElem8.
            IVisualElem8 elem = (IVisualElem8)_editor.FindElementById(_nId);
            elem.GetVisualElemMember(_stMemberPath, true, null).Value = value;
            elem.Update(VisualUpdateFlags.GeometryChange);
            return elem;
        }
    }
}
