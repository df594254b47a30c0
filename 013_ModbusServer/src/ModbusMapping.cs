using System;
using CodeBase.Mappings;

namespace Modbus.Server
{
	/// <summary>
	/// Class to data mapping.
	/// </summary>
	public class ModbusMapping
	{
		/// <summary>
		/// Variable name of the mapping.
		/// </summary>
		public string VarName { get; set; }

		/// <summary>
		/// Modbus data type.
		/// </summary>
		public ModbusServerDataType ModbusDataType { get; set; }

		/// <summary>
		/// Mapping variable (Complex struct / Array / Elementary type).
		/// </summary>
		public MappingVariable MappingVariable { get; set; }

		/// <summary>
		/// Start address.
		/// </summary>
		public int StartAddress { get; set; }
		
		/// <summary>
		/// MappingIndex.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Absolute address of the variable.
		/// </summary>
		public int AbsoluteAddress { get; set; }

		/// <summary>
		/// Size of the variable.
		/// </summary>
		public int Size { get; set; }
	}
}
