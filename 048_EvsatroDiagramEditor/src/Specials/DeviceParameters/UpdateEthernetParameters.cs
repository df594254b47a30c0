/*
 * Writes interface name, IP address, subnet mask, gateway and operating-system adjustment onto
 * Ethernet adapter devices from one of two sources. The Weldera path takes defaults from local
 * target settings for adapter A or B. The Nexto path copies host parameters from the parent
 * explicit connector. Both end in SetInformation, which applies six writes in one modify-and-save
 * pass.
 */
using CodeBase.Extensions;
using CodeBase.Objects;
using CodeBus.Ethernet;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Specials.DeviceParameters
{
	public static class UpdateEthernetParameters
	{
		public static bool IsEthernetAdapter(IMetaObjectStub stub)
		{
			return EthernetAdapter.DeviceLook.IsDevice(stub);
		}

		public static void UpdateWelderaParameters(IMetaObjectStub deviceStub, IDeviceIdentification plcDeviceIdentification, bool isLANA = true)
		{
			if (!IsEthernetAdapter(deviceStub))
				return;
			//se Lana creo Ethernet_adapter 

			var adjustOperatingSystem = isLANA ? LocalTargetSettings.GetEthernetAdapterAdjustOperatingSystemDefaultValue(plcDeviceIdentification) : LocalTargetSettings.GetEthernetBAdapterAdjustOperatingSystemDefaultValue(plcDeviceIdentification);
			// isLANA true (the default) picks the A-adapter getters and false picks the B-adapter
			// getters, for each of the five values.
			var interfaceName         = isLANA ? LocalTargetSettings.GetEthernetAdapterInterfaceNameDefaultValue(plcDeviceIdentification) : LocalTargetSettings.GetEthernetBAdapterInterfaceNameDefaultValue(plcDeviceIdentification);
			var subnetMask            = isLANA ? LocalTargetSettings.GetEthernetAdapterSubnetMaskDefaultValue(plcDeviceIdentification) : LocalTargetSettings.GetEthernetBAdapterSubnetMaskDefaultValue(plcDeviceIdentification);
			var ipAddress             = isLANA ? LocalTargetSettings.GetEthernetAdapterIpAddressDefaultValue(plcDeviceIdentification) : LocalTargetSettings.GetEthernetBAdapterIpAddressDefaultValue(plcDeviceIdentification);
			var gateway               = isLANA ? LocalTargetSettings.GetEthernetAdapterGatewayDefaultValue(plcDeviceIdentification) : LocalTargetSettings.GetEthernetBAdapterGatewayDefaultValue(plcDeviceIdentification);

			// All five defaults must exist before anything is written. If any one is null for this
			// PLC identification, the adapter keeps all its current values rather than getting a
			// partial update.
			if (interfaceName != null && ipAddress != null && subnetMask != null && gateway != null && adjustOperatingSystem != null)
			{
				SetInformation(deviceStub, interfaceName, ipAddress, subnetMask, gateway, adjustOperatingSystem);
			}
		}

		public static void UpdateNextoParameters(IMetaObjectStub devStub)
		{
			// Runs only for Ethernet adapter devices of type 110 with either of the two listed
			// device ids.
			if (!devStub.IsDevice(DeviceParameterHelper.EthernetAdapterType, 43510, 43610))
				return;

			// The values come from the parent's host parameters, so a parent that is not an
			// explicit connector ends the update.
			if (!(devStub.GetParent().To<IObject>() is IExplicitConnector explicitConnector))
				return;

			var classicAdaptater = explicitConnector.HostParameterSet.GetParameter(21);          //clasical adaptater
			var redundancyAdaptater = explicitConnector.HostParameterSet.GetParameter(4);          //redundant adaptater only for rpac (NETA 04)
			var hostInterfaceName = explicitConnector.HostParameterSet.GetParameter(18).Value;
			var gateway = explicitConnector.HostParameterSet.GetParameter(3).Value;
			var subnetMask = explicitConnector.HostParameterSet.GetParameter(2).Value;
			var ipAddress = explicitConnector.HostParameterSet.GetParameter(1).Value;
			// With switch mode enabled the interface name is parameter 21's value, otherwise it is
			// parameter 18's.
			var interfaceName = explicitConnector.IsSwitchModeEnabled() ? classicAdaptater.Value : hostInterfaceName;
			// The value passed as the IP address is parameter 4's value when the device is
			// redundant, otherwise parameter 1's.
			var redundantInterfaceName = devStub.IsRedundantFrom() ? redundancyAdaptater.Value : ipAddress;

			// On this path the operating-system adjustment is always "false".
			SetInformation(devStub, interfaceName, redundantInterfaceName, subnetMask, gateway, "false");
		}

		public static void SetInformation(IMetaObjectStub deviceStub, string interfaceName, string ipAddress, string subnetMask, string gateway, string adjustOperatingSystem)
		{
			new DeviceEditor(deviceStub).TryModifyAndSaveObject(editor => {

					var deviceEditor = (DeviceEditor)editor;
					// Single quotes are stripped and double quotes added, so 'eth0' becomes
					// "eth0". This quoted form goes to ParamEthernetNetworkInterfaceName, and the
					// raw name goes to the Unicode id.
					var interfaceNameunicode = "\"" + interfaceName.Replace("'", string.Empty) + "\"";

					// Each write targets connectors of the Ethernet adapter category (111) or
					// module type 43511. SetValue skips null arguments, so only non-null fields
					// change.
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.EthernetAdapterCategory || connector.ModuleType == 43511, DeviceParameterHelper.ParameterEthernetAdapterAdjustOperatingSystem, adjustOperatingSystem);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.EthernetAdapterCategory || connector.ModuleType == 43511, DeviceParameterHelper.ParamEthernetNetworkInterfaceNameUnicode, interfaceName);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.EthernetAdapterCategory || connector.ModuleType == 43511, DeviceParameterHelper.ParamEthernetNetworkInterfaceName, interfaceNameunicode);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.EthernetAdapterCategory || connector.ModuleType == 43511, DeviceParameterHelper.ParameterEthernetAdapterSubnetMask, subnetMask);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.EthernetAdapterCategory || connector.ModuleType == 43511, DeviceParameterHelper.ParameterEthernetAdapterIPAddress, ipAddress);
					DeviceParameterHelper.SetValue(deviceEditor, connector => connector.ModuleType == DeviceParameterHelper.EthernetAdapterCategory || connector.ModuleType == 43511, DeviceParameterHelper.ParameterEthernetAdapterGateway, gateway);
				});
		}
	}
}
