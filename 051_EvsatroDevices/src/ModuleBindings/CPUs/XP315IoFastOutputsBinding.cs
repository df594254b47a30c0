#region Using Directives

using DeviceBinding;

using CodeBase.DeviceBinding;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// This class represents the fast outputs configuration related to the integrated I/O of the XP315 module.
	/// </summary>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP315), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	public class XP315IoFastOutputsBinding : CommonIoFastOutputsBinding
	{
		/// <summary>
		/// This class adds nothing. The four fast output properties and their parameter ids come
		/// from CommonIoFastOutputsBinding, bound here to XP315.
		/// </summary>
		public XP315IoFastOutputsBinding()
		{
		}
	}
}
