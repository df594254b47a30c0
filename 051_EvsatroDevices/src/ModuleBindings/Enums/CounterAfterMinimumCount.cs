namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterAfterMinimumCount
    {
        /// <summary>
        /// Zero
        /// </summary>
        Zero,
        /// <summary>
        /// Max
        /// </summary>
        Max,
    }
}
