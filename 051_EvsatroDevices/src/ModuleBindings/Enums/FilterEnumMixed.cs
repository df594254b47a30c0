namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Current mixed module filter
    /// </summary>
    public enum FilterEnumMixed
    {
        /// <summary>
        /// 60 Hz, 580 ms update time
        /// </summary>
        F60Hz_UpdateTime580ms = 2,

        /// <summary>
        /// Filter 122 Hz, Update time 100 ms
        /// </summary>
        F122Hz_UpdateTime100ms = 0,

        /// <summary>
        /// Filter 780 Hz, 25 ms update time
        /// </summary>
        F780Hz_UpdateTime25ms = 1,
    }
}
