/*
 * A rectangle shape whose Variable property turns the current rectangle into a
 * VisuElems.VisuFbRectangleShape variable declaration with corner-point initialization text.
 */
using PELTELOR.ElreVia.Core.Components;
using System.Drawing;

namespace PELTELOR.ElreVia.VisualPaintCommands.Shapes
{
    [TypeGuid("{76977435-65DE-41D9-86CB-800B7FE1B37D}")]
    public sealed class RectangleShape : AbstractShape, IShape, IRectangularShape
    {
        private Rectangle _rectangle;

        public RectangleShape() 
        { }

        internal RectangleShape(Rectangle rectangle) 
        {
            _rectangle = rectangle;
        }

        public override IShapeVariableToDeclare Variable
        {
            get
            {
                // The name is rebuilt on every get from the inherited unique index, so index 3
                // gives s_rect3.
                string stVariableName = string.Format("s_rect{0}", _iUniqueIndex);
                // Uses the right and bottom edges, not width and height: Rectangle(10, 20, 30, 40)
                // gives top-left (10, 20) and bottom-right (40, 60).
                string stInitialization = string.Format("(m_ptTopLeft := (iX := {0}, iY := {1}), m_ptBottomRight := (iX := {2}, iY := {3}));", _rectangle.Left, _rectangle.Top, _rectangle.Right, _rectangle.Bottom);
                return new VariableToDeclare(stVariableName, "VisuElems.VisuFbRectangleShape", stInitialization);
            }
        }

        public Rectangle Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }
    }
}
