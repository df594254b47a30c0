namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Enum containing the possible values of the Fastinput (I0x/I1x) configuration.
    /// </summary>
    public enum FastInputConfiguration
    {
        /// <summary>
        /// Digital input
        /// </summary>
        DigitalInput,
        /// <summary>
        /// Counter up.
        /// </summary>
        CounterUp,
        /// <summary>
        /// Counter down.
        /// </summary>
        CounterDown,
        /// <summary>
        /// Counter up + down, 2 phase.
        /// </summary>
        CounterUpDownTwoPhase,
        /// <summary>
        /// Counter up + down, 2 phase, with reset input.
        /// </summary>
        CounterUpDownTwoPhaseWithZero,
        /// <summary>
        /// Counter up + down, 1 phase.
        /// </summary>
        CounterUpDownSinglePhase,
        /// <summary>
        /// Counter up + down, 1 phase, with reset input.
        /// </summary>
        CounterUpDownSinglePhaseWithZero,
        /// <summary>
        /// Counter quadrature 2x.
        /// </summary>
        CounterQuadrature2x,
        /// <summary>
        /// Counter quadrature 2x, with reset input.
        /// </summary>
        CounterQuadrature2xWithZero,
        /// <summary>
        /// Counter quadrature 4x.
        /// </summary>
        CounterQuadrature4x,
        /// <summary>
        /// Counter quadrature 4x, with reset input.
        /// </summary>
        CounterQuadrature4xWithZero,
        /// <summary>
        /// Input on both edges (rising + falling).
        /// </summary>
        InterruptionRisingAndFallingEdge = 0x12,
        /// <summary>
        /// Input on falling edge.
        /// </summary>
        InterruptionFallingEdge = 0x13,
        /// <summary>
        /// Input on rising edge.
        /// </summary>
        InterruptionRisingEdge = 0x14,
        /// <summary>
        /// Counter 2x, channel A (the number was chosen).
        /// </summary>
        Counter2XChannelA = 0x15,
        /// <summary>
        /// Counter 2x, channel B (the number was chosen).
        /// </summary>
        Counter2XChannelB = 0x16
    }

    /// <summary>
    /// Enum containing the possible values of the counter value comparison configuration.
    /// </summary>
    public enum CounterInterruptConfiguration
    {
        /// <summary>
        /// Disabled
        /// </summary>
        Disabled,
        /// <summary>
        /// Shared interrupt task on comparator 0.
        /// </summary>
        InterruptTaskComparer0,
        /// <summary>
        /// Shared interrupt task on comparator 0 and 1.
        /// </summary>
        InterruptTaskComparer0Or1,
    }

    /// <summary>
    /// Enum containing the possible values of the Fast output (Q0x/Q1x) configuration.
    /// </summary>
    public enum FastOutputConfiguration
    {
        /// <summary>
        /// Digital output
        /// </summary>
        DigitalOutput,
        /// <summary>
        /// Pulse width modulation, speed controlled.
        /// </summary>
        VfoPwm,
        /// <summary>
        /// Pulse train output, position controlled.
        /// </summary>
        Pto
    }

    /// <summary>
    /// The stored values of the NX3003 fast input (CI0.x) configuration; the older copy of the
    /// NX3003 binding lists them as these numbers.
    /// </summary>
    public enum NXIoFastInputsConfiguration
    {
        NoParameter = 0,
        FreqMeasUpTo60kHz = 1,
        FreqMeasUpTo120kHz = 2,
        FreqMeasUpTo200kHz = 3,
        PeriodMeas = 4,
        PulseCountAlwaysActive = 5,
        PulseCountForAppl1kHz = 6,
        PulseCountForAppl33kHz = 7,
        PulseCountForAppl50kHz = 8,
        PulseCountForAppl100kHz = 9,
        PulseCountForAppl200kHz = 10,
        EncoderABiTiming = 20
    }
}
