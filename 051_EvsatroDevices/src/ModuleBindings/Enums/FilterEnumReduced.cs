using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Reduced GDC filter
    /// </summary>
    public enum FilterEnumReduced
    {
        /// <summary>
        /// 50 Hz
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
