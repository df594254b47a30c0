using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Hot swap modes.
    /// </summary>
    /// <remarks>
    /// Provides the profibus hotswap modes.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "This is a false positive for this warning to the PROFIBUS word.")]
    public enum HotSwapModesEnumProfibus
    {
        /// <summary>
        /// Disabled is 0, so it is the default. Values follow declaration order, so append any new
        /// mode at the end.
        /// </summary>
        Disabled,
        EnabledWithStartupConsistency,
        EnabledWithoutStartupConsistency
    }
}
