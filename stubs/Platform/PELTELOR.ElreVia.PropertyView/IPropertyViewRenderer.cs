// Stand-in for the host platform: draws the value cell of a property in the property view.
using System.Drawing;

namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewRenderer
    {
        void DrawCell(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g);

        Rectangle GetEditableArea(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g);

        int GetPreferredWidth(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g);

        string GetStringRepresentation(IPropertyViewNodeDescription nodeDescription, int nColumnIndex);
    }
}
