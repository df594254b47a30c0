/*
 * Orders wizard entries by their ToString text, compared ordinally (case-sensitive and
 * culture-free), so each subclass sorts by whatever display text it overrides.
 */
namespace Evsatro.Forms.Wizard.Entries
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Design", "CA1036:Override methods on comparable types",
        Justification = "The comparable methods are not required.")]
    public class AbstractDeviceEntry : IComparable<AbstractDeviceEntry>
    {
        public int CompareTo(AbstractDeviceEntry other)
        {
            if (other == null)
            {
                // A null other sorts before this entry.
                return 1;
            }

            return StringComparer.Ordinal.Compare(this.ToString(), other.ToString());
        }
    }
}
