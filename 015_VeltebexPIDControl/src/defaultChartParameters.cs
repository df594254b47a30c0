/*
 * Default chart view: points shown and shift step, stored points, Y 0 to 100, and axis display
 * modes.
 */
namespace Veltebex.PIDControl
{
	public class DefaultChartParameters
    {
		public const byte PointsOnChart = 50;
		public const byte XDisplacement = 5;
		public const int MaxStoredPoints = 1000;
		public const double YMin = 0;
		public const double YMax = 100;
		public const double XMin = 0;
		public const byte AxisNormalDisplay = 0x00;
		public const byte AxisAutoFit = 0x01;
		public const byte AxisPersonalized = 0x02;
		public const byte ChartSampleTime = 100;
	}
}
