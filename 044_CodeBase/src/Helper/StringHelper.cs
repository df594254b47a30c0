/*
 * Maps each StringComparison value to the StringComparer that compares the same way, for APIs that
 * take a comparer instead of a comparison.
 */
using System;

namespace CodeBase.Helper
{
    /// <summary>
    /// Helpers for comparing texts.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// The comparer that compares texts as the comparison says.
        /// </summary>
        public static StringComparer ToComparer(StringComparison comparison)
        {
            // There is one case per defined member and the pairing is one to one; for example,
            // OrdinalIgnoreCase gives StringComparer.OrdinalIgnoreCase.
            switch (comparison)
            {
                case StringComparison.CurrentCulture:
                    return StringComparer.CurrentCulture;
                case StringComparison.CurrentCultureIgnoreCase:
                    return StringComparer.CurrentCultureIgnoreCase;
                case StringComparison.InvariantCulture:
                    return StringComparer.InvariantCulture;
                case StringComparison.InvariantCultureIgnoreCase:
                    return StringComparer.InvariantCultureIgnoreCase;
                case StringComparison.Ordinal:
                    return StringComparer.Ordinal;
                case StringComparison.OrdinalIgnoreCase:
                    return StringComparer.OrdinalIgnoreCase;
                default:
                    // Reached only by a value outside the defined members, such as an integer cast
                    // to StringComparison.
                    throw new ArgumentOutOfRangeException(nameof(comparison));
            }
        }
    }
}
