/*
 * Digital filter choices numbered implicitly: Disabled 0, T100ms 1, T1s 2, T10s 3, so a zeroed or
 * default value means Disabled. The suppressions only stop analyzer casing warnings on the unit
 * suffixes.
 */
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum DigitalFilterEnum
    {
        Disabled,

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ms", Justification = "The name of the identifier is cased correctly.")]
        T100ms,

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T1s,

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T10s
    }
}
