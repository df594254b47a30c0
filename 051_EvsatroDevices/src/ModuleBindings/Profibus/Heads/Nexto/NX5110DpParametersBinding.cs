using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
	/// <summary>
	/// As with the other heads, only the Id differs, and it is taken from ProfibusHelper.
	/// </summary>
	[DeviceBindAttribute(typeof(ProfibusHelper),nameof(ProfibusHelper.NX5110DeviceId),"")]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.</summary>
	[ConnectorBindAttribute("Common.DP")]
	public class NX5110DpParametersBinding : CommonProfibusHeadsDpParametersBinding
	{
	}
}
