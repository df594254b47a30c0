#region Using Directives

using _3S.ElreVia.Core.Objects;
using DeviceBinding;

#endregion // Using Directives

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// This class represents the common part of all the integrated I/O fast outputs configuration related bindings.
	/// </summary>
	public class CommonIoFastOutputsBinding : IDeviceBinding
	{
		#region Properties

		/// <summary>
		/// Gets or sets FO00Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO00GeneralOffset)]
		public FastOutputConfiguration FO00Configuration { get; set; }


		/// <summary>
		/// Gets or sets FO01Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO01GeneralOffset)]
		public FastOutputConfiguration FO01Configuration { get; set; }


		/// <summary>
		/// Gets or sets FO02Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO02GeneralOffset)]
		public FastOutputConfiguration FO02Configuration { get; set; }


		/// <summary>
		/// Gets or sets FO03Configuration.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO03GeneralOffset)]
		public FastOutputConfiguration FO03Configuration { get; set; }


		#endregion // Properties


		#region IDeviceBinding members


		/// <summary>
		/// Gets or sets the IMetaObject corresponding to the Device binding
		/// </summary>
		public IMetaObject MetaObject { get; private set; }

		#endregion // IDeviceBinding members


		#region Public Methods


		/// <summary>
		/// Sets the meta-object to which the binding is bounded.
		/// </summary>
		/// <param name="metaObject">The given meta-object.</param>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			// This is the only write to MetaObject, because its setter is private. Unlike the fast
			// inputs, FO00 to FO03 use consecutive ids, 0x80000301 to 0x80000304 (0x80000300 + 1 +
			// offset). FO04 to FO07 offsets are defined but bound to no property here.
			MetaObject = metaObject;
		}

		#endregion // Public Methods
	}
}
