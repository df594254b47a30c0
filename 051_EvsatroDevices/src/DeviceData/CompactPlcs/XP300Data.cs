/*
 * Gives the XP300 CPU its own type; all diagnostic, connector-type and verification behaviour
 * comes unchanged from BaseCompactCpuData.
 */
namespace Evsatro.Devices.DeviceData.CompactPlcs
{
	using System;
	using Evsatro.Devices.Configurations.Helpers;

	/// <summary>
	/// Represents a XP300 cpu.
	/// </summary>
	[Serializable]
	public class XP300Data : BaseCompactCpuData
	{
		public XP300Data()
		{

		}

		public XP300Data(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{

		}
	}
}
