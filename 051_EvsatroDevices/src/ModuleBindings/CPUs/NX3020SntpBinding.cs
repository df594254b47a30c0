/*
 * Binds NX3020 devices on connector Nexto.NX3020 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	[DeviceBind(typeof(NX3020), "DeviceIdentificationId", "")]
	[ConnectorBind("Nexto.NX3020")]
	public class NX3020SntpBinding : CommonSntpBinding
	{
	}
}
