using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace Evsatro.Devices.ModuleBindings.Enums
{
	public enum ChannelFilterEnum
	{
		T0_2ms,
		T100ms,
		T1s,
		T10s
	}

	[GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. " +
		"This enum must have the valule names just like this due to using restrictions", "")]
	public enum ChannelFilterHartInputEnum : int
	{
		Time1Sample_176ms = 0,
		Filer5Samples_880ms = 1,
		Filer10Samples_1760ms = 2
	}
}
