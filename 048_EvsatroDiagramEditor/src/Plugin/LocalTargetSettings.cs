/*
 * Registers five boolean target settings once and answers per-device queries about which wizard
 * items to install. On first use of Settings.Value, each of the five paths is registered with the
 * target settings manager and stored in a private dictionary keyed by path. Each ShouldInstall
 * method passes its path to GetBoolValue. GetBoolValue pairs that registered setting with the
 * target settings of the given device and reads the boolean.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.TargetSettings;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Helper class for registered target settings.
    /// </summary>
    [TypeGuid("{1e72b4bd-dc70-41ef-9171-05b98c91f309}")]
    class LocalTargetSettings : ITargetSettingsUser
    {
        private const string InstallBillOfMaterialsPath = @"mastertool_configuration\wizard\install_bill_of_materials";
        private const string InstallConfigAndConsuptionPath = @"mastertool_configuration\wizard\install_configuration_and_consumption";
        private const string InstallDiagnosticsExplorerPath = @"mastertool_configuration\wizard\install_diagnostics_explorer";
        private const string InstallAllDiagStructsLibrariesPath = @"mastertool_configuration\wizard\install_all_diagnostic_structs";
        private const string InstallGvlIoQualities = @"mastertool_configuration\wizard\install_gvl_io_qualities";

        /// <summary>
        /// Lazy&lt;T&gt; with its default mode is thread-safe, so registration runs at most once,
        /// even if several threads ask at the same time.
        /// </summary>
        private static readonly Lazy<TargetSettings> Settings =
            new Lazy<TargetSettings>(() =>
            {
                var localSettings = new TargetSettings();
                // The cast to ITargetSettingsManager2 throws InvalidCastException if the system
                // instance does not implement that interface.
                var mgr = (ITargetSettingsManager2)ComponentManager.Singleton.GetSystemInstance<ITargetSettingsManager>();
                void Register(string path)
                {
                    // Dictionary.Add throws on a duplicate key. That is why each of the five path
                    // constants must stay distinct.
                    localSettings.Add(path,
                        mgr.RegisterSetting(path, true, string.Empty, string.Empty, (Version)null, (Version)null));
                }
                Register(InstallBillOfMaterialsPath);
                Register(InstallConfigAndConsuptionPath);
                Register(InstallDiagnosticsExplorerPath);
                Register(InstallAllDiagStructsLibrariesPath);
                Register(InstallGvlIoQualities);
                return localSettings;
            });

        internal static bool ShouldInstallBillOfMaterials(IDeviceIdentification deviceIdentification)
        {
            return GetBoolValue(deviceIdentification, InstallBillOfMaterialsPath);
        }

        internal static bool ShouldInstallConfigConsumption(IDeviceIdentification deviceIdentification)
        {
            return GetBoolValue(deviceIdentification, InstallConfigAndConsuptionPath);
        }

        internal static bool ShouldInstallDiagnisticsExplorer(IDeviceIdentification deviceIdentification)
        {
            return GetBoolValue(deviceIdentification, InstallDiagnosticsExplorerPath);
        }

        internal static bool ShouldInstallAllDiagStructsLibraries(IDeviceIdentification deviceIdentification)
        {
            return GetBoolValue(deviceIdentification, InstallAllDiagStructsLibrariesPath);
        }

        internal static bool ShouldInstallGvlIoQualities(IDeviceIdentification deviceIdentification)
        {
            return GetBoolValue(deviceIdentification, InstallGvlIoQualities);
        }

        /// <summary>
        /// Get true or false of the settings.
        /// </summary>
        /// <param name="deviceIdentification">Device identification of plugin</param>
        /// <param name="path">Settings path</param>
        /// <returns>Returns if settings is true or not.</returns>
        internal static bool GetBoolValue(IDeviceIdentification deviceIdentification, string path)
        {
            // The indexer throws KeyNotFoundException for any path other than the five registered
            // constants.
            var targetSetting = Settings.Value[path];
            // The device's target settings are looked up again on every call; nothing is cached
            // per device.
            var targetSettings = _3S.ElreVia.Core.SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceIdentification);
            return targetSetting.GetBoolValue(targetSettings);
        }

        private class TargetSettings : Dictionary<string, IRegisteredTargetSetting>
        {
        }
    }
}
