#region Using Directives

using CodeBase.Verifiers;
using DeviceBinding;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// This class represents the standard digital outputs configuration related to the integrated I/O of the XP300 module.
	/// </summary>
	/// <remarks>
	/// This will be a special handling binding, with mapping variable parameter where will be kept the user defined variable name.
	/// </remarks>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	[ParametersListHeader(ParameterListHeaderId)]
	[Point(FirstParameterId)] // It will be Index parameter.
	public class XP300IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
	{
		/// <summary>
		/// This class adds nothing. Its header id 0x80000780 and first point 0x80000782 are the
		/// constants inherited from CommonIoMappingsDigitalOutputsBinding, shared with the NX3003
		/// outputs binding.
		/// </summary>
		public XP300IoMappingsDigitalOutputsBinding()
		{
		}
	}
}
