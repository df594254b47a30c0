using System.Drawing;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier.VisualElemPositionAccessor
{
    /// <summary>
    /// Written from its callers: the position accessor for a creator whose element the multiplier
    /// can move (a rectangular element with a centre); null for others, which disables the command.
    /// </summary>
    internal static class VisualElemPositionAccessorFactory
    {
        internal static IVisualElemPositionAccessor CreateInstance(IVisualElemCreator creator)
        {
            IRectangularElementCreator rectangularCreator = creator as IRectangularElementCreator;
            return rectangularCreator != null ? new RectangularElementPositionAccessor(rectangularCreator) : null;
        }

        /// <summary>The rectangle and centre are the creator's position and centre.</summary>
        private sealed class RectangularElementPositionAccessor : IVisualElemPositionAccessor
        {
            private readonly IRectangularElementCreator _creator;

            internal RectangularElementPositionAccessor(IRectangularElementCreator creator)
            {
                _creator = creator;
            }

            public Rectangle SurroundingRectangle
            {
                get { return _creator.Position; }
                set { _creator.Position = value; }
            }

            public Point Center
            {
                get { return _creator.Center; }
                set { _creator.Center = value; }
            }
        }
    }
}
