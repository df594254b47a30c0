using CodeBase.DeviceBinding;


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// This class represents the fast inputs configuration related to the integrated I/O of the XP315 module.
	/// </summary>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP315), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	public class XP315IoFastInputsBinding : NextoXpIoFastInputsBinding
	{
		/// <summary>
		/// This class has no members of its own. All behaviour comes from
		/// NextoXpIoFastInputsBinding; this class only binds it to XP315.
		/// </summary>
		public XP315IoFastInputsBinding()
		{
		}
	}
}
