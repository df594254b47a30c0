/*
 * Declares what the XY chart curve view reports to its model after Initialize and the TreeNode
 * setter. Each call carries one user edit: variables, the axis to use, X and Y elements, chart
 * type, colors, line and point settings, bar type and reference curve. ECvControlPosition says
 * which control an edit belongs to, and IsCursPresent is the one query returning a bool.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;
using PELTELOR.ElreVia.VisualElem.XYChart.Utils;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Curve
{
	internal interface ICurveControlViewListener 
	{
		void Initialize();
		AbstractTreeTableNode TreeNode { set; }
		void LauchInputAssistant(IWin32Window owner, ECvControlPosition variable);
		void VariableChanged (string variableName, ECvControlPosition variable);
		void AxisToUseChanged (string axisToUse);
		void XElementChanged (string element);
		void YElementChanged (string element);
		void ChartChanged(EXYCurveChartType chartType);
		void UseColor(bool status, ECvControlPosition control);
		void StyleColorChanged(INamedStyleColor colorStyle, ECvControlPosition control);
		void LineTypeChanged(EXYCurveLineType lineType, ECvControlPosition control);
		void LineWidthChanged(Byte lineWidth, ECvControlPosition control);
		void LineStyleChanged(EPenStyle lineStyle, ECvControlPosition control);
		void PointTypeChanged(EXYPointType pointType, ECvControlPosition control);
		void ChartBarTypeChanged (EXYChartBarType barType);
		bool IsCursPresent();
		void RefCurveChanged (string curveToUse);
	}
}
