// Stand-in for the host platform's plot library: an axis system and a graph of a plot with their
// configurations, and the subdivisions of an axis.
using System.Drawing;

namespace PELTELOR.ElreVia._PlotLib
{
    public class AxisSystemInterface
    {
        private readonly AxisSystemConfigClass _properties;

        public AxisSystemInterface(AxisSystemConfigClass properties)
        {
            _properties = properties;
        }

        public AxisSystemConfigClass GetProperties() => _properties;
    }

    public class GraphInterface
    {
        private readonly GraphTypeConfigClass _properties;

        public GraphInterface(GraphTypeConfigClass properties)
        {
            _properties = properties;
        }

        public GraphTypeConfigClass GetProperties() => _properties;
    }

    public class AxisSystemConfigClass
    {
        public SubDivisionConfigClass[] psubX = new SubDivisionConfigClass[0];
        public SubDivisionConfigClass[] psubY = new SubDivisionConfigClass[0];
        public string stDescriptionXText;
        public string stDescriptionYText;
        public Pen pPen;
        public Point pDirection;
        public Point pPosition;
        public object[] XFrontiers;
        public object[] YFrontiers;
        public int nPaintArrow;
        public int nArrowSize;
        public int nDescriptionXStyle;
        public int nDescriptionYStyle;
        public int nForceFrontiers;
    }

    public class GraphTypeConfigClass
    {
        public Pen pPen;
        public Pen pMaximumWarningPen;
        public Pen pMinimumWarningPen;
        public object oMaximumWarning;
        public object oMinimumWarning;
        public string stTypeName;
        public int nLabeled;
        public int nType;
    }

    public class SubDivisionConfigClass
    {
        public float fDistance;
        public float fDivision;
        public int nSize;
        public int nLabelAlignmentType;
        public int nTypeOfLabel;
        public bool bGrid;
        public Point pDirection;
        public Pen pGridPen;
        public Pen pPen;
        public Font fLabelFont;
        public SolidBrush bLabelColor;
    }
}
