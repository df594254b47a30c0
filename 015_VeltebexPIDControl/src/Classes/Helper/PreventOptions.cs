/*
 * Combinable bit flags naming changes to prevent; All sets all three.
 */
using System;

namespace Veltebex.PIDControl.Classes.Helper
{
    [Flags]
    public enum PreventOptions
    {
        None = 0,
        Modify = 0x01,
        Rename = 0x02,
        Remove = 0x04,
        All = Modify | Rename | Remove
    }
}
