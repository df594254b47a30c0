/*
 * Compares and equates IecVariable instances with nulls handled first. Two nulls are equal, and
 * null sorts before any non-null variable. Non-null pairs defer to the variable's own CompareTo
 * and Equals.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;
using NetExtensions;

namespace Evsatro.Utilities.IecVar
{
  public class IecVariableEqualityComparer : IEqualityComparer<IecVariable>, IComparer<IecVariable>
  {
    public int Compare(IecVariable x, IecVariable y)
    {
      var (xNull, yNull) = GetNulls(x, y);

      if (xNull && yNull)
        return 0;

      if (xNull)
        return -1;

      if (yNull)
        return 1;

      return x.CompareTo(y);
    }

    public bool Equals(IecVariable x, IecVariable y)
    {
      var (xNull, yNull) = GetNulls(x, y);

      if (xNull && yNull)
        return true;

      if (xNull)
        return false;

      if (yNull)
        return false;

      return x.Equals(y);
    }

    public int GetHashCode(IecVariable obj)
    {
      // Unlike Compare and Equals, hashing rejects a null argument.
      obj.RequireArgNotNull(nameof(obj));
      return obj.GetHashCode();
    }

    private static (bool xNull, bool yNull) GetNulls(IecVariable x, IecVariable y)
    {
      bool xNull = x == null;
      bool yNull = y == null;
      return (xNull, yNull);
    }
  }
}
