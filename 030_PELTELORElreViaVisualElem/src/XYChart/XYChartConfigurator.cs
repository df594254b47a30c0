using System.Collections;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The XY chart's configuration as its code generation asks it: the element-specific source
	/// position of each editor field (the field in the low byte, the axis or curve in the high
	/// byte, curves after the axes), and the types the variable of each field may have (a flag a
	/// BOOL, the data arrays' elements and the cursor values numbers).
	/// </summary>
	[TypeGuid("{496BBC16-A4E8-4C6B-8ABB-0EF8466E43CA}")]
	public class XYChartConfigurator : IXYChartConfigurator
	{
		private const int CurveOffset = 0x80;

		private static readonly TypeClass[] s_CurveElementaryDataAllowed = new TypeClass[] { TypeClass.SINT, TypeClass.INT, TypeClass.DINT, TypeClass.LINT, TypeClass.USINT, TypeClass.UINT, TypeClass.UDINT, TypeClass.ULINT, TypeClass.REAL, TypeClass.LREAL, TypeClass.BYTE, TypeClass.WORD, TypeClass.DWORD, TypeClass.LWORD };

		private static readonly TypeClass[] s_NumericTypeClasses = new TypeClass[] { TypeClass.SINT, TypeClass.INT, TypeClass.DINT, TypeClass.LINT, TypeClass.USINT, TypeClass.UINT, TypeClass.UDINT, TypeClass.ULINT, TypeClass.REAL, TypeClass.LREAL };

		public ushort CalculatePosition(EXYCodeGenPosition position, int index)
		{
			return (ushort)((index << 8) | ((int)position + 1));
		}

		public ushort CalculatePositionForCurve(EXYCodeGenPosition position, int curve)
		{
			return CalculatePosition(position, CurveOffset + curve);
		}

		public ushort CalculatePositionForAxis(EXYCodeGenPosition position, int axis)
		{
			return CalculatePosition(position, axis);
		}

		public bool GetVariableTypes(EXYCodeGenPosition position, ArrayList types)
		{
			switch (position)
			{
				case EXYCodeGenPosition.UPDATE_VARIABLE:
				case EXYCodeGenPosition.AUTOUPD_ENA_VARIABLE:
					types.Add(TypeClass.BOOL.ToString());
					return true;
				case EXYCodeGenPosition.DATA_X:
				case EXYCodeGenPosition.DATA_Y:
					foreach (TypeClass t in s_CurveElementaryDataAllowed)
					{
						types.Add(t.ToString());
					}
					return true;
				case EXYCodeGenPosition.CURSOR_POS_VARIABLE:
				case EXYCodeGenPosition.VALUE_VARIABLE:
					foreach (TypeClass t in s_NumericTypeClasses)
					{
						types.Add(t.ToString());
					}
					return true;
			}
			return false;
		}

		/// <summary>A position CalculatePosition gives: its low byte names a field of the chart.</summary>
		public bool IsInConfigPage(ushort nPosition)
		{
			return System.Enum.IsDefined(typeof(EXYCodeGenPosition), (nPosition & 0xFF) - 1);
		}
	}
}
