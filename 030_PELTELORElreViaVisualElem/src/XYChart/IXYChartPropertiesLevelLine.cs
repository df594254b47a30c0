/*
 * Read-only settings of one level line, which an XY chart axis lists in its LevelLines: its value,
 * its line's pen, width and color, and its label's text, rotation, font and position.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>A level line drawn across an XY chart axis.</summary>
	public interface IXYChartPropertiesLevelLine
	{
		bool LineUseValue { get; }

		double LineValue { get; }

		EPenStyle LineStyle { get; }

		int LineWidth { get; }

		bool LineUseColor { get; }

		INamedStyleColor StyleColor { get; }

		string LabelID { get; }

		int LabelRotation { get; }

		IXYNamedFontDescription LabelFont { get; }

		EXYLvLLabelPosition LabelPosition { get; }
	}
}
