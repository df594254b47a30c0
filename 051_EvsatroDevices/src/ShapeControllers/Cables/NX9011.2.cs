/*
 * A serial cable device with a fixed name and description and no behaviour of its own beyond
 * CableBase.
 */
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Configuration;
using Nevron.Diagram;
using DeviceConfiguration = Evsatro.Configuration.DeviceConfiguration;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// Serial Communication Cable
	/// </summary>
	public class NX9011 : CableBase
	{
		public NX9011()
			: base("NX9011", "DB-9 to No Connector Termination Cable")
		{
		}
	}
}
