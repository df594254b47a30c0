/*
 * Turns on automatic reconnection for Modbus TCP master devices, writing "TRUE" through the same
 * modify-and-save pattern as the COM port updater. Other devices return early.
 */
using System;
using _3S.ElreVia.Core.Objects;
using CodeBase.Extensions;
using CodeBase.Objects;
using CodeObject;

namespace Evsatro.DiagramEditor.Specials.DeviceParameters
{
	public static class ModbusTcpMasterParameterUpdater
	{
		public static bool IsModbusTcpMaster(IMetaObjectStub objectStub)
		{
			return objectStub.IsDevice(DeviceParameterHelper.ModbusTcpMasterType, DeviceParameterHelper.ModbusTcpMasterId);
		}

		public static void UpdateParameters(IMetaObjectStub deviceStub)
		{
			if (!IsModbusTcpMaster(deviceStub)) return;

			new DeviceEditor(deviceStub).TryModifyAndSaveObject(editor =>
			{
				var deviceEditor = (DeviceEditor)editor;

				// A connector must match both module type 88 and the interface name
				// "Common.ModbusTCPMaster". The name is compared ignoring case, so
				// "common.modbustcpmaster" also qualifies.
				DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.ModbusTcpMasterType && connector.Interface.Equals(DeviceParameterHelper.ModbusTcpMasterInterface, StringComparison.OrdinalIgnoreCase), DeviceParameterHelper.ParameterModbusTcpMasterAutoReconnect, "TRUE");
			});
		}
	}
}
