using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
	/// <summary>
	/// The channel types available
	/// </summary>
	[GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. " +
		"This enum must have the valule names just like this due to using restrictions", "")]
	public enum ChannelTypeHartEnum
	{
		Current_p4_to_p20mA     = 0x00,
		Current_0_to_p20mA      = 0x01,
		Current_p4_to_p20mA_withHart = 0x04,
		ChannelNotConfigurated = 0x80,
	}
}
