using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Control all filter settings for thermocouple module
    /// </summary>
    public enum DigitalFilterThermocoupleEnum
    {
        /// <summary>
        /// Disabled
        /// </summary>
        Disabled,
        /// <summary>
        /// T200ms
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ms", Justification = "The name of the identifier is cased correctly.")]
        T200ms,
        /// <summary>
        /// T1s
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T1s,
        /// <summary>
        /// T10s
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T10s
    }
}
