using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
	/// <summary>
	/// The channel types available
	/// </summary>
	[GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. " +
		"This enum must have the valule names just like this due to using restrictions", "")]
	public enum ChannelTypeEnumCompact
	{
		Current_p4_to_p20mA = 0,
        Current_0_to_p20mA = 1,
        Voltage_0_to_10V = 2,
        Voltage_n10_to_p10V = 3,
    }
}
