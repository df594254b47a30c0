/*
 * Holds fixed identifier strings for plot, axis-system, line-graph, graph-type, static-position
 * and X/Y subdivision members, so callers refer to one constant instead of repeating literals. The
 * class is abstract and declares nothing but these constants.
 */
using System;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.VisualElem;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
    public abstract class VariableNames
    {
        public const string PlotLib = "m_plotLib";

        public const string AxisSystem = "axisSystem";

        public const string AxisSystemConfig = "axisSystemConfig";

        public const string LineGraph = "arrLineGraph";

        public const string GraphTypeConfig = "arrGraphTypeConfig";

        public const string StaticPosition = "m_StaticPosition";

        public const string SubDivisionVectorX = "subDivX";

        public const string SubDivisionVectorY = "subDivY";
    }
}
