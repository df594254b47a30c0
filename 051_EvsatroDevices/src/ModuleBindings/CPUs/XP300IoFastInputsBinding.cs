using DeviceBinding;


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// This class represents the fast inputs configuration related to the integrated I/O of the XP300 module.
	/// </summary>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	public class XP300IoFastInputsBinding : NextoXpIoFastInputsBinding
	{
		/// <summary>
		/// This class has no members of its own. All behaviour comes from
		/// NextoXpIoFastInputsBinding; this class only binds it to XP300.
		/// </summary>
		public XP300IoFastInputsBinding()
		{
		}
	}
}
