/*
 * Binds NX3030 devices on connector Nexto.NX3030 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	[DeviceBind(typeof(NX3030), "DeviceIdentificationId", "")]
	[ConnectorBind("Nexto.NX3030")]
	public class NX3030SntpBinding : CommonSntpBinding
	{
	}
}
