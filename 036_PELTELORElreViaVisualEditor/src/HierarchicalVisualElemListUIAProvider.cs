/*
 * Exposes the current visual object's element list as one UI Automation node under the editor
 * node. The elements come from the editor's current visual object when the provider is built. The
 * inherited list logic turns them into VisualElemUIAProvider children, while this class supplies
 * fixed properties, the parent's screen area and an id extended from the parent's.
 */
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Collections.Generic;
using System.Linq;


namespace PELTELOR.ElreVia.VisualEditor
{
    internal class HierarchicalVisualElemListUIAProvider : AbstractElemListFragmentProvider
    {
        private readonly int _localId;

        /// <summary>
        /// localId is appended to the parent's runtime id to form this node's id; the elements are
        /// read through ElemsFromEd before the constructor body runs.
        /// </summary>
        internal HierarchicalVisualElemListUIAProvider(VisualEditor ve, IRawElementProviderFragment fragmentParent, int localId) :
            base(ElemsFromEd(ve), fragmentParent)
        {
            _localId = localId;
            // For explanations of UIA properties, see https://msdn.microsoft.com/en-us/library/ee671197%28v=vs.110%29.aspx?f=255&MSPPError=-2147217396
            AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
            AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "VisualElemList");
            AddStaticProperty(30107, "UI Automation Provider for VisualElemList"); // UIA_ProviderDescriptionPropertyId
            AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, "UIAVisualElemList");
            AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, false);
            AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
        }

        protected override string GetName()
        {
            return "VisualElemList";
        }

        public override object GetPropertyValue(int propertyId)
        {
            return base.GetPropertyValue(propertyId);
        }

        /// <summary>
        /// Needs a non-null editor whose CurrentVisualObject implements IVisualObject7; the asserts
        /// check this only in debug builds, and in release builds a mismatch leads to a
        /// NullReferenceException at GetVisualElems.
        /// </summary>
        private static IEnumerable<IVisualElem> ElemsFromEd(VisualEditor ve)
        {
            System.Diagnostics.Debug.Assert(ve != null, "ve != null");
            IVisualObject7 visObj = ve.CurrentVisualObject as IVisualObject7;
            System.Diagnostics.Debug.Assert(visObj != null, "vo != null");
            return visObj.GetVisualElems(EVisualElemType.notFern);
        }

        /// <summary>
        /// The list has no area of its own, so it reports the editor node's rectangle.
        /// </summary>
        public override Rect BoundingRectangle
        {
            get
            {
                return _fragmentParent.BoundingRectangle;
            }
        }

        /// <summary>
        /// For example, a parent id of [0] and localId 0 give [0, 0].
        /// </summary>
        public override int[] GetRuntimeId()
        {
            return UIAUtils.JoinIds(_fragmentParent.GetRuntimeId(), _localId);
        }
        
        protected override IRawElementProviderFragment GetFirstChild()
        {
            if (_elems.Any())
            {
                return new VisualElemUIAProvider(_elems.First(), this);
            }
            else
            {
                return null;
            }
        }

        protected override IRawElementProviderFragment GetLastChild()
        {
            if (_elems.Any())
            {
                return new VisualElemUIAProvider(_elems.Last(), this);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The list is the editor node's only child, so it has no siblings.
        /// </summary>
        protected override IRawElementProviderFragment GetNextSibling()
        {
            return null;
        }

        protected override IRawElementProviderFragment GetPreviousSibling()
        {
            return null;
        }
       
    }
}
