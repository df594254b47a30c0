/*
 * Pairs a 16-bit enum value with its display text, which is empty by default.
 */
using System;

namespace _3S.ElreVia.DeviceEditorCIP
{
	public class EnumType
	{
		public EnumType()
		{

		}
		public UInt16 usEnumValue;
		public string stEnumString = string.Empty;
	}
}
