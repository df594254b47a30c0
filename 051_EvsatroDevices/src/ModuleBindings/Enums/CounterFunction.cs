namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterFunction
    {
        /// <summary>
        /// Pulse count
        /// </summary>
        PulseCount,

        /// <summary>
        /// Frequency
        /// </summary>
        Frequency,

        /// <summary>
        /// Period
        /// </summary>
        Period,


    }
}
