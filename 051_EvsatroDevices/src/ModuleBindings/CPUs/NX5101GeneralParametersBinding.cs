/*
 * Binds NX5101 devices on connector Nexto.NX5101 to the inherited
 * CommonModbusHeadGeneralParametersBinding, adding nothing of its own.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	[DeviceBind(typeof(ShapeControllers.Modules.NX5101), "DeviceIdentificationId", "")]
	[ConnectorBind("Nexto.NX5101")]
	public class NX5101GeneralParametersBinding : CommonModbusHeadGeneralParametersBinding
	{
	}
}
