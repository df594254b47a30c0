/*
 * Gives the diagram editor typed access to per-target configuration values stored under fixed
 * setting paths. On first use, a lazily built table registers each listed path with the target
 * settings manager, together with a default, and keeps the returned registration keyed by path.
 * Each getter passes one path to a bool, int or string reader. That reader looks up the
 * registration, fetches the target settings for the given device identification and asks the
 * registration for its value there. The internal static getters need no instance of the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using CodeBase;
using _3S.ElreVia;
using Evsatro.Utilities;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor
{
	/// <summary>
	/// Class providing access to local settings used by the diagram editor.
	/// </summary>
	/// <remarks>
	/// DO NOT MAKE THE CLASS PUBLIC! -> Only for diagram editor internal use.
	/// </remarks>
	[TypeGuid("{1e72b4bd-dc70-41ef-9171-05b98c91f309}")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
		Justification = "Necessary for device editor to work.")]
	class LocalTargetSettings : ITargetSettingsUser, ILocalTargetSettings
	{
		#region TargetSettings paths

		/// <summary>
		/// Built with Path.Combine, so it uses the platform's directory separator; on Windows it
		/// yields a backslash path of the same form as the literal constants below, which are
		/// written with escaped backslashes.
		/// </summary>
		static readonly String MainTaskDefaultInterval = Path.Combine("mastertool_configuration", "main_task_default_interval");
		/// <summary>
		/// Each constant is both the key into the lazily built table and the path passed to
		/// RegisterSetting, so a getter can only read a path that the table factory has registered.
		/// </summary>
		const String EthercatMasterselectNetworkByNamePath = "mastertool_configuration\\ethercat_default_parameter\\selectNetworkByName";
		const String EthercatMasterInterfaceNamePath = "mastertool_configuration\\ethercat_default_parameter\\interface_name";
		const String EthercatMasterSlaveAutoRestartPath = "mastertool_configuration\\ethercat_default_parameter\\slaveAutoRestart";
		const String EthercatMasterFirstDestAddressPath = "mastertool_configuration\\ethercat_default_parameter\\destAddress1";
		const String EthercatMasterSecondDestAddressPath = "mastertool_configuration\\ethercat_default_parameter\\destAddress2";
		const String EthernetAdapterInterfaceNamePath = "mastertool_configuration\\ethernet_default_parameter\\interface_name";
		const String EthernetAdapterIpAddressPath = "mastertool_configuration\\ethernet_default_parameter\\IPAddress";
		const String EthernetAdapterSubnetMaskPath = "mastertool_configuration\\ethernet_default_parameter\\subnetMask";
		const String EthernetAdapterGatewayPath = "mastertool_configuration\\ethernet_default_parameter\\defaultGateway";
		const String EthernetAdapterAdjustOperatingSystemPath = "mastertool_configuration\\ethernet_default_parameter\\AdjustOperatingSystem";
		const String EthernetBAdapterInterfaceNamePath = "mastertool_configuration\\ethernetB_default_parameter\\interface_name";
		const String EthernetBAdapterIpAddressPath = "mastertool_configuration\\ethernetB_default_parameter\\IPAddress";
		const String EthernetBAdapterSubnetMaskPath = "mastertool_configuration\\ethernetB_default_parameter\\subnetMask";
		const String EthernetBAdapterGatewayPath = "mastertool_configuration\\ethernetB_default_parameter\\defaultGateway";
		const String EthernetBAdapterAdjustOperatingSystemPath = "mastertool_configuration\\ethernetB_default_parameter\\AdjustOperatingSystem";
		const String InstallBillOfMaterialsPath = "mastertool_configuration\\wizard\\install_bill_of_materials";
		const String InstallConfigAndConsuptionPath = "mastertool_configuration\\wizard\\install_configuration_and_consumption";
		const String InstallGvlIoQualities = "mastertool_configuration\\wizard\\install_gvl_io_qualities";
		const String InstallSymbolConfiguration = "mastertool_configuration\\wizard\\install_symbol_configuration";
		const String CheckSubsequentVariables = "mastertool_configuration\\check_subsequent_variables";
		/// <summary>
		/// This path and PackMode are the only ones outside the mastertool_configuration branch;
		/// they sit under codegenerator and memory-layout.
		/// </summary>
		const String MotorolaByteOrder = "codegenerator\\Motorola Byte Order";
		const String MaxDirectPointsValue = "mastertool_configuration\\max_direct_points";
		const String MaxPointsValue = "mastertool_configuration\\max_points";
		const String MaxMappingsValue = "mastertool_configuration\\max_mappings";
		const String PackMode = "memory-layout\\pack-mode";
		#region Redundancy ling PES
		/// <summary>
		/// These four settings are read by the two expansion-count getters and the two
		/// redundancy-support getters below.
		/// </summary>
		const String MaxEthernetExpansions = "mastertool_configuration\\ethernet_extension_interface_config\\max_interfaces";
		const String SupportRedundantEthernetExpansion = "mastertool_configuration\\ethernet_extension_interface_config\\has_redundancy";
		const String MaxProfibusExpansions = "mastertool_configuration\\profibus_extension_interface_config\\max_interfaces";
		const String SupportRedundantProfibusExpansion = "mastertool_configuration\\profibus_extension_interface_config\\has_redundancy";
		#endregion

		#endregion TargetSettings paths
		#region Target settings
		/// <summary>
		/// With its default thread-safety mode, Lazy runs the factory once, on the first access to
		/// Value, so the settings are registered with the manager when the first getter is called
		/// rather than when the type loads; if the factory throws, every later access rethrows the
		/// same exception.
		/// </summary>
		static readonly Lazy<TargetSettings> Settings = new Lazy<TargetSettings>(
			() =>
			{
				var localSettings = new TargetSettings();
				var mgr = AP.Deps.TargetSettingsManager;
				// The three local helpers differ only in the default passed to RegisterSetting: wb
				// registers true, wo the given value and wn null. Each stores the returned
				// registration under its path, and Dictionary.Add throws ArgumentException if a
				// path is registered twice.
				void wb(String path) => wo(path, true);
				void wo(String path, Object defaultValue) =>
					localSettings.Add(path, mgr.RegisterSetting(path, defaultValue, String.Empty, String.Empty, null, null));
				void wn(String path) =>
					localSettings.Add(path, mgr.RegisterSetting(path, null, String.Empty, String.Empty, null, null));
				wb(InstallBillOfMaterialsPath);
				wb(InstallConfigAndConsuptionPath);
				// The int settings get int defaults and the flags get false, which matches the
				// reader each getter uses: GetIntValue for the interval, limits, expansion counts
				// and pack mode, and GetBoolValue for the flags.
				wo(MainTaskDefaultInterval, 100000);
				wo(MaxDirectPointsValue, -1);
				wo(MaxPointsValue, -1);
				wo(MaxMappingsValue, -1);
				wo(CheckSubsequentVariables, false);
				wo(MotorolaByteOrder, false);
				wo(PackMode, 8);
				wo(InstallGvlIoQualities, false);
				wo(MaxEthernetExpansions, 0);
				wo(MaxProfibusExpansions, 0);
				wo(SupportRedundantEthernetExpansion, false);
				wo(SupportRedundantProfibusExpansion, false);
				// The adapter and EtherCAT paths are registered with a null default, and this
				// class reads them only as strings through GetStringValue.
				wn(EthernetAdapterAdjustOperatingSystemPath);
				wn(EthernetAdapterInterfaceNamePath);
				wn(EthernetAdapterIpAddressPath);
				wn(EthernetAdapterSubnetMaskPath);
				wn(EthernetAdapterGatewayPath);
				wn(EthernetBAdapterAdjustOperatingSystemPath);
				wn(EthernetBAdapterInterfaceNamePath);
				wn(EthernetBAdapterIpAddressPath);
				wn(EthernetBAdapterSubnetMaskPath);
				wn(EthernetBAdapterGatewayPath);
				wn(EthercatMasterselectNetworkByNamePath);
				wn(EthercatMasterInterfaceNamePath);
				wn(EthercatMasterSlaveAutoRestartPath);
				wn(EthercatMasterFirstDestAddressPath);
				wn(EthercatMasterSecondDestAddressPath);
				// The finished table is not changed afterwards; the getters only read from it
				// through the indexer.
				return localSettings;
			});
		#endregion Target settings

		#region Target settings methods
		///<inheritdoc/>
		public Boolean GetMotorolaByteOrder(IDeviceIdentification deviceIdentification)
		{
			return GetBoolValue(deviceIdentification, MotorolaByteOrder);
		}
		///<inheritdoc/>
		public Int32 GetMainTaskDefaultInterval(IDeviceIdentification targetIdentification)
		{
			// Returns the int stored under the main task interval path for this target; 100000 is
			// the default passed at registration.
			return GetIntValue(targetIdentification, MainTaskDefaultInterval);
		}
		#region Redundancy ling PES
		///<inheritdoc/>
		public Int32 GetMaximumEthernetExpansions(IDeviceIdentification targetIdentification)
		{
			// Each of these four getters reads one expansion path; the counts were registered with
			// a default of 0 and the redundancy flags with false.
			return GetIntValue(targetIdentification, MaxEthernetExpansions);
		}
		///<inheritdoc/>
		public Int32 GetMaximumProfibusExpansions(IDeviceIdentification targetIdentification)
		{
			return GetIntValue(targetIdentification, MaxProfibusExpansions);
		}
		///<inheritdoc/>
		public Boolean HasSupportRedundantEthernetExpansions(IDeviceIdentification targetIdentification)
		{
			return GetBoolValue(targetIdentification, SupportRedundantEthernetExpansion);
		}
		///<inheritdoc/>
		public Boolean HasSupportRedundantProfibusExpansions(IDeviceIdentification targetIdentification)
		{
			return GetBoolValue(targetIdentification, SupportRedundantProfibusExpansion);
		}
		#endregion
		///<inheritdoc/>
		public Boolean ShouldInstallBillOfMaterials(IDeviceIdentification deviceIdentification)
		{
			// Reads a wizard flag registered through wb, so its registration default is true,
			// unlike the other bool settings.
			return GetBoolValue(deviceIdentification, InstallBillOfMaterialsPath);
		}

		///<inheritdoc/>
		public Boolean ShouldInstallConfigConsumption(IDeviceIdentification deviceIdentification)
		{
			return GetBoolValue(deviceIdentification, InstallConfigAndConsuptionPath);
		}
		/// <summary>
		/// Returns the bool value showing if the GVL IO Qualities
		/// should be installed.
		/// </summary>
		/// <param name="deviceIdentification">The deviceIdentification of the device.</param>
		/// <returns>The bool value of the setting.</returns>
		public Boolean ShouldInstallGvlIoQualities(IDeviceIdentification deviceIdentification)
		{
			return GetBoolValue(deviceIdentification, InstallGvlIoQualities);
		}

		/// <summary>
		/// Internal static getters like this one need no instance of the class and use the same
		/// lookup as the instance getters.
		/// </summary>
		internal static Boolean ShouldCheckSubsequentVariables(IDeviceIdentification deviceIdentification)
		{
			return GetBoolValue(deviceIdentification, CheckSubsequentVariables);
		}
		/// <summary>Whether the wizard adds a symbol configuration to the target's application.</summary>
		internal static Boolean ShouldInstallSymbolConfiguration(IDeviceIdentification deviceIdentification)
		{
			return GetBoolValue(deviceIdentification, InstallSymbolConfiguration);
		}
		/// <summary>
		/// Reads the memory-layout pack mode as an int; its registration default is 8.
		/// </summary>
		internal static Int32 GetPackMode(IDeviceIdentification deviceIdentification)
		{
			return GetIntValue(deviceIdentification, PackMode); ;
		}
		/// <summary>
		/// The EtherCAT and Ethernet default-value getters return strings through GetStringValue,
		/// even for settings such as auto-restart or adjust-operating-system; any conversion of the
		/// text is left to the caller.
		/// </summary>
		internal static String GetEthercatMasterSelectNetworkByNameDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthercatMasterselectNetworkByNamePath);
		}
		internal static String GetEthercatMasterSlaveAutoRestartDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthercatMasterSlaveAutoRestartPath);
		}
		internal static String GetEthercatInterfaceNameDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthercatMasterInterfaceNamePath);
		}

		internal static String GetEthercatFirstDestAddressDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthercatMasterFirstDestAddressPath);
		}

		internal static String GetEthercatSecondDestAddressDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthercatMasterSecondDestAddressPath);
		}
		/// <summary>
		/// The Ethernet and EthernetB getters pair up path for path, one set for each adapter
		/// section of the configuration branch.
		/// </summary>
		internal static String GetEthernetAdapterAdjustOperatingSystemDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetAdapterAdjustOperatingSystemPath);
		}

		internal static String GetEthernetAdapterInterfaceNameDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetAdapterInterfaceNamePath);
		}
		internal static String GetEthernetAdapterIpAddressDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetAdapterIpAddressPath);
		}
		internal static String GetEthernetAdapterSubnetMaskDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetAdapterSubnetMaskPath);
		}
		internal static String GetEthernetAdapterGatewayDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetAdapterGatewayPath);
		}
		internal static String GetEthernetBAdapterAdjustOperatingSystemDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetBAdapterAdjustOperatingSystemPath);
		}
		internal static String GetEthernetBAdapterInterfaceNameDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetBAdapterInterfaceNamePath);
		}
		internal static String GetEthernetBAdapterIpAddressDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetBAdapterIpAddressPath);
		}
		internal static String GetEthernetBAdapterSubnetMaskDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetBAdapterSubnetMaskPath);
		}
		internal static String GetEthernetBAdapterGatewayDefaultValue(IDeviceIdentification deviceIdentification)
		{
			return GetStringValue(deviceIdentification, EthernetBAdapterGatewayPath);
		}
		/// <summary>
		/// The direct-point, point and mapping limits are read as ints; each was registered with -1
		/// as its default.
		/// </summary>
		internal static Int32 GetMaxDirectPointsValue(IDeviceIdentification deviceIdentification)
		{
			return GetIntValue(deviceIdentification, MaxDirectPointsValue);
		}

		internal static Int32 GetMaxPointsValue(IDeviceIdentification deviceIdentification)
		{
			return GetIntValue(deviceIdentification, MaxPointsValue);
		}
		internal static Int32 GetMaxMappingsValue(IDeviceIdentification deviceIdentification)
		{
			return GetIntValue(deviceIdentification, MaxMappingsValue);
		}
		/// <summary>
		/// GetBoolValue and GetIntValue differ only in the lambda handed to GetValue, which selects
		/// the typed read on the registration.
		/// </summary>
		internal static Boolean GetBoolValue(IDeviceIdentification deviceIdentification, String path)
		{
			return GetValue(deviceIdentification, path, (reg, ts) => reg.GetBoolValue(ts));
		}
		internal static Int32 GetIntValue(IDeviceIdentification deviceIdentification, String path)
		{
			return GetValue(deviceIdentification, path, (reg, ts) => reg.GetIntValue(ts));
		}
		/// <summary>
		/// Performs the same lookup as GetValue, written out inline, and ends with a string read of
		/// the registration.
		/// </summary>
		internal static String GetStringValue(IDeviceIdentification deviceIdentification, String path)
		{
			var setting = Settings.Value[path];
			// Target settings are fetched again on every call, so each read reflects what the
			// manager returns for this identification at that moment; only the registrations are
			// kept by this class.
			var targetSettings = AP.Deps.TargetSettingsManager.Settings.GetTargetSettingsById(deviceIdentification);
			return setting.GetStringValue(targetSettings);
		}
		#endregion Target settings methods

		#region ILocalTargetSettings Members
		/// <summary>
		/// Precondition: path must be one that the table factory registered, or the dictionary
		/// indexer throws KeyNotFoundException. The first call also triggers registration of the
		/// whole table through the Lazy.
		/// </summary>
		internal static TValue GetValue<TValue>(IDeviceIdentification deviceIdentification, String path, Func<IRegisteredTargetSetting, ITargetSettings, TValue> getValue)
		{
			var setting = Settings.Value[path];
			var targetSettings = AP.Deps.TargetSettingsManager.Settings.GetTargetSettingsById(deviceIdentification);

			// The delegate receives the registration and the target-specific settings and decides
			// how to read the value; GetValue itself does no conversion.
			return getValue(setting, targetSettings);
		}
		#endregion

		#region TargetSettings
		/// <summary>
		/// A named dictionary type used as the Lazy's value, mapping each setting path to its
		/// registration; keys use the default ordinal, case-sensitive string comparer, so a path
		/// must match its constant exactly.
		/// </summary>
		class TargetSettings : Dictionary<String, IRegisteredTargetSetting>
		{
		}
		#endregion TargetSettings

	}

}
