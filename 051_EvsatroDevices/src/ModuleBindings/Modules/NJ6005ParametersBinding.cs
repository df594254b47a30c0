using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ6005),nameof(NJ6005.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6005ParametersBinding : IDeviceBinding
	{
		/// <summary>Input 00</summary>
		[ParameterBindAttribute(0x61001000,"Value")]
		public InputTypeEnumNextoJet2 Input00Type { get; set; }
		/// <summary>Input 00 DigitalFilter</summary>
		[ParameterBindAttribute(0x61001001,"Value")]
		public DigitalFilterEnum Input00DigitalFilter { get; set; }
		/// <summary>Input 00 OpenCircuitValue */</summary>
		[ParameterBindAttribute(0x61001010,"Value")]
		public OpenCircuitEnum2 Input00OpenCircuitValue { get; set; }
		/// <summary>Input 01</summary>
		[ParameterBindAttribute(0x61001002,"Value")]
		public InputTypeEnumNextoJet2 Input01Type { get; set; }
		/// <summary>Input 01 Digital filter</summary>
		[ParameterBindAttribute(0x61001003,"Value")]
		public DigitalFilterEnum Input01DigitalFilter { get; set; }
		/// <summary>Input 01 OpenCircuitValue */</summary>
		[ParameterBindAttribute(0x61001011,"Value")]
		public OpenCircuitEnum2 Input01OpenCircuitValue { get; set; }
		/// <summary>Input 02</summary>
		[ParameterBindAttribute(0x61001004,"Value")]
		public InputTypeEnumNextoJet2 Input02Type { get; set; }
		/// <summary>Input 02 digital filter */</summary>
		[ParameterBindAttribute(0x61001005,"Value")]
		public DigitalFilterEnum Input02DigitalFilter { get; set; }
		/// <summary>Input 02 Open circuit value */</summary>
		[ParameterBindAttribute(0x61001012,"Value")]
		public OpenCircuitEnum2 Input02OpenCircuitValue { get; set; }
		/// <summary>Input 03</summary>
		[ParameterBindAttribute(0x61001006,"Value")]
		public InputTypeEnumNextoJet2 Input03Type { get; set; }
		/// <summary>Input 03 digital filter</summary>
		[ParameterBindAttribute(0x61001007,"Value")]
		public DigitalFilterEnum Input03DigitalFilter { get; set; }
		/// <summary>Input 03 Open circuit value */</summary>
		[ParameterBindAttribute(0x61001013,"Value")]
		public OpenCircuitEnum2 Input03OpenCircuitValue { get; set; }
		/// <summary>Input 04</summary>
		[ParameterBindAttribute(0x61001008,"Value")]
		public InputTypeEnumNextoJet2 Input04Type { get; set; }
		/// <summary>Input 04 digital filter</summary>
		[ParameterBindAttribute(0x61001009,"Value")]
		public DigitalFilterEnum Input04DigitalFilter { get; set; }
		/// <summary>Input 04 Open circuit value */</summary>
		[ParameterBindAttribute(0x61001014,"Value")]
		public OpenCircuitEnum2 Input04OpenCircuitValue { get; set; }
		/// <summary>Input 05</summary>
		[ParameterBindAttribute(0x6100100A,"Value")]
		public InputTypeEnumNextoJet2 Input05Type { get; set; }
		/// <summary>Input 05 Digital filter</summary>
		[ParameterBindAttribute(0x6100100B,"Value")]
		public DigitalFilterEnum Input05DigitalFilter { get; set; }
		/// <summary>Input 05 OpenCircuitValue */</summary>
		[ParameterBindAttribute(0x61001015,"Value")]
		public OpenCircuitEnum2 Input05OpenCircuitValue { get; set; }
		/// <summary>Output 10</summary>
		[ParameterBindAttribute(0x6100100C,"Value")]
		public OutputTypeEnum2 Output10Type { get; set; }
		/// <summary>Output 11</summary>
		[ParameterBindAttribute(0x6100100D,"Value")]
		public OutputTypeEnum2 Output11Type { get; set; }
		/// <summary>Output 12</summary>
		[ParameterBindAttribute(0x6100100E,"Value")]
		public OutputTypeEnum2 Output12Type { get; set; }
		/// <summary>Output 13</summary>
		[ParameterBindAttribute(0x6100100F,"Value")]
		public OutputTypeEnum2 Output13Type { get; set; }
		
		/// <summary>
		/// Input n takes 0x61001000 + 2n for its type and the next Id for its filter. The four
		/// output types fill 0x6100100C to 0x6100100F, between those and the open-circuit values,
		/// which start at 0x61001010 + n. For example, input 03 binds 0x61001006, 0x61001007 and
		/// 0x61001013. The same property names map to different Ids in NJ6001.
		/// </summary>
		public IMetaObject MetaObject { get; private set; }
		/// <summary>
		/// Keeps the given meta object with no null check; calling again rebinds.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}
	}
}
