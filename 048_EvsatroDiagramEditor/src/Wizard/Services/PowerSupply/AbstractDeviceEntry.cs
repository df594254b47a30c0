/*
 * Gives device entries a sort order: they are compared by their ToString text with ordinal
 * comparison, and a null entry sorts before any entry.
 */
using System;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public class AbstractDeviceEntry : IComparable<AbstractDeviceEntry>
    {
        public int CompareTo(AbstractDeviceEntry other)
        {
            if (other == null)
            {
                return 1;
            }

            var ordinalStringComparer = StringComparer.Ordinal;

            // Ordinal comparison uses character codes, so "Zeta" sorts before "alpha" because
            // uppercase letters have lower codes.
            return ordinalStringComparer.Compare(ToString(), other.ToString());
        }
    }
}
