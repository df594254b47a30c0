#region Using Directives

using CodeBase.Verifiers;
using DeviceBinding;
using CodeBase.DeviceBinding;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// This class represents the standard digital inputs configuration related to the integrated I/O of the NX3003 module.
	/// </summary>
	/// <remarks>
	/// This will be a special handling binding, with mapping variable parameter where will be kept the user defined variable name.
	/// </remarks>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.Modules.NX3003), nameof(Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	[ParametersListHeader(ParameterListHeaderId)]
	[Point(FirstParameterId)]
	public class NX3003IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
	{
		/// <summary>
		/// This class has no state of its own. The class attributes tie the inherited digital-input
		/// mapping properties to the NX3003 device on the "Nexto.IO" connector, reusing the
		/// inherited list header and first point ids.
		/// </summary>
		public NX3003IoMappingsDigitalInputsBinding()
		{
		}
	}

	//////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// This class represents the standard digital outputs configuration related to the integrated I/O of the NX3003 module.
	/// </summary>
	/// <remarks>
	/// This will be a special handling binding, with mapping variable parameter where will be kept the user defined variable name.
	/// </remarks>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.Modules.NX3003), nameof(Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	[ParametersListHeader(ParameterListHeaderId)]
	[Point(FirstParameterId)] // It will be Index parameter.
	public class NX3003IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
	{


		//////////////////////////////////////////////////////////////////////////
		// Constructors
		//////////////////////////////////////////////////////////////////////////

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NX3003IoMappingsDigitalOutputsBinding"/> class.
		/// </summary>
		public NX3003IoMappingsDigitalOutputsBinding()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NX3003IoMappingsDigitalOutputsBinding"/> class.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="variableName">Name of the variable.</param>
		/// <param name="channelName">Name of the channel.</param>
		/// <param name="description">The description.</param>
		/// <param name="dataType">Type of the data.</param>
		public NX3003IoMappingsDigitalOutputsBinding(int index, string variableName, string channelName, string description, string dataType = "BOOL")
		{
			// All five subelements are assigned in one step without validation. A null variable,
			// channel name or description is stored as null.
			Index = index;
			VariableName = variableName;
			// This goes through the inherited setter, so a null or empty dataType yields "BOOL"
			// rather than an empty type. The optional default of "BOOL" gives the same result.
			DataType = dataType;
			ChannelName = channelName;
			Description = description;
		}

		#endregion
	}
}
