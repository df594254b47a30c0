using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
	/// <summary>
	/// The channel types available
	/// </summary>
	[GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. " +
		"This enum must have the valule names just like this due to using restrictions", "")]
	public enum ChannelTypeEnumReduced
	{
		ChannelNotActivated = 0x00,
		Voltage_n100_to_p100mV = 0x01,
		Voltage_0_to_p1V = 0x02,
		Voltage_0_to_p5V = 0x03,
		Voltage_0_to_10V = 0x04,
		Voltage_n1_to_p1V = 0x05,
		Voltage_n5_to_p5V = 0x06,
		Voltage_n10_to_p10V = 0x07,
		Current_n1_to_p1mA = 0x08,
		Current_0_to_p20mA = 0x09,
		Current_p4_to_p20mA = 0x0A,
		Current_n20_to_p20mA = 0x0B,
	}
}
