using Evsatro.Devices.DeviceData.DevicesBase;
using NetExtensions;

namespace Evsatro.Devices.DeviceData
{
	/// <summary>
	/// RackPosition extension methods.
	/// </summary>
	public static class RackPositionExtension
	{
		/// <summary>
		/// Calculates Cytatro-Slave address from rack position.
		/// </summary>
		/// <param name="rackPosition">InstrumentRackPosition instance.</param>
		/// <returns>Integer value of CYTATRO-Slave address.</returns>
		public static int GetCytatroSlaveAddress(this IRackPosition rackPosition)
		{
			rackPosition.RequireArgNotNull(nameof(rackPosition));

			// The rack number goes in the high byte and the slot in the low byte. Rack 2, slot 5
			// gives 512 + 5 = 517.
			return (rackPosition.RackNum << 8) + rackPosition.RackSlot;
		}
	}
}
