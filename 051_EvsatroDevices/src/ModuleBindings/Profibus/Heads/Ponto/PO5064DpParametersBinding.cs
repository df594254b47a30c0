using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Ponto
{
	/// <summary>
	/// Literal Id string; all parameter mapping is inherited from
	/// CommonProfibusHeadsDpParametersBinding.
	/// </summary>
	[DeviceBindAttribute("0BAF 5064","")]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 0BAF 5064</summary>
	[ConnectorBindAttribute("Common.DP")]
	public class PO5064DpParametersBinding : CommonProfibusHeadsDpParametersBinding
	{
	}
}
