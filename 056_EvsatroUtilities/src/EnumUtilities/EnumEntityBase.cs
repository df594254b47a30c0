using System;
using System.Windows.Forms;
using NetExtensions;

namespace Evsatro.Utilities.EnumUtilities
{
  /// <summary>
  /// Stores the string associated with an Enum value.
  /// </summary>
  /// <remarks>
  /// No use of generic types for this class to avoid disposing 
  /// of UI tools that cannot use generic types.
  /// </remarks>
  public abstract class EnumEntityBase
  {
    #region ..Fields..

    /// <summary>
    /// Held as object so that code without generics can read the value.
    /// </summary>
    private object _value;

    #endregion

    #region ..Constructors..

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumEntityBase"/> class.
    /// </summary>
    /// <param name="value">The enum value to associate with this instance of the <see cref="EnumEntityBase"/> class.</param>
    protected EnumEntityBase(object value)
    {
      // The value is boxed, so an EnumEntity keeps its own typed copy as well.
      this._value = value;
    }

    #endregion

    #region ..Properties..

    /// <summary>
    /// Gets or sets the enum value associated with this instance of the <see cref="EnumEntityBase"/> class.
    /// </summary>
    /// <value>
    /// The enum value associated with this instance of the <see cref="EnumEntityBase"/> class.
    /// </value>
    public object Value
    {
      get => this._value;
      set => this._value = value;
    }

    #endregion
  }
}
