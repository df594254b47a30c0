/*
 * Default log settings, with bounds on maximum file size and fixed header and record sizes.
 */
namespace Veltebex.PIDControl
{
	public class DefaultPIDLogParameters
    {
		public const int LogFileMaxSize = 1;
		public const bool LogEnabled = false;
		public const int LogSample = 1;

		public const uint MaximumLogFileMaxSize = 3072;
		public const byte HeaderSize = 56;
		public const byte RegisterSize = 16;
	}
}
