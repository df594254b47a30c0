/*
 * Represents the visual editor as the single child of the compound editor's root node. It reports
 * the editor's on-screen bounds and a one-part runtime id. On each request it creates one
 * HierarchicalVisualElemListUIAProvider child, through which the visual elements are reached.
 */
using PELTELOR.ElreVia.Controls.Common;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;


namespace PELTELOR.ElreVia.VisualEditor
{
    internal class VisualEditorUIAProvider : AbstractFragmentProvider
    {
        private readonly VisualEditor _ve;
        private readonly int _id;
        
        /// <summary>
        /// The editor is passed as IVisualEditor but must be a VisualEditor, since the element list
        /// and the bounds need members of that class.
        /// </summary>
        internal VisualEditorUIAProvider(IVisualEditor ve, IRawElementProviderFragment fragmentParent, int id) :
            base(fragmentParent, fragmentParent.FragmentRoot)
        {
            System.Diagnostics.Debug.Assert(ve != null, "ve != null");
            _ve = ve as VisualEditor;
            System.Diagnostics.Debug.Assert(_ve != null, "_ve != null");
            _id = id;

            // For explanations of UIA properties, see https://msdn.microsoft.com/en-us/library/ee671197%28v=vs.110%29.aspx?f=255&MSPPError=-2147217396
            AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
            AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "VisualEditor");
            AddStaticProperty(30107, "UI Automation Provider for VisualEditor"); // UIA_ProviderDescriptionPropertyId
            AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, "UIAVisualEditor");
            AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
            AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
        }


        /// <summary>
        /// Bounds are in the editor control's client coordinates; RectangleToScreen moves them to
        /// screen coordinates, which UI Automation expects, before conversion to a WPF Rect.
        /// </summary>
        public override Rect BoundingRectangle
        {
            get
            {
                return UIAUtils.Rect(_ve.Control.RectangleToScreen(_ve.Bounds));
            }
        }

        /// <summary>
        /// Unlike the nodes below it, this id is not prefixed with the parent's id, so it is just
        /// [_id], for example [0].
        /// </summary>
        public override int[] GetRuntimeId()
        {
            return new int[] {_id};
        }
        
        /// <summary>
        /// Id 0 becomes the list's localId, giving the list the runtime id [_id, 0].
        /// </summary>
        protected override IRawElementProviderFragment GetFirstChild()
        {
            return new HierarchicalVisualElemListUIAProvider(_ve, this, 0);
        }

        protected override IRawElementProviderFragment GetLastChild()
        {
            return GetFirstChild(); // Currently, only one child (VisualElemList)
        }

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
