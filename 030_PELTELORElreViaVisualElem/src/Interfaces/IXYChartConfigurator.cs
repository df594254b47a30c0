using System.Collections;
using PELTELOR.ElreVia.VisualElem.XYChart;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The XY chart's configuration: the source positions of its editor fields and the types a
    /// variable may have at each of them.
    /// </summary>
    public interface IXYChartConfigurator
    {
        /// <summary>The element-specific position of a field of the chart (index 0) or of its n-th entry.</summary>
        ushort CalculatePosition(EXYCodeGenPosition position, int index);

        ushort CalculatePositionForCurve(EXYCodeGenPosition position, int curve);

        ushort CalculatePositionForAxis(EXYCodeGenPosition position, int axis);

        /// <summary>Adds the type names a variable at the position may have; false where any type goes.</summary>
        bool GetVariableTypes(EXYCodeGenPosition position, ArrayList types);

        /// <summary>Whether the element-specific position is one of the chart's configuration fields.</summary>
        bool IsInConfigPage(ushort nPosition);
    }
}
