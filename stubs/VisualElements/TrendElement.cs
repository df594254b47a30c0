// Stand-in for the host's element library: the trend element (type "VisuFbElemTrend", element "Trend"), placed,
// sized and painted as the rectangle is. Its settings are its members by path, among them the instance names of the
// elements attached to it that the trend wizard writes; its diagram and recording are not drawn by this stand-in.
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    public class TrendElement : RectangleElement, IVisualElem8
    {
        public TrendElement()
            : base("VisuFbElemTrend", "Trend")
        {
        }

        /// <summary>A trend holds no elements of its own.</summary>
        public IVisualElemList GetSubElements()
        {
            return new VisualElemList();
        }

        /// <summary>The trend offers all it has on every target.</summary>
        public void SetTargetConstraints(IVisualElemTargetConstraint[] constraints)
        {
        }

        public bool SupportsText()
        {
            return false;
        }

        /// <summary>The trend takes no keys.</summary>
        public void HandleKeyboardEvent(bool bDown, Keys key, Keys modifiers, int x, int y)
        {
        }

        /// <summary>Modified with the mouse as the rectangle is; the change is the element's own, with no further undo actions.</summary>
        public IUndoableAction[] HandleMouse(Control editor, MessageType mtType, int x, int y, out bool bRequiredFurtherAction)
        {
            bRequiredFurtherAction = !HandleMouse(editor, mtType, x, y);
            return new IUndoableAction[0];
        }
    }
}
