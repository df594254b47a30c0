namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Codes are explicit, 0, 2 and 3, and 1 has no member. They differ from HotSwapModesEnum
    /// numbers, so do not cast between them.
    /// </summary>
    public enum SystemPowerUp
    {

        /// <summary>
        /// Defines System Power Up without Hot Swap/ /with declared I/O  
        /// </summary>
        WithoutHotSwapping = 0,

        /// <summary>
        /// Defines System Power Up using Hot  Accepting Hot swap and disabling Consistencey Check.
        /// </summary>
        HotSwappingWithoutConsistency = 2,

        /// <summary>
        /// Defines System Power Up using Hot  Accepting Hot swap and Enabling Consistencey Check.
        /// </summary>
        HotSwappingWithConsistency = 3
    }
}
