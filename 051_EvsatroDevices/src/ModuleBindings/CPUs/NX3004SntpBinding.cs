/*
 * Binds NX3004 devices on connector Nexto.NX3004 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	[DeviceBind(typeof(NX3004), "DeviceIdentificationId", "")]
	[ConnectorBind("Nexto.NX3004")]
	public class NX3004SntpBinding : CommonSntpBinding
	{
	}
}
