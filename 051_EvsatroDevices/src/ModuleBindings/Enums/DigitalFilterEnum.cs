using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Control all filter settings
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum DigitalFilterEnum
    {
        /// <summary>
        /// Numbering is implicit: Disabled is 0, T100ms 1, T1s 2, T10s 3. Inserting or reordering
        /// members shifts every stored setting after it.
        /// </summary>
        Disabled,
        /// <summary>
        /// These suppressions only silence the casing rule for the unit suffix and do not change
        /// any value.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ms", Justification = "The name of the identifier is cased correctly.")]
        T100ms, 
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T1s, 
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T10s
    }
}
