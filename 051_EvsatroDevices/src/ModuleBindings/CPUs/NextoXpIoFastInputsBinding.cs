using System.Diagnostics.CodeAnalysis;

using DeviceBinding;

using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Fast input device binding.
    /// </summary>
    public class NextoXpIoFastInputsBinding : CommonIoFastInputsBinding
    {
        /// <summary>
        /// Gets or sets Counter Interrupt for Counter 00.
        /// </summary>
        [ParameterBind(2147484164)]
        [NextoXpIoCounterInterruptConfigurationVerifier(0)]
        public CounterInterruptConfiguration Counter00Interrupt { get; set; }

        /// <summary>
        /// Gets the valid values for a Fast Input based on the index given.
        /// </summary>
        /// <param name="fastInputIndex">Index of fast input.</param>
        /// <param name="previousFastInputConfiguration">
        /// The previous Fast Input Configuration value.
        /// </param>
        /// <returns>A list of values corresponding to the valid values.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public int[] GetValidValues(int fastInputIndex, int previousFastInputConfiguration)
        {
            // Indexes 0 and 3 ignore previousFastInputConfiguration. Only indexes 1 and 2 narrow
            // their choices by it.
            switch (fastInputIndex)
            {
                case 0:
                    return new int[]
                    {
                        0,
                        6,
                        7,
                        8,
                        9,
                        10
                    };

                case 1:
                    // A previous value of 0 or 6 to 10 locks index 1 to that same value, so a
                    // previous 8 gives {8}. Any other value offers {0, 20}.
                    if (previousFastInputConfiguration == 0 ||
                        (previousFastInputConfiguration >= 6 && previousFastInputConfiguration <= 10))
                    {
                        return new int[] { previousFastInputConfiguration };
                    }
                    else
                    {
                        return new int[]
                        {
                            0,
                            20
                        };
                    }

                case 2:
                    // Only 6, 8 and 10 lock index 2 to the previous value. The values 0, 7, 9 and
                    // any other value offer {0, 20}.
                    switch (previousFastInputConfiguration)
                    {
                        case 0:
                        case 7:
                        case 9:
                            return new int[] { 0, 20 };
                        case 6:
                        case 8:
                        case 10:
                            return new int[] { previousFastInputConfiguration };
                        default:
                            return new int[] { 0, 20 };
                    }

                case 3:
                    return new int[]
                    {
                        0,
                        20
                    };

                default:
                    // Indexes outside 0 to 3 get an empty array, so no value is valid for them.
                    return new int[] { };
            }
        }

        /// <summary>
        /// Get the Counter Interrupt Configuration value.
        /// </summary>
        /// <param name="binding">
        /// The binding.
        /// </param>
        /// <param name="counterInterruptIndex">
        /// The counter interrupt index.
        /// </param>
        /// <returns>
        /// The values for the Counter Interrupt source selection.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
        public int GetCounterInterruptConfiguration(NextoXpIoFastInputsBinding binding, int counterInterruptIndex)
        {
            // The value is read from the binding argument, not from this instance. Only index 0 is
            // accepted, matching the single Counter00Interrupt property.
            if (counterInterruptIndex == 0)
            {
                return (int)binding.Counter00Interrupt;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("counterInterruptIndex", counterInterruptIndex, string.Format("The argument '{0}' with value '{1}' must be '0'.", "counterInterruptIndex", counterInterruptIndex));
            }
        }

        /// <summary>
        /// Gets the valid values for a CI based on the index given.
        /// </summary>
        /// <param name="counterInterruptIndex">
        /// Counter Interrupt index.
        /// </param>
        /// <param name="fastInputValue">
        /// The fast Input Value.
        /// </param>
        /// <returns>
        /// A list of values corresponding to the valid values.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
        public int[] GetValidValuesCI(int counterInterruptIndex, int fastInputValue)
        {
            //// Counter Interrupt Configuration
            if (counterInterruptIndex == 0)
            {
                // Interrupt choices open up only for a fast input value from 6 to 10. That is the
                // same range GetValidValues offers for index 0 besides 0.
                if (fastInputValue >= 6 && fastInputValue <= 10)
                {
                    return new int[] { 0, 1 };
                }
                else
                {
                    // new int[1] holds a single 0, so 0 is the only valid value.
                    return new int[1];
                }
            }
            else
            {
                return new int[1];
            }
        }
    }
}
