using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
	/// <summary>
	/// Id is read from ProfibusHelper by name, so renaming that member breaks this at compile time.
	/// </summary>
	[DeviceBindAttribute(typeof(ProfibusHelper),nameof(ProfibusHelper.NX5110NJDeviceId),"")]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.</summary>
	[ConnectorBindAttribute("Common.DP")]
	public class NX5110NJDpParametersBinding : CommonProfibusHeadsDpParametersBinding
	{
	}
}
