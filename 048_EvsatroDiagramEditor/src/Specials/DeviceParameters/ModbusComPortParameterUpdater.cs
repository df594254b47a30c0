/*
 * Turns on automatic reconnection for Modbus COM port devices by writing "TRUE" to their
 * auto-reconnect parameter. Any other device is left untouched.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.Extensions;
using CodeBase.Objects;
using CodeObject;

namespace Evsatro.DiagramEditor.Specials.DeviceParameters
{
	public static class ModbusComPortParameterUpdater
	{
		public static bool IsModbusComPort(IMetaObjectStub objectStub)
		{
			return objectStub.IsDevice(DeviceParameterHelper.ModbusComPortType, DeviceParameterHelper.ModbusComPortId);
		}
 
		public static void UpdateParameters(IMetaObjectStub deviceStub)
		{
			if (!IsModbusComPort(deviceStub)) return;

			new DeviceEditor(deviceStub).TryModifyAndSaveObject(editor => {

					var deviceEditor = (DeviceEditor) editor;

					// Only connectors whose module type equals the COM port device type (90)
					// receive the value, and the write happens inside TryModifyAndSaveObject.
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.ModbusComPortType, DeviceParameterHelper.ParameterModbusComPortAutoReconnect, "TRUE");
				});
		}
	}
}
