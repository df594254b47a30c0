/*
 * A serial cable device with a fixed name and description; it adds no data type or connection rule
 * beyond CableBase.
 */
using Evsatro.Configuration;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Nevron.Diagram;
using DeviceConfiguration = Evsatro.Configuration.DeviceConfiguration;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// Serial Communication Cable
	/// </summary>
	public class NX9008 : CableBase
	{
		public NX9008()
			: base("NX9008", "RS-232 Nexto CPU (COM 1) to IBM PC (male) Cable")
		{
		}
	}
}
