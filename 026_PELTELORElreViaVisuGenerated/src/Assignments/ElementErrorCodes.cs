using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.VisuGenerated.Assignments
{
	/// <summary>The error codes of an element whose values could not be read.</summary>
	static class ElementErrorCodes
	{
		/// <summary>The first code of the monitoring errors; each state of a watch without value adds its own.</summary>
		internal const uint MonitoringError = 0x100u;

		/// <summary>The code for a watch in that state; zero where the value was read.</summary>
		internal static uint GetMonitoringErrorCode(VarRefState eState)
		{
			return eState == VarRefState.Value ? 0u : MonitoringError + (uint)eState;
		}
	}
}
