/*
 * Acts as the root of the UI Automation tree for a CompoundVisualEditor control. It anchors the
 * tree to the control's window handle, publishes fixed identifying properties and answers
 * selection pattern requests itself. It exposes one child, a VisualEditorUIAProvider for the
 * contained visual editor, from which the rest of the tree is built on demand. Hit testing by
 * point is not offered.
 */
using PELTELOR.ElreVia.Controls.Common;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Diagnostics;


namespace PELTELOR.ElreVia.VisualEditor
{
    internal class UIAProvider : AbstractFragmentRootProvider
    {
        private readonly CompoundVisualEditor _cve;

        /// <summary>
        /// The editor must not be null, because every later member reads through _cve.
        /// </summary>
        internal UIAProvider(CompoundVisualEditor cve)
        {
            System.Diagnostics.Debug.Assert(cve != null, "cve != null");            
            _cve = cve;

            // For explanations of UIA properties, see https://msdn.microsoft.com/en-us/library/ee671197%28v=vs.110%29.aspx?f=255&MSPPError=-2147217396
            AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
            AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "CompoundVisualEditor");
            AddStaticProperty(30107, "UI Automation Provider for CompoundVisualEditor"); // UIA_ProviderDescriptionPropertyId
            AddStaticProperty(AutomationElementIdentifiers.HelpTextProperty.Id, "CompoundVisualEditor is a control for editing visualizations");
            AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, "UIACompoundVisualEditor");
            AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
            AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
        }

        /// <summary>
        /// Descendant providers cast their fragment root to this type and use this property to
        /// reach the editor control for screen coordinate conversion.
        /// </summary>
        internal CompoundVisualEditor CompoundEditor
        {
            get
            {
                return _cve;
            }
        }

        protected override string GetName()
        {
            return "CompoundVisualEditor";
        }

        /// <summary>
        /// Selection pattern requests are answered with this object; every other pattern id is left
        /// to the base class.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if (patternId == SelectionPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return base.GetPatternProvider(patternId);
        }

        /// <summary>
        /// The native handle of the editor control ties this root to its host window.
        /// </summary>
        protected override IntPtr GetWindowHandle()
        {
            return _cve.Handle;
        }

        public override object GetPropertyValue(int propertyId)
        {
            return base.GetPropertyValue(propertyId);
        }

        /// <summary>
        /// A new child provider with id 0 is built on each call, so navigation does not reuse
        /// provider objects.
        /// </summary>
        protected override IRawElementProviderFragment GetFirstChild()
        {
            return new VisualEditorUIAProvider(_cve.VisualEditor, this, 0);
        }

        protected override IRawElementProviderFragment GetLastChild()
        {
            return GetFirstChild(); // Currently, VisualEditor is the only child
        }

        public override IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            // This would depend to much on implementation details of VisualEditor and should be provided by VisEd itself. So null is turned in as an indiacation that there is no support.
            return null;
        }
    }
}
