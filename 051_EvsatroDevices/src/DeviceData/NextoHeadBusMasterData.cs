using System;
using System.Xml.Serialization;

namespace Evsatro.Devices.DeviceData
{
	/// <summary>
	/// Device data for NextoHB.
	/// </summary>
	[Serializable]
	public class NextoHeadBusMasterData : BaseBusMasterData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NextoHeadBusMasterData"/> class.
		/// </summary>
		public NextoHeadBusMasterData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextoHeadBusMasterData"/> class.
		/// </summary>
		/// <param name="uniqueId">Unique ID.</param>
		/// <param name="configuration">Configuration.</param>
		public NextoHeadBusMasterData(System.Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{
		}
	}
}
