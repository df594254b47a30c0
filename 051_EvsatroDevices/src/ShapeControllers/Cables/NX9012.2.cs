/*
 * A serial cable device that passes a fixed name and description to CableBase and adds no other
 * behaviour.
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
	public class NX9012 : CableBase
	{
		public NX9012()
			: base("NX9012", "DB-25 to No Connector Termination Cable")
		{
        }
    }
}
