/*
 * Holds the settings of one XY chart axis together with its level lines and their fonts. Lines and
 * fonts sit in two independent lists read by index, so a line and its font match only if both were
 * added in the same order.
 */
using System.Collections;
using PELTELOR.ElreVia.VisuInterfaceExtensions.XYChart;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.XYChart
{
	public class XYChartAxis
	{
		private IXYChartVisuStructAxis _struAxis;
		public IXYChartVisuStructAxis StruAxis
		{
			get { return _struAxis; }
			set { _struAxis = value; }
		}

		private IXYChartFont _font;
		public IXYChartFont Font
		{
			get { return _font; }
			set { _font = value; }
		}

		/// <summary>
		/// Declared ArrayList, but AddLvl only ever adds IXYChartVisuStructLevelLine, so the cast
		/// in GetLineLevelStruct holds.
		/// </summary>
		private ArrayList _lvLine = new ArrayList();

		private ArrayList _lvLineFont = new ArrayList();

		public void AddLvl(IXYChartVisuStructLevelLine lvLine)
		{
			_lvLine.Add(lvLine);
		}

		public void AddLvlFont(IXYChartFont lvLineFont)
		{
			_lvLineFont.Add(lvLineFont);
		}

		public IXYChartVisuStructLevelLine GetLineLevelStruct(int iWhich)
		{
			IXYChartVisuStructLevelLine levelLineVisuElemStructClr = null;

			// With three lines added, iWhich 2 returns the third one, while 3 or -1 returns null
			// instead of throwing.
			if (iWhich >= 0 && iWhich < _lvLine.Count)
			{
				levelLineVisuElemStructClr = (IXYChartVisuStructLevelLine)_lvLine[iWhich];
			}

			return levelLineVisuElemStructClr;
		}

		public IXYChartFont GetLineLevelFont(int iWhich)
		{
			IXYChartFont fontClr = null;

			if (iWhich >= 0 && iWhich < _lvLineFont.Count)
			{
				fontClr = (IXYChartFont)_lvLineFont[iWhich];
			}

			return fontClr;
		}
	}
}
