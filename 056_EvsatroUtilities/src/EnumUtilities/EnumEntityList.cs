using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NetExtensions;

namespace Evsatro.Utilities.EnumUtilities
{
  /// <summary>
  /// Stores the collection of <see cref="EnumEntity{T}"/> initialized by an enum type.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "TODO: Fix and remove this when possible.")]
  public class EnumEntityList<T> : List<EnumEntity<T>>
    where T : struct
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EnumEntityList{T}"/> class.
    /// </summary>
    public EnumEntityList()
    {
      // One entry per declared value, in the order Enum.GetValues returns them.
      foreach (var val in Enum.GetValues(typeof(T)))
      {
        this.Add(new EnumEntity<T>((T)val));
      }
    }

    /// <summary>
    /// Keeps the caller's order and any duplicate values.
    /// </summary>
    public EnumEntityList(IEnumerable<T> values)
    {
      foreach (var val in values)
      {
        this.Add(new EnumEntity<T>((T)val));
      }
    }
  }
}
