using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers (the input event helper in VisuInputConfigurationWrapper.cs): the property view's
    /// editor of a configured input action's node (the node is read-only; its actions are edited with the event's
    /// input configuration), and the name and description the node shows for the action.
    /// </summary>
    [TypeGuid("{8E3B0C52-6D1F-4A7B-9E25-3C4D5F6A7B81}")]
    public class GenericInputActionTreeTableViewEditor : IPropertyViewEditor
    {
        /// <summary>The type GUID of this class (the node's editor GUID; chosen here: no file gives it).</summary>
        public static Guid Guid
        {
            get { return ((TypeGuidAttribute)MethodBase.GetCurrentMethod().DeclaringType.GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid; }
        }

        /// <summary>The name of the kind of the action: its factory's name (the factory creating actions of its
        /// class), else the name of the action's class.</summary>
        public static string GetActionName(IInputAction action)
        {
            IInputActionFactory factory = FactoryOf(action, APEnvironment.CreateInputActionFactories());
            return factory != null ? factory.Name : action.GetType().Name;
        }

        /// <summary>The factory of the ones given that creates actions of the action's class, or null.</summary>
        internal static IInputActionFactory FactoryOf(IInputAction action, System.Collections.Generic.IEnumerable<IInputActionFactory> factories)
        {
            foreach (IInputActionFactory factory in factories)
            {
                IInputActionCreator creator = factory as IInputActionCreator;
                if (creator != null && creator.GetActionType() == action.GetType())
                    return factory;
            }
            return null;
        }

        /// <summary>What the action does, as its text gives it.</summary>
        public static string GetActionDescription(IInputAction action)
        {
            return action.ToString() ?? string.Empty;
        }
    }

    /// <summary>Makes the editor of a configured input action's node.</summary>
    public class GenericInputActionEditorFactory : IPropertyViewEditorFactory
    {
        public IPropertyViewEditor CreatePropertyViewEditor(Guid guid)
        {
            return new GenericInputActionTreeTableViewEditor();
        }
    }

    /// <summary>Draws a configured input action's cell as the action's text.</summary>
    [TypeGuid("{2C7A9D14-5B3E-4F60-8A1D-7E9B0C2D4F36}")]
    public class GenericInputActionTreeTableViewRenderer : IPropertyViewRenderer
    {
        /// <summary>The type GUID of this class (the node's renderer GUID; chosen here: no file gives it).</summary>
        public static Guid Guid
        {
            get { return ((TypeGuidAttribute)MethodBase.GetCurrentMethod().DeclaringType.GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid; }
        }

        public void DrawCell(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g)
        {
            TextRenderer.DrawText(g, GetStringRepresentation(nodeDescription, nColumnIndex), nodeDescription.Font, nodeDescription.Bounds, nodeDescription.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public Rectangle GetEditableArea(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g)
        {
            return nodeDescription.Bounds;
        }

        public int GetPreferredWidth(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g)
        {
            return TextRenderer.MeasureText(g, GetStringRepresentation(nodeDescription, nColumnIndex), nodeDescription.Font).Width;
        }

        public string GetStringRepresentation(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
        {
            InputActionData data = nodeDescription.Value as InputActionData;
            return data == null ? string.Empty : GenericInputActionTreeTableViewEditor.GetActionDescription(data.InputAction);
        }
    }

    /// <summary>Makes the renderer of a configured input action's cell.</summary>
    public class GenericInputActionRendererFactory : IPropertyViewRendererFactory
    {
        public IPropertyViewRenderer CreatePropertyViewRenderer(Guid guid)
        {
            return new GenericInputActionTreeTableViewRenderer();
        }
    }
}
