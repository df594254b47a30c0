/*
 * Gives the XP350 CPU its own type; diagnostics and verification come unchanged from
 * BaseCompactCpuData.
 */
namespace Evsatro.Devices.DeviceData.CompactPlcs
{
	using System;
	using Evsatro.Devices.Configurations.Helpers;

	/// <summary>
	/// Represents a XP350 cpu.
	/// </summary>
	public class XP350Data : BaseCompactCpuData
	{
		public XP350Data()
		{

		}

		public XP350Data(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{

		}
	}
}
