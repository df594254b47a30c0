/*
 * Gives the XP315 CPU its own type; diagnostics, connector type and pre-compile verification are
 * inherited unchanged from BaseCompactCpuData.
 */
namespace Evsatro.Devices.DeviceData.CompactPlcs
{
	using System;
	using Evsatro.Devices.Configurations.Helpers;

	/// <summary>
	/// Represents a XP315 cpu.
	/// </summary>
	[Serializable]
	public class XP315Data : BaseCompactCpuData
	{
		public XP315Data()
		{

		}

		public XP315Data(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{

		}
	}
}
