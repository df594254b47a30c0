namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterAfterMaximumCount
    {
        /// <summary>
        /// Zero
        /// </summary>
        Zero,
        /// <summary>
        /// Min PRS
        /// </summary>
        MinPrs,
    }
}
