// Stand-in for the host platform: what the property view tells a renderer about the cell it draws.
using System.Drawing;

namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewNodeDescription
    {
        object Value { get; }

        Rectangle Bounds { get; }

        Font Font { get; }

        Color ForeColor { get; }

        Color BackColor { get; }
    }
}
