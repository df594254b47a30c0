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
	[DeviceBindAttribute(typeof(NJ6005),nameof(NJ6005.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6005MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// false: not digital, even though this module also has output types. The flag is a
		/// constant, so every instance reports the same.
		/// </summary>
		public bool IsDigital => false;
	}
}
