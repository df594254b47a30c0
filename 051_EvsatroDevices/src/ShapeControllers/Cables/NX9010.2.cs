/*
 * A serial cable device that supplies only a fixed name and description, relying on CableBase for
 * its data type and connection checks.
 */
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Configuration;
using Evsatro.Resources;
using DeviceConfiguration = Evsatro.Configuration.DeviceConfiguration;
using Nevron.Diagram;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// Serial Communication Cable
	/// </summary>
	public class NX9010 : CableBase
	{
		public NX9010()
			: base("NX9010", "RS-232/ RS-485 Nexto CPU (COM 1) to H Series IHM Cable")
		{
		}
	}
}
