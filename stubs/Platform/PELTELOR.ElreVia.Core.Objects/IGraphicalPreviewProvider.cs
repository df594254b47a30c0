// Stand-in for the host platform: an object that paints a preview of itself (the host shows it in its object
// lists and tool tips).
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IGraphicalPreviewProvider
    {
        void Paint(Graphics g, Rectangle rect);
    }
}
