using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// GDC filter
    /// </summary>
    public enum FilterEnumExtended
    {
        /// <summary>
        /// Disabled
        /// </summary>
        Disabled,
        
        /// <summary>
        /// 10 Hz
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F10Hz,

        /// <summary>
        /// 16.6_Hz
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F16_6Hz,

        /// <summary>
        /// 50 Hz,
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F50Hz,

        /// <summary>
        /// 60 hz
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F60Hz,
    }
}
