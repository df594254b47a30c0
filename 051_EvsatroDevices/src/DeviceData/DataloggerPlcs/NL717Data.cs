/*
 * Gives the NL717 CPU its own type; diagnostics and pre-compile task verification come unchanged
 * from BaseDataloggerCpuData.
 */
namespace Evsatro.Devices.DeviceData.DataloggerPlcs
{
	using System;
	using Evsatro.Devices.Configurations.Helpers;

	/// <summary>
	/// Represents a NL717 cpu.
	/// </summary>
	[Serializable]
	public class NL717Data : BaseDataloggerCpuData
	{
		public NL717Data()
		{

		}

		public NL717Data(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{

		}
	}
}
