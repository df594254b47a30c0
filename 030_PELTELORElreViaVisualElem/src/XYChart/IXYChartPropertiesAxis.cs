namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>One axis of an XY chart.</summary>
	public interface IXYChartPropertiesAxis
	{
		string AxisName { get; }

		EXYAxisPosition AxisPosition { get; }

		/// <summary>The user's variable of the axis structure; empty for a local one.</summary>
		string VariableAxis { get; }

		double MinValue { get; }

		double MaxValue { get; }

		bool Autoscale { get; }

		INamedStyleColor AxisColor { get; }

		EXYAxisBackgroundType BackgroundType { get; }

		INamedStyleColor BackgroundStyleColor { get; }

		int BackgroundAlphaColor { get; }

		IXYGradientViewEx BackgroundGradient { get; }

		string BackgroundImageID { get; }

		EXYBackgroundImageStyle BackgroundImageStyle { get; }

		bool BackgroundUseImageTranspColor { get; }

		INamedStyleColor BackgroundImageTranspColor { get; }

		string LabelID { get; }

		int LabelRotation { get; }

		IXYNamedFontDescription LabelFont { get; }

		bool LabelUseColor { get; }

		INamedStyleColor LabelColor { get; }

		/// <summary>The EXYAxisOption flags ORed together.</summary>
		int Options { get; }

		IXYChartPropertiesLevelLine[] LevelLines { get; }
	}
}
