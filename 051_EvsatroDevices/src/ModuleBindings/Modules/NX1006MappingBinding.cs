using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>IO mapping binding
	/// <br />Device identification Id: 33554434(0x02000002)</summary>
	[IOMappingBindAttribute(33554434,1)]
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 33554434</summary>
	[DeviceBindAttribute(typeof(NX1006),nameof(NX1006.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NX1006MappingBinding : IOMappingAbstract, IIoSimulator
	{
		/// <summary>
		/// IIoSimulator flag; true marks this module as digital. Its mapping pair is 33554434 with
		/// 1, not the 16 used by NJ6011 and NJ6010.
		/// </summary>
		public bool IsDigital => true;
	}
}
