namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterForOutputT2T3
    {
        /// <summary>
        /// Counter 2
        /// </summary>
        Counter2,

        /// <summary>
        /// Counter 3
        /// </summary>
        Counter3,


    }
}
