#region Using Directives

using CodeBase.Verifiers;
using DeviceBinding;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// This class represents the standard digital inputs configuration related to the integrated I/O of the XP300 module.
	/// </summary>
	/// <remarks>
	/// This will be a special handling binding, with mapping variable parameter where will be kept the user defined variable name.
	/// </remarks>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	[ParametersListHeader(ParameterListHeaderId)]
	[Point(FirstParameterId)]
	public class XP300IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
	{
		/// <summary>
		/// This class adds nothing. DeviceBind and ConnectorBind attach the inherited digital-input
		/// mappings to XP300 on "Nexto.IO", and the header and point ids come from the base class
		/// constants.
		/// </summary>
		public XP300IoMappingsDigitalInputsBinding()
		{
		}
	}
}
