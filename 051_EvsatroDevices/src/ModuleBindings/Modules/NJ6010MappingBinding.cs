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
	[DeviceBindAttribute(typeof(NJ6010),nameof(NJ6010.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6010MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// false: not digital. The pair 33554434, 16 matches NJ6011, and every instance reports the
		/// same constant.
		/// </summary>
		public bool IsDigital => false;
	}
}
