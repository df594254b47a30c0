using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Provides "global" measurement functionality
	/// </summary>
	public static class MyMeasurement
	{
		/// <summary>
		/// Timer instance for measurement
		/// </summary>
		public static MeasurementTimer Timer = new MeasurementTimer();
	}
}
