using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
	/// <summary>
	/// Id comes from ProfibusHelper; there are no members here, since the base class maps
	/// everything.
	/// </summary>
	[DeviceBindAttribute(typeof(ProfibusHelper),nameof(ProfibusHelper.NX5210DeviceId),"")]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.</summary>
	[ConnectorBindAttribute("Common.DP")]
	public class NX5210DpParametersBinding : CommonProfibusHeadsDpParametersBinding
	{
	}
}
