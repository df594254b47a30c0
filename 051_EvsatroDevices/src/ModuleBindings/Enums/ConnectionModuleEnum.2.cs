using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace Evsatro.Devices.ModuleBindings.Enums
{
	/// <summary>
	/// The chassi connection module types available
	/// </summary>
	[GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. " +
		"This enum must have the valule names just like this due to using restrictions", "")]
	public enum ConnectionModuleEnum
	{
		PO7078BusExpansor = 0x00,
		PO8085PowerSupply = 0x01
	}
}
