namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// SSI Master
    /// </summary>
    public enum ModeSafeNormalEnum
    {
        /// <summary>
        /// Normal mode
        /// </summary>
        NormalMode,

        /// <summary>
        /// Safe mode
        /// </summary>
        SafeMode,
    }
}
