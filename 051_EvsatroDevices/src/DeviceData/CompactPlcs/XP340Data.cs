/*
 * Gives the XP340 CPU its own type; every diagnostic and verification member is inherited
 * unchanged from BaseCompactCpuData.
 */
namespace Evsatro.Devices.DeviceData.CompactPlcs
{
	using System;
	using Evsatro.Devices.Configurations.Helpers;

	/// <summary>
	/// Represents a XP340 cpu.
	/// </summary>
	[Serializable]
	public class XP340Data : BaseCompactCpuData
	{
		public XP340Data()
		{ 

		}

		public XP340Data(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{

		}
	}
}
