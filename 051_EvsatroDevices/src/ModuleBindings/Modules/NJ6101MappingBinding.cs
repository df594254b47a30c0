using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>IO mapping binding
	/// <br />Device identification Id: 16777218(0x01000002)</summary>
	[IOMappingBindAttribute(16777218,16777221)]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ6101),nameof(NJ6101.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6101MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// false: not digital. NJ6001 and NJ6005 use the same mapping pair 16777218, 16777221, so
		/// all three share it.
		/// </summary>
		public bool IsDigital => false;
	}
}
