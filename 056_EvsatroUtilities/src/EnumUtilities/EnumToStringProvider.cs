/*
 * Keeps one process-wide registry that maps a type to a custom to-string delegate.
 * EnumEntity<T>.ToString checks it before falling back to the value's own ToString.
 */
using System;
using System.Collections.Generic;
using NetExtensions;

namespace Evsatro.Utilities.EnumUtilities
{
  public static class EnumToStringProvider
  {
    #region ..Fields..

    private static Dictionary<Type, SpecializedToStringDelegate> _numToStringProvider = new Dictionary<Type, SpecializedToStringDelegate>();

    #endregion

    #region ..Methods..

    public static bool Contains(Type type)
    {
      return _numToStringProvider.ContainsKey(type);
    }

    public static SpecializedToStringDelegate Get(Type type)
    {
      if (Contains(type))
      {
        return _numToStringProvider[type];
      }
      return null;
    }

    public static void Set(Type type, SpecializedToStringDelegate especializedDelegate)
    {
      // Indexer assignment replaces any delegate already registered for the type instead of
      // throwing.
      _numToStringProvider[type] = especializedDelegate;
    }

    #endregion
  }
}
