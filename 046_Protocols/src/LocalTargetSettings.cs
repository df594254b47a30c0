using _3S.ElreVia.Core.Device;

namespace Protocols
{
    /// <summary>The target settings the Protocols plug-in reads from a PLC's description.</summary>
    internal static class LocalTargetSettings
    {
        /// <summary>The target setting that asks for a "Module_Diagnostics" GVL (0 or absent: no).</summary>
        private const string InstallGvlModuleDiagnostics = "diagnostics\\install_gvl_module_diagnostics";

        public static bool ShouldInstallGvlModuleDiagnostics(IDeviceIdentification deviceIdentification)
        {
            return AP.Deps.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceIdentification).GetSettingValue(InstallGvlModuleDiagnostics, 0) != 0;
        }
    }
}
