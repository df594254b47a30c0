using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ6101),nameof(NJ6101.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6101ParametersBinding : IDeviceBinding
	{
		/// <summary>Output 10</summary>
		[ParameterBindAttribute(0x61001000,"Value")]
		public OutputTypeEnumNJ6101 Output10Type { get; set; }
		/// <summary>Output 11</summary>
		[ParameterBindAttribute(0x61001001,"Value")]
		public OutputTypeEnumNJ6101 Output11Type { get; set; }
		/// <summary>Output 12</summary>
		[ParameterBindAttribute(0x61001002,"Value")]
		public OutputTypeEnumNJ6101 Output12Type { get; set; }
		/// <summary>Output 13</summary>
		[ParameterBindAttribute(0x61001003,"Value")]
		public OutputTypeEnumNJ6101 Output13Type { get; set; }
		
		/// <summary>
		/// Output1k binds 0x61001000 + k, so Output13 is at 0x61001003. Null until SetDeviceBinding
		/// runs; only that method writes it.
		/// </summary>
		public IMetaObject MetaObject { get; private set; }
		/// <summary>
		/// Stores the meta object as given, with no null check, and replaces any earlier one.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}
	}
}
