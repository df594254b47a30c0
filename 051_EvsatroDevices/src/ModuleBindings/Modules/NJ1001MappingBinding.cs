using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>IO mapping binding
	/// <br />Device identification Id: 16777218(0x01000002)</summary>
	[IOMappingBindAttribute(16777218,16777223)]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ1001),nameof(NJ1001.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ1001MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// true: digital. Its pair 16777218, 16777223 is one above NJ1005's second value.
		/// </summary>
		public bool IsDigital => true;
	}
}
