using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
	/// <summary>
	/// The channel types available
	/// </summary>
	[GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. " +
		"This enum must have the valule names just like this due to using restrictions", "")]
	public enum ChannelTypeEnum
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
		J_TypeThermocouple = 0x10,
		K_TypeThermocouple = 0x11,
		B_TypeThermocouple = 0x12,
		E_TypeThermocouple = 0x13,
		T_TypeThermocouple = 0x14,
		R_TypeThermocouple = 0x15,
		S_typeThermocouple = 0x16,
		N_TypeThermocouple = 0x17,
		PT100_Rtd = 0x18,
		PT1000_Rtd = 0x19,
		Resistence_0_to_400ohms = 0x1B,
		Resistence_0_to_4000ohms = 0x1C
	}
}
