/*
 * A serial cable device defined only by its fixed name and description; connection checks and data
 * handling come from CableBase unchanged.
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
	public class NX9009 : CableBase
	{
		public NX9009()
			: base("NX9009", "RS-232 Nexto CPU (COM 1) to Generic Device Modules (Female) Cable")
        {
        }
	}
}
