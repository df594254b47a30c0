using CodeBase.Grid;
using System.Diagnostics.CodeAnalysis;

namespace Modbus.Server
{
	/// <summary>
	/// Enumerates the types used to define mapping data.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "The None value is not defined in device description.")]
	public enum ModbusServerDataType
	{
		/// <summary>
		/// Discrete and binary data.
		/// </summary>
		[DescriptionLocalized(typeof(Strings), "ModbusDataType_Coil")]
		Coil = 1,

		/// <summary>
		/// Input discrete data.
		/// </summary>
		[DescriptionLocalized(typeof(Strings), "ModbusDataType_InputStatus")]
		InputStatus,

		/// <summary>
		/// Holding read/write 16-bit registers.
		/// </summary>
		[DescriptionLocalized(typeof(Strings), "ModbusDataType_HoldingRegister")]
		HoldingRegister,

		/// <summary>
		/// Read-only 16-bit registers.
		/// </summary>
		[DescriptionLocalized(typeof(Strings), "ModbusDataType_InputRegister")]
		InputRegister,

		// The names 008 and 048 give the same tables.
		BinaryOutput = Coil,
		BinaryInput = InputStatus,
		Input = InputStatus,
		HoldingRegisters = HoldingRegister,
		Holding = HoldingRegister,
		InputRegisters = InputRegister,
	}
}
