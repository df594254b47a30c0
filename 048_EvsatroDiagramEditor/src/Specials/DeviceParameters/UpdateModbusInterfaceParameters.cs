/*
 * Keeps a Modbus interface device's serial settings in line with the Nexto CPU's. UpdateParameters
 * reads baud rate, stop bits and parity from the CPU's explicit connector, and the current values
 * from the device's parent connector. It translates the CPU's parity code through ParityList and
 * calls SetInformationModbusInterface to write all three only when any of them differs.
 */
using System;
using System.Linq;
using CodeBase.Extensions;
using CodeBase.Objects;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Specials.DeviceParameters
{
	public static class UpdateModbusInterfaceParameters
	{
		/// <summary>
		/// These hold the same numbers as the interface parameter ids in DeviceParameterHelper.
		/// Here they read the current values from the parent connector, while the helper's ids are
		/// used for the writes.
		/// </summary>
		private const long BaudRateParamId = 9200;
		private const long StopBitsParamId = 9204;
		private const long ParityParamId = 9202;

		public static bool IsModbusInterface(_3S.ElreVia.Core.Objects.IMetaObjectStub objectStub)
		{
			return objectStub.IsDevice(DeviceParameterHelper.ModbusInterfaceType, DeviceParameterHelper.ModbusInterfaceId);
		}

		public static void UpdateParameters(_3S.ElreVia.Core.Objects.IMetaObjectStub deviceStub)
		{
			if (!IsModbusInterface(deviceStub)) return;
			// Takes the first explicit connector of type 60002 under the Nexto CPU found for this
			// device.
			var cpu = NextoDeviceHelper.GetNextoCpuDeviceFrom(deviceStub).GetExplicitConnectors(60002).FirstOrDefault();
			var projectHandle = AP.PrimaryProject.Handle;

			// Objects are fetched with the primary project's handle rather than the stub's own
			// ProjectHandle.
			var explicitConnector = AP.ObjectManager.GetObjectToRead(projectHandle, cpu.ObjectGuid).Object as _3S.ElreVia.DeviceObject.IExplicitConnector;

			// On the CPU connector, baud rate is parameter 2, stop bits 5 and parity 3. On the
			// device's parent connector they are 9200, 9204 and 9202.
			var parameterBaudRate = ParameterHelper.GetConnectorParameter(2, explicitConnector);
			var parameterStopBits = ParameterHelper.GetConnectorParameter(5, explicitConnector);
			var parameterParity = ParameterHelper.GetConnectorParameter(3, explicitConnector);

			var deviceObject = AP.ObjectManager.GetObjectToRead(projectHandle, deviceStub.ObjectGuid).Object as _3S.ElreVia.DeviceObject.IDeviceObject;

			var parentConnector = ParameterHelper.GetParentConnector(deviceObject);
			var parameterConfigHmiBaudRate = ParameterHelper.GetConnectorParameter(BaudRateParamId, parentConnector);
			var parameterConfigHmiStopBits = ParameterHelper.GetConnectorParameter(StopBitsParamId, parentConnector);
			var parameterConfigHmiParity = ParameterHelper.GetConnectorParameter(ParityParamId, parentConnector);

			// The CPU stores parity as a code such as "1", while the interface stores the literal
			// such as "'ODD'". A code outside 0 to 2 throws KeyNotFoundException here.
			var parameterConfigHmiParityValue = DeviceParameterHelper.ParityList[parameterParity.Value];

			// Comparisons ignore case under the invariant culture, so "'odd'" matches "'ODD'".
			// When all three are equal, nothing is written and no modify-and-save takes place.
			if (!parameterBaudRate.Value.Equals(parameterConfigHmiBaudRate.Value, StringComparison.InvariantCultureIgnoreCase) ||
				!parameterStopBits.Value.Equals(parameterConfigHmiStopBits.Value, StringComparison.InvariantCultureIgnoreCase) ||
				!parameterConfigHmiParityValue.Equals(parameterConfigHmiParity.Value, StringComparison.InvariantCultureIgnoreCase))
			{
				SetInformationModbusInterface(deviceStub, parameterBaudRate.Value, parameterStopBits.Value, parameterConfigHmiParityValue);
			}
		}

		public static void SetInformationModbusInterface(_3S.ElreVia.Core.Objects.IMetaObjectStub deviceStub, string baudRate, string stopBits, string parity)
		{
			new DeviceEditor(deviceStub).TryModifyAndSaveObject(editor => {

					var deviceEditor = (DeviceEditor)editor;
					// All three values go to connectors of module type 92 in a single
					// modify-and-save pass.
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.ModbusInterfaceConModuleType, DeviceParameterHelper.ParameterModbusInterfaceBaudRate, baudRate);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.ModbusInterfaceConModuleType, DeviceParameterHelper.ParameterModbusInterfaceStopBits, stopBits);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.ModbusInterfaceConModuleType, DeviceParameterHelper.ParameterModbusInterfaceParity, parity);
				});
		}
	}
}
