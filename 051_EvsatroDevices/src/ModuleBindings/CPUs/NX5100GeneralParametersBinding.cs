/*
 * Binds NX5100 devices on connector Nexto.NX5100 to the inherited
 * CommonModbusHeadGeneralParametersBinding, adding nothing of its own.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	[DeviceBind(typeof(ShapeControllers.Modules.NX5100), "DeviceIdentificationId", "")]
	[ConnectorBind("Nexto.NX5100")]
	public class NX5100GeneralParametersBinding : CommonModbusHeadGeneralParametersBinding
	{
	}
}
