using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.Wizards.Common
{
    /// <summary>
    /// Written from its callers: the base of the editor's wizard commands (the trend wizard). It
    /// gives the command members the wizards share, the element creator factory, and the helpers
    /// that read an element's members and change them undoably.
    /// </summary>
    public abstract class AbstractWizardCommand
    {
        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        /// <summary>A wizard works on the visual editor in front.</summary>
        public bool Enabled
        {
            get { return VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList != null; }
        }

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        protected IVisualElemCreatorFactory VisualElemCreatorFactory
        {
            get { return APEnvironment.CreateVisualElemCreatorFactory(); }
        }

        /// <summary>The member's value as text; null where the element has no such member or it holds no text.</summary>
        protected string GetVisualElemMemberStringValue(IVisualElem elem, string stMemberPath)
        {
            IVisualElemMember member = elem.GetVisualElemMember(stMemberPath);
            return member != null ? member.Value as string : null;
        }

        /// <summary>The member's number; 0 where the element has no such member or it holds no number.</summary>
        protected short GetVisualElemMemberShortValue(IVisualElem elem, string stMemberPath)
        {
            IVisualElemMember member = elem.GetVisualElemMember(stMemberPath);
            if (member == null || !TypeSafeInteger.IsNumeric(member.Value))
                return 0;
            return (short)new TypeSafeInteger(member.Value).AsInt;
        }

        /// <summary>Adds an action that sets the member of the element (by its id) to the value, where it holds another one.</summary>
        protected void AddActionIfNeeded(VisualEditor editor, List<IUndoableAction> undoActions, int iElementId, string stMemberPath, string stValue)
        {
            IVisualElem elem = editor.FindElementById(iElementId);
            if (elem == null)
                return;
            IVisualElemMember member = elem.GetVisualElemMember(stMemberPath);
            object oldValue = member != null ? member.Value : null;
            if (!Equals(oldValue, stValue))
            {
                undoActions.Add(new ChangeVisualElemMemberAction(editor, iElementId, stMemberPath, oldValue, stValue));
            }
        }
    }
}
