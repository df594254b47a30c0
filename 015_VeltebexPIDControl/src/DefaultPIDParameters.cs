/*
 * Starting values for a new PID loop. PV raw 0 to 30000 scales to engineering 0 to 100, so raw
 * 15000 reads as 50. The loop starts in manual mode with reverse action and only proportional
 * action enabled, gain 1, and zero setpoint, bias and dead band.
 */
namespace Veltebex.PIDControl
{
	public class DefaultPIDParameters
    {
		public const string SpVarName = "";
		public const string PvVarName = "PV_VARIABLE_NAME";
		public const string MvVarName = "MV_VARIABLE_NAME";
		public const string PvEngUnit = "";
		public const double PvRawMin = 0.0;
		public const double PvRawMax = 30000.0;
		public const double PvEngMin = 0.0;
		public const double PvEngMax = 100.0;
		public const double MvRawMin = 0.0;
		public const double MvRawMax = 30000.0;
		/// <summary>
		/// 3.4028234663852886E+38 is the largest finite single-precision float, stored here as a
		/// double.
		/// </summary>
		public const double MaxEngAllowed = 3.4028234663852886E+38;
		public const double MinEngAllowed = -3.4028234663852886E+38;
		public const double MaxRawAllowed = 3.4028234663852886E+38;
		public const double MinRawAllowed = -3.4028234663852886E+38;
		/// <summary>
		/// Held in a byte, so it cannot go above 255.
		/// </summary>
		public const byte SampleTime = 100;
		public const int WatchDogTime = 1000;
		public const bool AutomaticTask = true;
		public const bool Direct = false;
		public const bool Manual = true;
		public const bool PAction = true;
		public const bool IAction = false;
		public const bool DAction = false;
		public const bool DerivPv = false;
		public const double Sp = 0.0;
		public const double Gp = 1.0;
		public const double Ti = 1.0;
		public const double Td = 1.0;
		public const double DeadBand = 0.0;
		public const double MaxVarMv = 0.0;
		public const double Bias = 0.0;
		/// <summary>
		/// These four bounds are percentages of their ranges.
		/// </summary>
		public const double MvAutoMin = 15;
		public const double MvAutoMax = 85.0;
		public const double PvAutoMin = 10.0;
		public const double PvAutoMax = 90.0;
	}
}
