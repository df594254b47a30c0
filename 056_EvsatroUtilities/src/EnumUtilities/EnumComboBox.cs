using System;
using System.Windows.Forms;

namespace Evsatro.Utilities.EnumUtilities
{
  /// <summary>
  /// Wrapper for a combobox storing enums of type <see cref="EnumEntityBase"/>.
  /// </summary>
  public class EnumComboBox
  {
    /// <summary>
    /// Combobox to wrap around.
    /// </summary>
    private readonly ComboBox _combo;

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumComboBox"/> class.
    /// </summary>
    /// <param name="combo">The combo to wrap.</param>
    public EnumComboBox(ComboBox combo)
    {
      this._combo = combo;
    }

    /// <summary>
    /// Gets or sets the value of the selected enum value.
    /// </summary>
    /// <value>
    /// The selected item.
    /// </value>
    public object SelectedItem
    {
      // Accepts either a raw enum value or an entity.
      set
      {
        foreach (EnumEntityBase item in this._combo.Items)
        {
          if (item.Value.Equals(value))
          {
            this._combo.SelectedItem = item;
          }
        }

        // This runs after the loop too, so what ends up selected depends on how ComboBox handles a
        // value that is not in its list.
        this._combo.SelectedItem = value;
      }

      // Unwraps the entity so callers get the enum value back. Anything else is returned as it
      // stands.
      get => this._combo.SelectedItem is EnumEntityBase entityBase ? entityBase.Value : this._combo.SelectedItem;
    }
  }
}
