/*
 * Maps the four NX3003 counter-interrupt settings to device parameters and supplies the rules for
 * which fast-input modes and interrupt choices may be combined. GetValidValues limits the modes
 * offered for fast inputs 1 to 3 according to a previous configuration value passed in. In some
 * cases it forces the input to repeat that exact mode. GetValidValuesCI then limits each counter
 * interrupt according to the mode of its fast input. GetCounterInterruptConfiguration reads a
 * stored interrupt setting back by index from a binding passed in as object. Each interrupt
 * property carries a verifier attribute holding its own index, 0 to 3.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using System;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for NX3003 IO fast inputs
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("NX3003_IoConnectorFastInputs", true)]
    public class NX3003IoFastInputsBinding : NextoIoFastInputsBinding
    {
        /// <summary>
        /// Configuration of NX3003 fast input CI0.0.
        /// </summary>
        [ParameterBind(0x80000204U)]
        [Exportable]
        [NextoIoCounterInterruptConfigurationVerifier(0)]
        public CounterInterruptConfiguration Counter00Interrupt { get; set; }

        /// <summary>
        /// Configuration of NX3003 fast input CI0.1.
        /// </summary>
        [ParameterBind(0x80000208U)]
        [Exportable]
        [NextoIoCounterInterruptConfigurationVerifier(1)]
        public CounterInterruptConfiguration Counter01Interrupt { get; set; }

        /// <summary>
        /// Configuration of NX3003 fast input CI0.2.
        /// </summary>
        [ParameterBind(0x8000020CU)]
        [Exportable]
        [NextoIoCounterInterruptConfigurationVerifier(2)]
        public CounterInterruptConfiguration Counter02Interrupt { get; set; }

        /// <summary>
        /// Configuration of NX3003 fast input CI0.3.
        /// </summary>
        [ParameterBind(0x80000210U)]
        [Exportable]
        [NextoIoCounterInterruptConfigurationVerifier(3)]
        public CounterInterruptConfiguration Counter03Interrupt { get; set; }

        /// <summary>
        /// Gets the valid values for fast input configuration.
        /// </summary>
        /// <param name="fastInputIndex">Index of the fast input.</param>
        /// <param name="previousFastInputConfiguration">The previous fast input configurations.</param>
        /// <returns>An array with the valid values that can be chosen for fast input configuration.</returns>
        public override int[] GetValidValues(int fastInputIndex, int previousFastInputConfiguration)
        {
            // Any fastInputIndex other than 0 to 3 matches no case and reaches the empty array at
            // the end of the method.
            switch (fastInputIndex)
            {
                case 0:
                    // Input 0 has no earlier input to depend on, so previousFastInputConfiguration
                    // is ignored and all twelve modes are offered.
                    return new int[]
                    {
                        (int)NXIoFastInputsConfiguration.NoParameter,
                        (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz,
                        (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz,
                        (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz,
                        (int)NXIoFastInputsConfiguration.PeriodMeas,
                        (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive,
                        (int)NXIoFastInputsConfiguration.PulseCountForAppl1kHz,
                        (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz,
                        (int)NXIoFastInputsConfiguration.PulseCountForAppl50kHz,
                        (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz,
                        (int)NXIoFastInputsConfiguration.PulseCountForAppl200kHz,
                        (int)NXIoFastInputsConfiguration.EncoderABiTiming
                    };
                case 1:
                    // For input 1, four previous modes lead to a shared list of four choices. The
                    // other eight previous modes pin input 1 to that same mode.
                    switch (previousFastInputConfiguration)
                    {
                        // Example: previous = FreqMeasUpTo120kHz returns {NoParameter,
                        // FreqMeasUpTo60kHz, FreqMeasUpTo120kHz, EncoderABiTiming}, so the
                        // previous mode is among the choices.
                        case (int)NXIoFastInputsConfiguration.NoParameter:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz:
                        case (int)NXIoFastInputsConfiguration.EncoderABiTiming:
                            return new int[] { (int)NXIoFastInputsConfiguration.NoParameter, (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz, (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz, (int)NXIoFastInputsConfiguration.EncoderABiTiming };
                        // Example: previous = PulseCountForAppl33kHz returns
                        // {PulseCountForAppl33kHz}, so the single allowed value for input 1 is a
                        // copy of the previous mode.
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz:
                        case (int)NXIoFastInputsConfiguration.PeriodMeas:
                        case (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl1kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl50kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl200kHz:
                            return new int[] { previousFastInputConfiguration };
                    }

                    // Reached only when the previous value is none of the twelve listed modes. The
                    // method then returns the empty array, meaning no valid choice.
                    break;
                case 2:
                    // Input 2 splits the twelve modes differently from input 1. Eight previous
                    // modes give a shared list of eight, and four pin input 2.
                    switch (previousFastInputConfiguration)
                    {
                        case (int)NXIoFastInputsConfiguration.NoParameter:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz:
                        case (int)NXIoFastInputsConfiguration.EncoderABiTiming:
                            // The eight-value list is exactly the set of previous modes that lead
                            // to it, so any of them stays selectable.
                            return new int[] { (int)NXIoFastInputsConfiguration.NoParameter, (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz, (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz, (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz, (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive, (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz, (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz, (int)NXIoFastInputsConfiguration.EncoderABiTiming };
                        // Example: previous = PeriodMeas returns {PeriodMeas}. PeriodMeas does not
                        // appear in the eight-value list above, so it can only be reached this
                        // way.
                        case (int)NXIoFastInputsConfiguration.PeriodMeas:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl1kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl50kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl200kHz:
                            return new int[] { previousFastInputConfiguration };
                    }

                    // An unmatched previous value falls out here and gets the empty array.
                    break;
                case 3:
                    // Input 3 takes eight previous modes to a list of four values, and pins four
                    // other modes.
                    switch (previousFastInputConfiguration)
                    {
                        case (int)NXIoFastInputsConfiguration.NoParameter:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz:
                        case (int)NXIoFastInputsConfiguration.PeriodMeas:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl1kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl50kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl200kHz:
                        case (int)NXIoFastInputsConfiguration.EncoderABiTiming:
                            // Only four of the eight previous modes that reach this line appear in
                            // the returned list. Example: previous = PeriodMeas returns
                            // {NoParameter, FreqMeasUpTo60kHz, FreqMeasUpTo120kHz,
                            // EncoderABiTiming}, which does not contain PeriodMeas.
                            return new int[] { (int)NXIoFastInputsConfiguration.NoParameter, (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz, (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz, (int)NXIoFastInputsConfiguration.EncoderABiTiming };
                        // Example: previous = FreqMeasUpTo200kHz returns {FreqMeasUpTo200kHz}.
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz:
                            return new int[] { previousFastInputConfiguration };
                    }

                    // An unmatched previous value falls out here and gets the empty array.
                    break;
            }

            // An empty array means nothing may be chosen. Callers get it for an unknown index or
            // an unrecognised previous value, not an exception.
            return new int[] { };
        }

        /// <summary>
        /// Gets the <see cref="CounterInterruptConfiguration" /> for the desired counter interrupt.
        /// </summary>
        /// <param name="binding">The binding.</param>
        /// <param name="counterInterruptIndex">Index of the counter interrupt.</param>
        /// <returns>The desired <see cref="CounterInterruptConfiguration" />.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">counterInterruptIndex - The argument '{0}' with value '{1}' must be between '0' and '3'.</exception>
        public override int GetCounterInterruptConfiguration(object binding, int counterInterruptIndex)
        {
            // The direct cast throws InvalidCastException if binding is another type. A null
            // binding with index 0 to 3 fails with NullReferenceException when the property is
            // read.
            NX3003IoFastInputsBinding cpuBinding = (NX3003IoFastInputsBinding)binding;
            switch (counterInterruptIndex)
            {
                case 0:
                    // The enum is returned as its underlying integer, matching the int arrays used
                    // by the GetValidValues methods.
                    return (int)cpuBinding.Counter00Interrupt;
                case 1:
                    return (int)cpuBinding.Counter01Interrupt;
                case 2:
                    return (int)cpuBinding.Counter02Interrupt;
                case 3:
                    return (int)cpuBinding.Counter03Interrupt;
                default:
                    // Indices outside 0 to 3 throw here, because only four interrupt properties
                    // exist; the message states that range.
                    throw new ArgumentOutOfRangeException(
                        nameof(counterInterruptIndex),
                        counterInterruptIndex,
                        string.Format(
                            "The argument '{0}' with value '{1}' must be between '0' and '3'.",
                            nameof(counterInterruptIndex),
                            counterInterruptIndex));
            }
        }

        /// <summary>
        /// Gets the valid values for a counter interrupt from the NX3003 fast input value.
        /// </summary>
        /// <param name="counterInterruptIndex">Index of the counter interrupt.</param>
        /// <param name="fastInputValue">The NX3003 fast input value.</param>
        /// <returns>An array with the valid values that can be chosen for the counter interrupt.</returns>
        public override int[] GetValidValuesCI(int counterInterruptIndex, int fastInputValue)
        {
            // A counter interrupt can use a flank event only when its fast input is in a counting
            // or measuring mode; otherwise only Disabled is offered.
            switch (counterInterruptIndex)
            {
                // Interrupt 0 allows interrupt options for ten modes. These are all of input 0's
                // modes except NoParameter and EncoderABiTiming.
                case 0:
                    switch (fastInputValue)
                    {
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz:
                        case (int)NXIoFastInputsConfiguration.PeriodMeas:
                        case (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl1kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl50kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl200kHz:
                            // Every allowing case returns the same three options, with Disabled
                            // first.
                            return new int[]
                            {
                                (int)CounterInterruptConfiguration.Disabled,
                                (int)CounterInterruptConfiguration.InterruptTaskComparer0,
                                (int)CounterInterruptConfiguration.InterruptTaskComparer0Or1
                            };
                        // NoParameter, EncoderABiTiming and any unlisted value leave only Disabled.
                        default:
                            // A fresh single-element array is built on each call.
                            return new int[]
                            {
                                (int)CounterInterruptConfiguration.Disabled
                            };
                    }

                // Interrupts 1 and 3 share one rule: only the two lower frequency-measurement
                // modes allow interrupts. Example: fastInputValue = FreqMeasUpTo200kHz returns
                // {Disabled}.
                case 1:
                case 3:
                    switch (fastInputValue)
                    {
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz:
                            return new int[]
                            {
                                (int)CounterInterruptConfiguration.Disabled,
                                (int)CounterInterruptConfiguration.InterruptTaskComparer0,
                                (int)CounterInterruptConfiguration.InterruptTaskComparer0Or1
                            };
                        // This covers NoParameter, EncoderABiTiming, the counting modes, period
                        // measurement and any unknown value.
                        default:
                            return new int[]
                            {
                                (int)CounterInterruptConfiguration.Disabled
                            };
                    }

                case 2:
                    // Interrupt 2 allows interrupt options for six modes. These are input 2's
                    // eight-value list minus NoParameter and EncoderABiTiming.
                    switch (fastInputValue)
                    {
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo60kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo120kHz:
                        case (int)NXIoFastInputsConfiguration.FreqMeasUpTo200kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountAlwaysActive:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl33kHz:
                        case (int)NXIoFastInputsConfiguration.PulseCountForAppl100kHz:
                            return new int[]
                            {
                                (int)CounterInterruptConfiguration.Disabled,
                                (int)CounterInterruptConfiguration.InterruptTaskComparer0,
                                (int)CounterInterruptConfiguration.InterruptTaskComparer0Or1
                            };
                        // Example: fastInputValue = PulseCountForAppl1kHz returns {Disabled},
                        // since that mode is not in the six above.
                        default:
                            return new int[]
                            {
                                (int)CounterInterruptConfiguration.Disabled
                            };
                    }

                default:
                    // An index beyond 0 to 3 gets an empty array here, whereas
                    // GetCounterInterruptConfiguration throws for the same index.
                    return new int[] { };
            }
        }
    }
}
