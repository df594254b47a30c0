namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>One curve of an XY chart: its look and the arrays its points come from.</summary>
	public interface IXYChartPropertiesCurve
	{
		string CurveName { get; }

		/// <summary>The name of the axis the curve is drawn against.</summary>
		string AxisToUse { get; }

		/// <summary>The user's variable of the curve structure; empty for a local one.</summary>
		string CurveVariable { get; }

		EXYCurveChartType ChartType { get; }

		bool ChartUseLineColor { get; }

		INamedStyleColor ChartLineStyleColor { get; }

		EXYCurveLineType ChartLineLineType { get; }

		int ChartLineLineWidth { get; }

		EPenStyle ChartLineLineStyle { get; }

		EXYPointType ChartLinePointType { get; }

		EXYChartBarType ChartBarType { get; }

		INamedStyleColor ChartBarStyleColorMain { get; }

		INamedStyleColor ChartBarStyleColorAlt { get; }

		INamedStyleColor ChartBarStyleColorBorder { get; }

		int Priority { get; }

		int HeapSize { get; }

		string ReferenceCurveToUse { get; }

		INamedStyleColor ReferenceCurveColor { get; }

		/// <summary>The array variable of the X values.</summary>
		string DataXVariable { get; }

		/// <summary>The array's element the values are read from, with its indices (a '[' marks two dimensions).</summary>
		string DataXVariableElement { get; }

		/// <summary>The type of the array's elements.</summary>
		string DataXVariableBaseType { get; }

		/// <summary>The number of the array's dimensions.</summary>
		int ArrayDimX { get; }

		int LowerBorderX1 { get; }

		int UpperBorderX1 { get; }

		int LowerBorderX2 { get; }

		int UpperBorderX2 { get; }

		string DataYVariable { get; }

		string DataYVariableElement { get; }

		string DataYVariableBaseType { get; }

		int ArrayDimY { get; }

		int LowerBorderY1 { get; }

		int UpperBorderY1 { get; }

		int LowerBorderY2 { get; }

		int UpperBorderY2 { get; }

		string ValueVariable { get; }
	}
}
