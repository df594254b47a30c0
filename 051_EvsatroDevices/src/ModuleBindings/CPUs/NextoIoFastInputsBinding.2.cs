namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    ///     Abstract class for Fast Inputs binding class of Fast Inputs parameters on Nexto IO's embedded connector.
    /// </summary>
    public abstract class NextoIoFastInputsBinding : CommonIoFastInputsBinding
    {
        /// <summary>
        /// A way to get the valid values from a Fast Input Index in Nexto IO connector binding
        /// </summary>
        /// <param name="fastInputIndex">Fast Input Index <see cref="int"/></param>
        /// <param name="previousFastInputConfiguration">Fast Input Configuration of the previous Fast Input <see cref="int"/></param>
        /// <returns>A list of integer values valid for the index</returns>
        public abstract int[] GetValidValues(int fastInputIndex, int previousFastInputConfiguration);

        /// <summary>
        /// A way to get the counter interrupt configuration from the Nexto IO connector binding
        /// </summary>
        /// <param name="binding">Binding class for IO connector for Nexto</param>
        /// <param name="counterInterruptIndex">Index for the Counter Interrupt <see cref="int"/></param>
        /// <returns>A <see cref="int"/> value with the Counter Interrupt Configuration</returns>
        public abstract int GetCounterInterruptConfiguration(object binding, int counterInterruptIndex);

        /// <summary>
        /// A way to get the valid values for a counter interrupt configuration from the Nexto IO connector binding
        /// </summary>
        /// <param name="counterInterruptIndex">Index for the Counter Interrupt configuration binding parameter</param>
        /// <param name="fastInputValue">Fast Input current value</param>
        /// <returns>The valid values of the counter interrupt a list of <see cref="int"/></returns>
        public abstract int[] GetValidValuesCI(int counterInterruptIndex, int fastInputValue);
    }
}
