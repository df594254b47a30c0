#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	/// <summary>
	/// The base of the fast inputs bindings that provide the valid configuration values of the fast inputs and counter interrupts.
	/// </summary>
	public abstract class NextoIoFastInputsBinding : CommonIoFastInputsBinding
	{
		#region Public Methods

		/// <summary>
		/// Gets the valid values (including the selected one).
		/// </summary>
		/// <param name="fastInputIndex">Index of the fast input.</param>
		/// <param name="previousFastInputConfiguration">The previous fast input configuration ordinal.</param>
		/// <returns>An array containing the valid values.</returns>
		public abstract int[] GetValidValues(int fastInputIndex, int previousFastInputConfiguration);


		/// <summary>
		/// Gets the counter interrupt configuration.
		/// </summary>
		/// <param name="binding">The binding.</param>
		/// <param name="counterInterruptIndex">Index of the counter interrupt.</param>
		/// <returns>The CI configuration.</returns>
		public abstract int GetCounterInterruptConfiguration(object binding, int counterInterruptIndex);


		/// <summary>
		/// Gets the valid values ci.
		/// </summary>
		/// <param name="counterInterruptIndex">Index of the counter interrupt.</param>
		/// <param name="fastInputValue">The fast input value.</param>
		/// <returns>An array containing the valid counter interrupt values.</returns>
		public abstract int[] GetValidValuesCI(int counterInterruptIndex, int fastInputValue);

		#endregion // Public Methods
	}
}
