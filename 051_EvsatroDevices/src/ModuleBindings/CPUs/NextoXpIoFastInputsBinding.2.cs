namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using System;
    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;

    /// <summary>
    ///     Binding class of Fast Inputs parameters on common CPUs' Integrated I/O's embedded connector.
    ///     Note that, not all parameters are configurable for all devices.
    /// </summary>
    public class NextoXpIoFastInputsBinding : CommonIoFastInputsBinding
    {
        /// <summary>
        ///     Gets or sets the counter 0 interrupt configuration.
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputComparerConfigurationOffset)]
        [Exportable]
        [NextoXpIoCounterInterruptConfigurationVerifier(0)]
        public CounterInterruptConfiguration Counter00Interrupt
        {
            // This is First + 3 = 0x80000204, which lies inside FI0's four-ID block and not in a
            // separate range.
            get; set;
        }

        /// <summary>
        /// A way to get the valid values from a Fast Input Index in Nexto IO connector binding
        /// </summary>
        /// <param name="fastInputIndex">Fast Input Index <see cref="int"/></param>
        /// <param name="previousFastInputConfiguration">Fast Input Configuration of the previous Fast Input <see cref="int"/></param>
        /// <returns>A list of integer values valid for the index</returns>
        public int[] GetValidValues(int fastInputIndex, int previousFastInputConfiguration)
        {
            // The choices for each fast input depend on the configuration of the input before it,
            // so indexes must be evaluated in order from 0 upward.
            switch (fastInputIndex)
            {
                case 0:
                    return new[] { 0, 6, 7, 8, 9, 10 };
                case 1:
                    // For input 1, a previous value of 0 or anything from 6 to 10 allows only that
                    // same value. For example, previous 7 gives { 7 }.
                    if (previousFastInputConfiguration == 0 || ((previousFastInputConfiguration >= 6) && (previousFastInputConfiguration <= 10)))
                    {
                        return new[] { previousFastInputConfiguration };
                    }

                    // Any other previous value allows { 0, 20 }.
                    return new[] { 0, 20 };
                case 2:
                    {
                        // For input 2, only previous values 6, 8 and 10 are carried over. Values
                        // 0, 7, 9 and anything else allow { 0, 20 }.
                        switch (previousFastInputConfiguration)
                        {
                            case 0:
                            case 7:
                            case 9:
                                {
                                    return new[] { 0, 20 };
                                }

                            case 6:
                            case 8:
                            case 10:
                                {
                                    return new[] { previousFastInputConfiguration };
                                }

                            default:
                                {
                                    return new[] { 0, 20 };
                                }
                        }
                    }
                case 3:
                    // Input 3 does not depend on input 2 and always allows { 0, 20 }.
                    return new[] { 0, 20 };

                default:
                    // An index outside 0 to 3 yields an empty array, meaning no value is valid. It
                    // does not throw.
                    return new int[0];
            }
        }

        /// <summary>
        /// A way to get the counter interrupt configuration from the Nexto IO connector binding
        /// </summary>
        /// <param name="binding">Binding class for IO connector for Nexto</param>
        /// <param name="counterInterruptIndex">Index for the Counter Interrupt <see cref="int"/></param>
        /// <returns>A <see cref="int"/> value with the Counter Interrupt Configuration</returns>
        public int GetCounterInterruptConfiguration(NextoXpIoFastInputsBinding binding, int counterInterruptIndex)
        {
            // Only counter interrupt 0 is bound in this class, so any other index throws.
            if (counterInterruptIndex == 0)
            {
                return (int)binding.Counter00Interrupt;
            }

            throw new ArgumentOutOfRangeException(
                "counterInterruptIndex",
                counterInterruptIndex,
                string.Format(
                    "The argument '{0}' with value '{1}' must be '0'.",
                    "counterInterruptIndex",
                    counterInterruptIndex));
        }

        /// <summary>
        /// A way to get the valid values for a counter interrupt configuration from the Nexto IO connector binding
        /// </summary>
        /// <param name="counterInterruptIndex">Index for the Counter Interrupt configuration binding parameter</param>
        /// <param name="fastInputValue">Fast Input current value</param>
        /// <returns>The valid values of the counter interrupt a list of <see cref="int"/></returns>
        public int[] GetValidValuesCI(int counterInterruptIndex, int fastInputValue)
        {
            if (counterInterruptIndex == 0)
            {
                // Interrupt 0 can be switched only while the fast input value is between 6 and 10
                // inclusive.
                if (fastInputValue >= 6 && fastInputValue <= 10)
                {
                    return new[] { 0, 1 };
                }

                // new int[1] is the single-element array { 0 }, so only 0 is valid here.
                return new int[1];
            }

            // Every other interrupt index also gets { 0 }.
            return new int[1];
        }
    }
}
