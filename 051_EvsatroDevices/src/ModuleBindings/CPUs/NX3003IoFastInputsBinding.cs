/*
 * Describes the NX3003 CPU's fast-input parameters on its IO connector and the rules that narrow
 * the values they may take. Four counter-interrupt properties are bound to device parameters, each
 * checked by a verifier built with its index. GetValidValues narrows a fast input's choices using
 * a previous configuration value. GetValidValuesCI narrows a counter interrupt's choices using a
 * fast-input value. GetCounterInterruptConfiguration reads an interrupt back by number as an int.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(NX3003), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class NX3003IoFastInputsBinding : NextoIoFastInputsBinding
    {
        #region Counter Interrupts

        /// <summary>
        /// The index in the verifier (0 to 3) matches the case that
        /// GetCounterInterruptConfiguration uses to read this property. Keep the parameter ID, the
        /// verifier index and that switch in step when renumbering.
        /// </summary>
        [ParameterBind((UInt32)ParameterIdentification.IoFastInputsCounterInt00)]
        [NextoIoCounterInterruptConfigurationVerifier(0)]
        public CounterInterruptConfiguration Counter00Interrupt { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoFastInputsCounterInt01)]
        [NextoIoCounterInterruptConfigurationVerifier(1)]
        public CounterInterruptConfiguration Counter01Interrupt { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoFastInputsCounterInt02)]
        [NextoIoCounterInterruptConfigurationVerifier(2)]
        public CounterInterruptConfiguration Counter02Interrupt { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoFastInputsCounterInt03)]
        [NextoIoCounterInterruptConfigurationVerifier(3)]
        public CounterInterruptConfiguration Counter03Interrupt { get; set; }

        #endregion

        #region NextoIoFastInputsBinding overrides.

        /// <summary>
        /// Input 0 ignores previousFastInputConfiguration and gets the full list. For inputs 1 to
        /// 3, the previous value either opens a shared set or, if it is in that input's pinned
        /// group, limits the result to itself. A previous value in neither group (for example 11),
        /// or any index other than 0 to 3, falls through to an empty array rather than an
        /// exception.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public override int[] GetValidValues(int fastInputIndex, int previousFastInputConfiguration)
        {
            switch (fastInputIndex)
            {
                case 0:
                    return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20 };
                case 1:
                    // Example: previous 2 gives {0, 1, 2, 20}, while any previous value from 3 to
                    // 10, such as 7, gives {7} alone.
                    switch (previousFastInputConfiguration)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 20:
                            return new int[] { 0, 1, 2, 20 };
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            return new int[] { previousFastInputConfiguration };
                    }
                    break;
                case 2:
                    // Input 2 splits the values 3 to 10 by parity. The odd ones join the shared
                    // set and the even ones pin the result, so previous 6 gives {6}.
                    switch (previousFastInputConfiguration)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 5:
                        case 7:
                        case 9:
                        case 20:
                            return new int[] { 0, 1, 2, 3, 5, 7, 9, 20 };
                        case 4:
                        case 6:
                        case 8:
                        case 10:
                            return new int[] { previousFastInputConfiguration };
                    }
                    break;
                case 3:
                    // Input 3 reverses input 2's split: even values 4 to 10 allow {0, 1, 2, 20},
                    // and odd values 3 to 9 pin the result, so previous 5 gives {5}.
                    switch (previousFastInputConfiguration)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 4:
                        case 6:
                        case 8:
                        case 10:
                        case 20:
                            return new int[] { 0, 1, 2, 20 };
                        case 3:
                        case 5:
                        case 7:
                        case 9:
                            return new int[] { previousFastInputConfiguration };
                    }
                    break;
            }
            return new int[] { };
        }

        /// <summary>
        /// The binding is cast to this class, so an object of another type throws
        /// InvalidCastException. A null passes the cast but fails on the property read.
        /// </summary>
        public override int GetCounterInterruptConfiguration(object binding, int counterInterruptIndex)
        {
            var specificBinding = (NX3003IoFastInputsBinding)binding;
            switch (counterInterruptIndex)
            {
                case 0:
                    return (int)specificBinding.Counter00Interrupt;
                case 1:
                    return (int)specificBinding.Counter01Interrupt;
                case 2:
                    return (int)specificBinding.Counter02Interrupt;
                case 3:
                    return (int)specificBinding.Counter03Interrupt;
                default:
                    // Unlike the two GetValidValues methods, an index outside 0 to 3 throws here
                    // instead of yielding an empty array.
                    throw new ArgumentOutOfRangeException(nameof(counterInterruptIndex), counterInterruptIndex, $"The argument '{nameof(counterInterruptIndex)}' with value '{counterInterruptIndex}' must be between '0' and '3'.");
            }
        }

        /// <summary>
        /// Returns {0, 1, 2} when fastInputValue is in the interrupt's accepted list, otherwise {0}
        /// alone. An index outside 0 to 3 gives an empty array. Example: interrupt 2 with value 5
        /// gives {0, 1, 2}, and with value 4 gives {0}.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public override int[] GetValidValuesCI(int counterInterruptIndex, int fastInputValue)
        {
            switch (counterInterruptIndex)
            {
                case 0:
                    switch (fastInputValue)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            return new int[] { 0, 1, 2 };
                        default:
                            return new int[] { 0 };
                    }
                // Interrupts 1 and 3 share the narrowest list, values 1 and 2. Interrupt 0 accepts
                // 1 to 10, and interrupt 2 accepts 1, 2 and the odd values 3 to 9.
                case 1:
                case 3:
                    switch (fastInputValue)
                    {
                        case 1:
                        case 2:
                            return new int[] { 0, 1, 2 };
                        default:
                            return new int[] { 0 };
                    }
                case 2:
                    switch (fastInputValue)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 5:
                        case 7:
                        case 9:
                            return new int[] { 0, 1, 2 };
                        default:
                            return new int[] { 0 };
                    }
            }
            return new int[] { };
        }

        #endregion
    }
}
