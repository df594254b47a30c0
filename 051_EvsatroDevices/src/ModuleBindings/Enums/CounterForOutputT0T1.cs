namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterForOutputT0T1
    {
        /// <summary>
        /// Counter 0
        /// </summary>
        Counter0,

        /// <summary>
        /// Counter 1
        /// </summary>
        Counter1,


    }
}
