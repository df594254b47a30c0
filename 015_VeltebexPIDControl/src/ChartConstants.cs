/*
 * Fixed settings for the process chart: three series indexed Sp, Pv and Mv, bounds on stored
 * points and sample time, axis formats and titles, zoom steps, and shift flags for mouse and
 * buttons.
 */
namespace Veltebex.PIDControl
{
	public class ChartConstants
    {
		public const bool Enabled = true;
		public const bool Disabled = false;
		public const bool Cycle = true;
		/// <summary>
		/// Matches the three series indices Sp, Pv and Mv, which run 0 to 2.
		/// </summary>
		public const byte SeriesNumber = 3;
		public const short ClearedPoint = -10;
		public const byte Sp = 0x00;
		public const byte Pv = 0x01;
		public const byte Mv = 0x02;

		public const double XMinCleared = 0.0;
		public const byte AxisXDecimalPoints = 3;
		/// <summary>
		/// Stored-point settings are kept between these two bounds.
		/// </summary>
		public const int MinimumStoredPoints = 100;
		public const int MaximumStoredPoints = 10800;
		public const int MinimumChartSampleTime = 100;
		public const int ZoomExit = 0;
		public const int ZoomStep = 1;
		
		public const string AxisXTimeFormat = "0.00";
		public const string AxisXCycleFormat = "0";
		public const string AxisYFormat = "#";
		public const string FileType = "csv files (*.csv)|*.csv";
		public const string AxisXTimeTitle = "Time (s)";
		public const string AxisXCycleTitle = "Execution Cycle";
		public const bool MouseShift = false;
		public const bool ButtonsShift = true;
	}
}
