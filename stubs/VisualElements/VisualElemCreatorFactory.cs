// Stand-in for the host's element library: the factory of element creators the visualisation editor asks for
// (adding an element of a type, the multiplier's copies). The library holds the rectangle element only.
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
            return new RectangleElementCreator(rectangle);
        }

        public IVisualElemCreator CreateInstance(string stIecTypeName)
        {
            if (!string.Equals(stIecTypeName, RectangleElement.TYPENAME, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The element library holds no element of type " + stIecTypeName + ".", "stIecTypeName");
            return new RectangleElementCreator(null);
        }
    }
}
