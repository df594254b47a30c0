#region Using Directives

using DeviceBinding;

using CodeBase.DeviceBinding;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// This class represents the fast outputs configuration related to the integrated I/O of the XP325 module.
	/// </summary>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP325), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	public class XP325IoFastOutputsBinding : CommonIoFastOutputsBinding
	{
		/// <summary>
		/// This class adds nothing. The four fast output properties and their parameter ids come
		/// from CommonIoFastOutputsBinding, bound here to XP325.
		/// </summary>
		public XP325IoFastOutputsBinding()
		{
		}
	}
}
