#region Using Directives

using DeviceBinding;

using CodeBase.DeviceBinding;

#endregion // Using Directives


namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// This class represents the fast outputs configuration related to the integrated I/O of the XP300 module.
	/// </summary>
	/// <remarks>
	/// In the device description file (gide) dialog there are muated defined parameters from the description fiel and parameters.xml file
	/// Will be keept here to make sure XP300 have the same parameters IDs (indepentent of any changes in the description files).
	/// </remarks>
	[DeviceBind(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300), nameof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId), "")]
	[ConnectorBind("Nexto.IO")]
	public class XP300IoFastOutputsBinding : CommonIoFastOutputsBinding
	{
		/// <summary>
		/// This class is empty. The parameter ids stay fixed because they are compile-time
		/// constants inherited from CommonIoFastOutputsBinding (0x80000301 to 0x80000304), not
		/// values taken from description files.
		/// </summary>
		public XP300IoFastOutputsBinding()
		{
		}
	}
}
