using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 33554434</summary>
	[DeviceBindAttribute(typeof(NJ6011),nameof(NJ6011.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ6011ParametersBinding : IDeviceBinding
	{
		/// <summary>Noise suppression filter</summary>
		[ParameterBindAttribute(0x61001000,"Value")]
		public FilterEnumReduced NoiseSuppressionFilter { get; set; }
		/// <summary>Temperature Unit */</summary>
		[ParameterBindAttribute(0x61001001,"Value")]
		public TemperatureUnitEnum TemperatureUnit { get; set; }
		/// <summary>Input 00</summary>
		[ParameterBindAttribute(0x61001002,"Value")]
		public InputTypeThermocopleEnum Input00Type { get; set; }
		/// <summary>Input 00 DigitalFilter</summary>
		[ParameterBindAttribute(0x61001003,"Value")]
		public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }
		/// <summary>CJC configuration Input 00 */</summary>
		[ParameterBindAttribute(0x61001004,"Value")]
		public EnabledDisabledEnum Input00CJCConfig { get; set; }
		/// <summary>Input 01</summary>
		[ParameterBindAttribute(0x61001005,"Value")]
		public InputTypeThermocopleEnum Input01Type { get; set; }
		/// <summary>Input 01 Digital filter</summary>
		[ParameterBindAttribute(0x61001006,"Value")]
		public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }
		/// <summary>CJC configuration Input 01 */</summary>
		[ParameterBindAttribute(0x61001007,"Value")]
		public EnabledDisabledEnum Input01CJCConfig { get; set; }
		/// <summary>Input 02</summary>
		[ParameterBindAttribute(0x61001008,"Value")]
		public InputTypeThermocopleEnum Input02Type { get; set; }
		/// <summary>Input 02 digital filter */</summary>
		[ParameterBindAttribute(0x61001009,"Value")]
		public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }
		/// <summary>CJC config Input 02 */</summary>
		[ParameterBindAttribute(0x6100100A,"Value")]
		public EnabledDisabledEnum Input02CJCConfig { get; set; }
		/// <summary>Input 03</summary>
		[ParameterBindAttribute(0x6100100B,"Value")]
		public InputTypeThermocopleEnum Input03Type { get; set; }
		/// <summary>Input 03 digital filter</summary>
		[ParameterBindAttribute(0x6100100C,"Value")]
		public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }
		/// <summary>CJC configuration Input 03 */</summary>
		[ParameterBindAttribute(0x6100100D,"Value")]
		public EnabledDisabledEnum Input03CJCConfig { get; set; }
		
		/// <summary>
		/// Input n uses three consecutive Ids from 0x61001002 + 3n: type, digital filter, then CJC.
		/// For n = 3 that is 0x6100100B, 0x6100100C and 0x6100100D. The filter and unit settings
		/// take 0x61001000 and 0x61001001. Each property binds by its attribute Id, so moving a
		/// declaration changes nothing, but editing an Id moves the setting. Null until
		/// SetDeviceBinding runs.
		/// </summary>
		public IMetaObject MetaObject { get; private set; }
		/// <summary>
		/// Stores the reference with no null check; a later call replaces it.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}
	}
}
