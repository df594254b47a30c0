using System;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Defines which variants to use to prevent deleting device.
    /// </summary>
    [Flags]
    public enum PreventOptions
    {
        None = 0,

        Modify = 1,

        Rename = 2,

        Remove = 4,

        /// <summary>
        /// Combines every flag. Update it when a new flag is added.
        /// </summary>
        All = Modify | Rename | Remove
    }
}
