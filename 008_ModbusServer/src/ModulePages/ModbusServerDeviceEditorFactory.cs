using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Modbus.Server.ModulePages
{
	/// <summary>
	/// This class represents the device editor factory for the device ModbusServer. This factory must be used to create ModbusServerDeviceEditor class. 
	/// </summary>
	[TypeGuid("{84E983D4-7B57-4ae0-964B-815C80A5B8A1}")]
	public class ModbusServerDeviceEditorFactory : IDeviceEditorFactory
	{
		/// <summary>
		/// Create the DeviceEditor for this Device.
		/// </summary>
		/// <param name="deviceObject">The device object of this device.</param>
		/// <param name="paramFilter">A filter for device parameters.</param>
		/// <returns>The DeviceEditor for this Device.</returns>
		public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
		{
			return new ModbusServerDeviceEditor();
		}

		/// <summary>
		/// Returns the capability af this DeviceEditorFactory to create a device editor for a device.
		/// </summary>
		/// <param name="deviceObject">The device for which the editor shall be created.</param>
		/// <returns>
		/// Match capability of the family factory.
		/// </returns>
		public int GetMatch(IDeviceObject deviceObject)
		{
			// Device ids for the server and the slave; both are handled by the same editor.
			var isModbusServer = deviceObject.DeviceIdentification.Id == "1026 G003";
			var isModbusSlave = deviceObject.DeviceIdentification.Id == "1026 G001";
			// Module identifications are excluded, so only top-level devices with these ids match.
			// 1000 claims the device; -1 declines it.
			return (isModbusSlave || isModbusServer) && !(deviceObject.DeviceIdentification is IModuleIdentification) ? 1000 : -1;
		}
	}
}
