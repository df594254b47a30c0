// Stand-in for the host's element library: the factory of element creators the visualisation editor asks for
// (adding an element of a type, the multiplier's copies, the trend wizard's elements). The library holds the rectangle
// element and the elements that work on a trend (date range selector, time selector, legend), placed as the rectangle is.
using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    [TypeGuid("{c089b9cc-f170-4570-8ec0-f6acf1116d4c}")]
    public class VisualElemCreatorFactory : IVisualElemCreatorFactory
    {
        public IVisualElemCreator CreateInstance(IVisualElem template)
        {
            RectangleElement rectangle = template as RectangleElement;
            if (rectangle == null)
                throw new ArgumentException("The element library cannot copy an element of type " + (template == null ? "null" : template.TypeName) + ".", "template");
            return Create(rectangle.TypeName, rectangle);
        }

        public IVisualElemCreator CreateInstance(string stIecTypeName)
        {
            return Create(stIecTypeName, null);
        }

        /// <summary>The creator of the type's elements, copies of the template where one is given.</summary>
        private static IVisualElemCreator Create(string stIecTypeName, RectangleElement template)
        {
            if (string.Equals(stIecTypeName, RectangleElement.TYPENAME, StringComparison.OrdinalIgnoreCase))
                return new RectangleElementCreator(template);
            if (string.Equals(stIecTypeName, DateRangeSelectorCreator.TYPENAME, StringComparison.OrdinalIgnoreCase))
                return new DateRangeSelectorCreator(template);
            if (string.Equals(stIecTypeName, TimeSelectorCreator.TYPENAME, StringComparison.OrdinalIgnoreCase))
                return new TimeSelectorCreator(template);
            if (string.Equals(stIecTypeName, LegendDisplayerCreator.TYPENAME, StringComparison.OrdinalIgnoreCase))
                return new LegendDisplayerCreator(template);
            throw new ArgumentException("The element library holds no element of type " + stIecTypeName + ".", "stIecTypeName");
        }
    }
}
