namespace PELTELOR.ElreVia.VisualEditor.DnD
{
    using System;
    using System.Windows.Forms;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualEditor.Wizards.Common;

    /// <summary>
    /// Drag and drop of text selected in another editor (such as a variable) onto an element of the visual editor.
    /// Written from its callers (the editor's drag handlers): an element takes such a value where it is a drag and drop
    /// handler, into the member it names; the value is one line of text, taken without surrounding blanks; the change
    /// is made by an undoable action.
    /// </summary>
    internal class DnDManager
    {
        private static readonly DnDManager s_instance = new DnDManager();

        private DnDManager()
        {
        }

        public static DnDManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>Whether the element takes a dragged value.</summary>
        public bool SupportsDnD(IVisualElem elem)
        {
            IDragDropHandler handler = elem as IDragDropHandler;
            return handler != null && elem is IVisualElem8 && !string.IsNullOrEmpty(handler.DropTargetMemberPath);
        }

        /// <summary>Whether the dragged value can be taken: editor selection data of one non-empty line; the value is
        /// given back without surrounding blanks.</summary>
        public bool ValidateDraggedValue(IDataObject data, IMetaObject metaObject, ref string stValue)
        {
            if (data == null || metaObject == null || stValue == null || !data.GetDataPresent("AP_EditorSelectionData"))
                return false;
            string stTrimmed = stValue.Trim();
            if (stTrimmed.Length == 0 || stTrimmed.IndexOfAny(new char[] { '\r', '\n' }) >= 0)
                return false;
            stValue = stTrimmed;
            return true;
        }

        /// <summary>The action setting the value into the element's drop target member; null where the element takes none.</summary>
        public IUndoableAction ModifyElement(VisualEditor editor, IVisualElem elem, string stValue)
        {
            if (!SupportsDnD(elem))
                return null;
            string stPath = ((IDragDropHandler)elem).DropTargetMemberPath;
            IVisualElemMember member = ((IVisualElem8)elem).GetVisualElemMember(stPath, false, null);
            object oldValue = member != null ? member.Value : null;
            return new ChangeVisualElemMemberAction(editor, editor.FindElementId(elem), stPath, oldValue, stValue);
        }
    }
}
