using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>IO mapping binding
	/// <br />Device identification Id: 16777218(0x01000002)</summary>
	[IOMappingBindAttribute(16777218,2)]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ2001),nameof(NJ2001.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ2001MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// true: digital. Its second mapping value is 2, unlike the 1677722x values of the other
		/// 16777218 mappings.
		/// </summary>
		public bool IsDigital => true;
	}
}
