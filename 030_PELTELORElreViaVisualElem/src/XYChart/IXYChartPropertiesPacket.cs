namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The configuration of one XY chart element: its background, cursors, grid, update and its
	/// axes and curves, as the configuration dialog edits it and the code generation reads it.
	/// </summary>
	public interface IXYChartPropertiesPacket
	{
		/// <summary>The user's variable of the element structure; empty for a local one.</summary>
		string VariableElement { get; }

		EXYUpdateType UpdateType { get; }

		string VariableUpdate { get; }

		string AutoUpdEnaVariable { get; }

		EXYBackgroundType BackgroundType { get; }

		INamedStyleColor BackgroundStyleColor { get; }

		INamedStyleColor BackgroundStyleSecondColor { get; }

		int BackgroundAlphaColor { get; }

		IXYGradientViewEx BackgroundGradient { get; }

		string BackgroundImageID { get; }

		EXYBackgroundImageStyle BackgroundImageStyle { get; }

		bool BackgroundUseImageTranspColor { get; }

		INamedStyleColor BackgroundImageTranspColor { get; }

		ECursorTypes MainCursorType { get; }

		EPenStyle MainCursorLine { get; }

		INamedStyleColor MainCursorStyleColor { get; }

		string MainCursorPosVariable { get; }

		EPenStyle SecondCursorLine { get; }

		INamedStyleColor SecondCursorStyleColor { get; }

		EGridTypes GridType { get; }

		EPenStyle GridLine { get; }

		INamedStyleColor GridStyleColor { get; }

		EZeroLineTypes ZeroType { get; }

		EPenStyle ZeroLineStyle { get; }

		int ZeroLineWidth { get; }

		INamedStyleColor ZeroStyleColor { get; }

		IXYChartPropertiesAxis[] Axes { get; }

		IXYChartPropertiesCurve[] Curves { get; }
	}
}
