#region Using Directives

using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using System;
using System.Diagnostics.CodeAnalysis;

using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
#endregion // Using Directives

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// This class represents the common part of all the integrated I/O fast inputs configuration related bindings.
	/// </summary>
	public class CommonIoFastInputsBinding : IDeviceBinding
	{
		#region Properties

		/// <summary>
		/// Gets or sets FI00Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputConfigurationOffset + 0)]
		[NextoIoFastInputConfigurationVerifier(0)]
		[NextoXpIoFastInputConfigurationVerifier(0)]
		public FastInputConfiguration FI00Configuration { get; set; }


		/// <summary>
		/// Gets or sets FI01Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputConfigurationOffset + 4)]
		[NextoIoFastInputConfigurationVerifier(1)]
		[NextoXpIoFastInputConfigurationVerifier(1)]
		public FastInputConfiguration FI01Configuration { get; set; }


		/// <summary>
		/// Gets or sets FI02Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputConfigurationOffset + 8)]
		[NextoIoFastInputConfigurationVerifier(2)]
		[NextoXpIoFastInputConfigurationVerifier(2)]
		public FastInputConfiguration FI02Configuration { get; set; }


		/// <summary>
		/// Gets or sets FI03Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputConfigurationOffset + 12)]
		[NextoIoFastInputConfigurationVerifier(3)]
		[NextoXpIoFastInputConfigurationVerifier(3)]
		public FastInputConfiguration FI03Configuration { get; set; }

		#endregion // Properties


		#region IDeviceBinding Members


		/// <summary>
		/// The meta object bounded to this binding
		/// </summary>
		public IMetaObject MetaObject { get; private set; }

		#endregion // IDeviceBinding Members


		#region Public Methods


		/// <summary>
		/// Sets the meta-object to which the binding is bounded.
		/// </summary>
		/// <param name="metaObject">The given meta-object.</param>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			// The fast input configuration ids use a stride of 4 from 0x80000201, giving
			// 0x80000201, 0x80000205, 0x80000209 and 0x8000020D. This leaves three ids after each
			// input. This method is the only write to MetaObject.
			MetaObject = metaObject;
		}


		/// <summary>
		/// Gets the fast input configuration.
		/// </summary>
		/// <param name="fastInputBinding">The fast input binding.</param>
		/// <param name="fastInputIndex">Index of the fast input.</param>
		/// <returns>The fast input selected value.</returns>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
		public int GetFastInputConfiguration(CommonIoFastInputsBinding fastInputBinding, int fastInputIndex)
		{
			// The value is read from the argument, not from this instance, so any fast inputs
			// binding can be queried. A null binding with an index from 0 to 3 fails when its
			// property is read.
			switch (fastInputIndex)
			{
				case 0:
					// The cast returns the enum's underlying integer, which is the ordinal that
					// callers compare and pass on.
					return (int)fastInputBinding.FI00Configuration;
				case 1:
					return (int)fastInputBinding.FI01Configuration;
				case 2:
					return (int)fastInputBinding.FI02Configuration;
				case 3:
					return (int)fastInputBinding.FI03Configuration;
			}

			// There is no default case, so every index outside 0 to 3, including negative ones,
			// reaches this throw. Adding a fifth fast input needs a new case here as well as a new
			// property.
			throw new ArgumentOutOfRangeException(
				nameof(fastInputIndex),
				fastInputIndex,
				$"The argument '{nameof(fastInputIndex)}' with value '{fastInputIndex}' " +
				$"must be between '0' and '3'.");
		}

		#endregion // Public Methods
	}
}
