/*
 * Works out how many consecutive IEC variables a bit size spans, starting at a given variable, and
 * wraps the start and count in an IecVariableRange. GetIecVariableRange takes both from a
 * parameter's IO mapping address and bit size.
 */
using System;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using NetExtensions;

namespace Evsatro.Utilities.IecVar
{
  public static class IecVariableHelper
  {
    public static int GetCountRange(IecVariable iecVariable, long sizeInBits)
    {
      iecVariable.RequireArgNotNull(nameof(iecVariable));
      sizeInBits.RequireArgPositiveOrZero(nameof(sizeInBits));

      // -------------------------

      // What type of parameter location?

      // 1st: sizeInBits == 0.
      if (sizeInBits == 0) { return 0; }

      // 2nd: bool is special. (no variable memory.)
      if (iecVariable.IsBit) { return 1; }

      // 3rd: Is an WORD/BYTE based location inside a word/byte..

      var typeOffset = iecVariable.SizeInBits();
      // Min(1, remainder) is 1 whenever bits spill past a whole variable, so the count rounds up:
      // 20 bits over 16-bit variables gives 20 / 16 = 1, plus 1, so 2.
      long hasRestOne = Math.Min(1L, (sizeInBits % typeOffset));  // 1? 0?

      return Convert.ToInt32((sizeInBits / typeOffset) + hasRestOne);
    }

    public static IecVariableRange GetIecVariableRange(IParameter parameter)
    {
      parameter.RequireArgNotNull(nameof(parameter));
      return GetIecVariableRangeFromBits((IecVariable)parameter.IoMapping.IecAddress, parameter.GetBitSize());
    }

    public static IecVariableRange GetIecVariableRangeFromBits(IecVariable startIecVariable, long sizeInBits)
    {
      int varCount = GetCountRange(startIecVariable, sizeInBits);
      return new IecVariableRange(startIecVariable, varCount);
    }
  }
}
