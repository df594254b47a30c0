namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterFilter
    {
        /// <summary>
        /// 0.5us
        /// </summary>
        T0_5us,
        /// <summary>
        /// 2 us
        /// </summary>
        T2us,
        /// <summary>
        /// 20 us
        /// </summary>
        T20us,
        /// <summary>
        /// 200 us
        /// </summary>
        T200us,
    }
}
