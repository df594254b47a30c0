using System;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ1005),nameof(NJ1005.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ1005ParametersBinding : IDeviceBinding
	{
		/// <summary>Mode */</summary>
		[ParameterBindAttribute(0x61001000,"Value")]
		public OperatingModeEnum OperatingMode { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit0")]
		public Boolean InputFilter00 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit1")]
		public Boolean InputFilter01 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit2")]
		public Boolean InputFilter02 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit3")]
		public Boolean InputFilter03 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit4")]
		public Boolean InputFilter04 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit5")]
		public Boolean InputFilter05 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit6")]
		public Boolean InputFilter06 { get; set; }
		/// <summary> Input Filter 00~7 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit7")]
		public Boolean InputFilter07 { get; set; }
		/// <summary> Input Filter Time constant (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001002,"Value")]
		public Int32 InputFilterTimeConstant { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit0")]
		public Boolean PulseCatch00 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit1")]
		public Boolean PulseCatch01 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit2")]
		public Boolean PulseCatch02 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit3")]
		public Boolean PulseCatch03 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit4")]
		public Boolean PulseCatch04 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit5")]
		public Boolean PulseCatch05 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit6")]
		public Boolean PulseCatch06 { get; set; }
		/// <summary> Input Pulse catcher 00~7 */</summary>
		[ParameterBindAttribute(0x61001003,"Value/Bit7")]
		public Boolean PulseCatch07 { get; set; }
		/// <summary> Input Pulse Elongation time constant (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001004,"Value")]
		public Int32 PulseElongationTimeConstant { get; set; }
		/// <summary> Input 02 (On sensor supply or not when FailSafeMode) */</summary>
		[ParameterBindAttribute(0x61001005,"Value/Bit2")]
		public Boolean Input02 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit0")]
		public Boolean FailSafeConfigOutput00 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit1")]
		public Boolean FailSafeConfigOutput01 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit2")]
		public Boolean FailSafeConfigOutput02 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit3")]
		public Boolean FailSafeConfigOutput03 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit4")]
		public Boolean FailSafeConfigOutput04 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit5")]
		public Boolean FailSafeConfigOutput05 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit6")]
		public Boolean FailSafeConfigOutput06 { get; set; }
		/// <summary>Fail Safe Config Mode Output</summary>
		[ParameterBindAttribute(0x61001006,"Value/Bit7")]
		public Boolean FailSafeConfigOutput07 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit0")]
		public Boolean FailSafeOutput00 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit1")]
		public Boolean FailSafeOutput01 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit2")]
		public Boolean FailSafeOutput02 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit3")]
		public Boolean FailSafeOutput03 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit4")]
		public Boolean FailSafeOutput04 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit5")]
		public Boolean FailSafeOutput05 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit6")]
		public Boolean FailSafeOutput06 { get; set; }
		/// <summary>Fail Safe Mode Output</summary>
		[ParameterBindAttribute(0x61001007,"Value/Bit7")]
		public Boolean FailSafeOutput07 { get; set; }
		
		/// <summary>
		/// Several booleans share one parameter: "Value/BitN" binds each to bit N of that Id.
		/// InputFilter00 to 07 are bits 0 to 7 of 0x61001001, and PulseCatch00 to 07 are bits 0 to
		/// 7 of 0x61001003. The two fail-safe groups are bits 0 to 7 of 0x61001006 and 0x61001007.
		/// Input02 binds only bit 2 of 0x61001005, and no other bit of that Id is mapped here. The
		/// two time constants are whole Int32 values on 0x61001002 and 0x61001004. A wrong bit
		/// index silently moves a setting to another channel, with no compile error.
		/// </summary>
		public IMetaObject MetaObject { get; private set; }
		/// <summary>
		/// Stores the meta object unchecked; null is accepted, and a later call replaces it.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}
	}
}
