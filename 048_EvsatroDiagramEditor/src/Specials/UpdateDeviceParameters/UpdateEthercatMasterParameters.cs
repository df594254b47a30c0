/*
 * Applies target-setting defaults to EtherCAT master devices: network selection by name, interface
 * name, slave auto-restart and two destination addresses. UpdateParameterEthercat gathers the five
 * values and replaces the interface name for Nexto PLCs. SetInformationInEthercat writes them in
 * one modify-and-save pass.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeBase.Objects;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace Evsatro.DiagramEditor.Specials.UpdateDeviceParameters
{
	public static class UpdateEthercatMasterParameters
	{
		public static void UpdateParameterEthercat(IMetaObjectStub deviceStub, IDeviceIdentification plcDevIdent)
		{
			// Both the plain and the SoftMotion EtherCAT masters qualify; anything else returns
			// unchanged.
			if (!EthercatHelper.IsEthercatMaster(deviceStub) && !EthercatHelper.IsEthercatMasterSoftMotion(deviceStub))
				return;

			var selectNetworkByName = LocalTargetSettings.GetEthercatMasterSelectNetworkByNameDefaultValue(plcDevIdent);
			var interfaceName = LocalTargetSettings.GetEthercatInterfaceNameDefaultValue(plcDevIdent);
			var slaveAutoRestart = LocalTargetSettings.GetEthercatMasterSlaveAutoRestartDefaultValue(plcDevIdent);
			var firstDstAddress = LocalTargetSettings.GetEthercatFirstDestAddressDefaultValue(plcDevIdent);
			var secondDstAddress = LocalTargetSettings.GetEthercatSecondDestAddressDefaultValue(plcDevIdent);

			if (NextoDeviceHelper.IsNextoPlcDevice(plcDevIdent))
			{
				// For a Nexto PLC, the interface name is the default value of parameter 18 on the
				// parent object, viewed as a connector. This replaces the target-setting default.
				var cpu = Stubber.ToStub(AP.PrimaryProject, deviceStub.ParentObjectGuid).To<IConnector>();
				interfaceName = ParameterHelper.GetConnectorParameter(18, cpu).DefaultValue;

			}
			// All five values must be non-null or nothing is written, and this includes the Nexto
			// interface name.
			if (selectNetworkByName != null && interfaceName != null && slaveAutoRestart != null && firstDstAddress != null && secondDstAddress != null)
			{
				SetInformationInEthercat(deviceStub, selectNetworkByName, interfaceName, slaveAutoRestart, firstDstAddress, secondDstAddress);
			}
		}

		public static void SetInformationInEthercat(IMetaObjectStub deviceStub, string selectNetworkByName, string interfaceName, string slaveAutoRestart, string firstDstAddress, string secondDstAddress)
		{
			new DeviceEditor(deviceStub).TryModifyAndSaveObject(editor => {
				var deviceEditor = (DeviceEditor)editor;
				// Every write targets connectors of module type 0x40 (64). 805392384 is the slave
				// auto-restart id from DeviceParameterHelper, and the other ids are given inline.
				DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == 0x40, DeviceParameterHelper.ParameterEthercatMasterSlaveAutoRestart, slaveAutoRestart);
				DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == 0x40, 805458176, selectNetworkByName);
				DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == 0x40, 1073741832, secondDstAddress);
				DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == 0x40, 1073741831, firstDstAddress);
				DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == 0x40, 805457920, interfaceName);
			});
		}
	}
}
