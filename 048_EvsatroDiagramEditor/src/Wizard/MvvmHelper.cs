using System.Collections.Generic;
using System.ComponentModel;

namespace Evsatro.DiagramEditor.Wizard;

/// <summary>
/// Property-change helper for the wizard page services.
/// </summary>
internal static class MvvmHelper
{
    /// <summary>
    /// Stores <paramref name="value"/> in <paramref name="field"/> and raises <paramref name="handler"/> when it changed.
    /// </summary>
    /// <returns>True when the value changed.</returns>
    public static bool UpdateField<TField>(object sender, PropertyChangedEventHandler handler, ref TField field, TField value, string propertyName)
    {
        if (EqualityComparer<TField>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        return true;
    }
}
