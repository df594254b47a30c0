/*
 * Integer codes for fast input, fast output and counter interrupt modes; every value is explicit,
 * so reordering members keeps the stored numbers.
 */
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public enum FastInputConfiguration
    {
        DigitalInput = 0,
        CounterUp = 1,
        CounterDown = 2,
        CounterUpDownTwoPhase = 3,
        CounterUpDownTwoPhaseWithZero = 4,
        CounterUpDownSinglePhase = 5,
        CounterUpDownSinglePhaseWithZero = 6,
        CounterQuadrature2x = 7,
        CounterQuadrature2xWithZero = 8,
        CounterQuadrature4x = 9,
        CounterQuadrature4xWithZero = 10,
        /// <summary>
        /// Jumps to 20, leaving 11 to 19 unused by this enum.
        /// </summary>
        Interruption = 20
    }

    public enum FastOutputConfiguration
    {
        DigitalOutput = 0,
        VfoPwm = 1,
        Pto = 2
    }

    public enum CounterInterruptConfiguration
    {
        Disabled = 0,
        InterruptTaskComparer0 = 1,
        InterruptTaskComparer0Or1 = 2
    }
}
