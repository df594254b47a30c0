namespace Evsatro.Devices.ModuleBindings.Enums
{

    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum SamplingFrequencyEnum
    {
        /// <summary>
        /// 1 k samples per second
        /// </summary>
        OneKiloSamplesPerSecond,

        /// <summary>
        /// 2 k samples per second
        /// </summary>
        TwoKiloSamplesPerSecond,

        /// <summary>
        /// 4 k samples per second
        /// </summary>
        FourKiloSamplesPerSecond,

        /// <summary>
        /// 8 k samples per second
        /// </summary>
        EightKiloSamplesPerSecond,

        /// <summary>
        /// 16 k samples per second
        /// </summary>
        SixteenKiloSamplesPerSecond,
    }
}
