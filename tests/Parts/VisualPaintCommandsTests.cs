/*
 * Checks the variable that a rectangle shape declares once Initialize(3) has run: the index goes
 * into the name, and the initializer gives the corners, with bottom-right as top-left plus size
 * (10+30=40, 20+40=60).
 */
using System.Drawing;
using PELTELOR.ElreVia.VisualPaintCommands.Shapes;
using Xunit;

namespace Tests.Parts
{
    public class VisualPaintCommandsTests
    {
        [Fact]
        public void RectangleShapeDeclaresItsVariable()
        {
            IRectangularShape rectangular = new RectangleShape();
            rectangular.Rectangle = new Rectangle(10, 20, 30, 40);
            var shape = (IShape)rectangular;
            shape.Initialize(3);

            var variable = shape.Variable;
            Assert.Equal("s_rect3", variable.VariableName);
            Assert.Equal("VisuElems.VisuFbRectangleShape", variable.Type);
            Assert.Equal("(m_ptTopLeft := (iX := 10, iY := 20), m_ptBottomRight := (iX := 40, iY := 60));", variable.Initialization);
            Assert.Null(shape.OptionalHelperVariable);
        }
    }
}
