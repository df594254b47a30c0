using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>IO mapping binding
	/// <br />Device identification Id: 33554434(0x02000002)</summary>
	[IOMappingBindAttribute(33554434,16)]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 33554434</summary>
	[DeviceBindAttribute(typeof(NJ6011),nameof(NJ6011.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6011MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// false: not digital. Same mapping pair 33554434, 16 as NJ6010, while the device Id is
		/// read from NJ6011 itself.
		/// </summary>
		public bool IsDigital => false;
	}
}
