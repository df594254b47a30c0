using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using CodeBaseUI.DeviceEditor;

namespace Modbus.Server.ModulePages
{
	/// <summary>
	/// Class to be created by the framework as an editor for the device ModbusServer.
	/// </summary>
	[TypeGuid("{F5001CFA-58FC-4beb-A88E-4D1911CB02E8}")]
	public class ModbusServerDeviceEditor : AbstractDeviceEditor
	{
		/// <summary>
		/// This editor has a single page, the general parameters page.
		/// </summary>
		protected override void CreatePages()
	    {
	      AddEditorPages(new ModbusServerGeneralParametersPage(DeviceEditorFrame));
		}
	}
}
