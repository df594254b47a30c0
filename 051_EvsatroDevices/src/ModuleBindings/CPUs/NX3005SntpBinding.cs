/*
 * Binds NX3005 devices on connector Nexto.NX3005 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	[DeviceBind(typeof(NX3005), "DeviceIdentificationId", "")]
	[ConnectorBind("Nexto.NX3005")]
	public class NX3005SntpBinding : CommonSntpBinding
	{
	}
}
