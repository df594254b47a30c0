using System;
using System.Windows.Forms;
using Evsatro.Utilities.EnumUtilities;
using NetExtensions;

namespace Evsatro.Utilities.EnumUtilities
{
  /// <summary>
  /// Stores the value of an enum with a string associated.
  /// The string is got from the call to the enum's ToString method.
  /// </summary>
  /// <typeparam name="T">The enum type.</typeparam>
  public sealed class EnumEntity<T> : EnumEntityBase
    where T : struct
  {
    #region ..Fields..

    /// <summary>
    /// Setting the base Value does not change this field, so the two can differ.
    /// </summary>
    private readonly T _value;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumEntity{T}"/> class.
    /// </summary>
    /// <param name="value">The enum value.</param>
    public EnumEntity(T value)
      :
      base(value)
    {
      this._value = value;
    }

    #region ..Properties..

    /// <summary>
    /// Gets the enum value.
    /// </summary>
    /// <value>
    /// The enum value.
    /// </value>
    public new T Value => this._value;

    #endregion

    #region ..Methods..

    public override string ToString()
    {
      // A label registered for the type takes precedence over the enum's own name. The combo box
      // shows this text.
      if (EnumToStringProvider.Contains(typeof(T)))
      {
        return EnumToStringProvider.Get(typeof(T)).Invoke(this._value);
      }

      return this._value.ToString();
    }

    #endregion
  }
}
