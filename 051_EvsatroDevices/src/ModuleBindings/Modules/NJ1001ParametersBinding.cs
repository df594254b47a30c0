using System;
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ1001),nameof(NJ1001.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ1001ParametersBinding : IDeviceBinding
	{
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
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit8")]
		public Boolean InputFilter10 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit9")]
		public Boolean InputFilter11 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit10")]
		public Boolean InputFilter12 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit11")]
		public Boolean InputFilter13 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit12")]
		public Boolean InputFilter14 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit13")]
		public Boolean InputFilter15 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit14")]
		public Boolean InputFilter16 { get; set; }
		/// <summary> Input Filter 10~17 (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001001,"Value/Bit15")]
		public Boolean InputFilter17 { get; set; }
		/// <summary> Input Filter Time constant (update time of each bit is 1ms) */</summary>
		[ParameterBindAttribute(0x61001002,"Value")]
		public Int32 InputFilterTimeConstant { get; set; }
		
		/// <summary>
		/// All sixteen filter flags share 0x61001001. The names jump from InputFilter07 to
		/// InputFilter10 while the bits run on from 7 to 8, so InputFilter1k is bit 8 + k; for
		/// example, InputFilter13 is bit 11. Nothing here binds 0x61001000, which NJ1005 uses for
		/// its operating mode.
		/// </summary>
		public IMetaObject MetaObject { get; private set; }
		/// <summary>
		/// Stores the meta object as passed, null included; a second call replaces it.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}
	}
}
