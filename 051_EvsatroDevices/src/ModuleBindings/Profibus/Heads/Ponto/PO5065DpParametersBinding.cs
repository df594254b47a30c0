using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Ponto
{
	/// <summary>
	/// Literal Id string, as for PO5064; every parameter comes from the common base class.
	/// </summary>
	[DeviceBindAttribute("0BB0 5065","")]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 0BB0 5065</summary>
	[ConnectorBindAttribute("Common.DP")]
	public class PO5065DpParametersBinding : CommonProfibusHeadsDpParametersBinding
	{
	}
}
