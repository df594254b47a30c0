using System;
using System.Xml.Serialization;

namespace Evsatro.Devices.DeviceData
{
	/// <summary>
	/// Device data for NextoXP.
	/// </summary>
	[Serializable]
	public class NextoXpBusMasterData : BaseBusMasterData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NextoXpBusMasterData"/> class.
		/// </summary>
		public NextoXpBusMasterData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextoXpBusMasterData"/> class.
		/// </summary>
		/// <param name="uniqueId">Unique ID.</param>
		/// <param name="configuration">Configuration.</param>
		public NextoXpBusMasterData(System.Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{
		}
	}
}
