/*
 * Exposes OEM feature settings as typed values, read from the OEM settings manager by path keys.
 * The properties read default values, some through the localizable lookup. Methods that take a
 * device identification read values for that target instead. The class keeps no copies: each
 * property or method call queries the manager again, so the results reflect whatever the loaders
 * registered.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

using OEMSettings;

namespace Evsatro.DiagramEditor.OemSettings
{
    [TypeGuid("{671847B7-2588-4500-89A4-E2609188FB10}")]
    internal class OemCommonFeatures : IOemCommonFeatures
    {
        /// <summary>
        /// The generic argument sets the type the stored value is returned as, for example int for
        /// this I/O point limit.
        /// </summary>
        public int LimitOfIOPointsInLiteVersion => OemMgr.GetDefaultValue<int>("OemSettings/LimitOfIOPointsInLiteVersion");

        public string HelpFileName => OemMgr.GetDefaultValue<string>("OemSettings/HelpFileName");

        /// <summary>
        /// Menu names and the document links below use the localizable lookup instead of the plain
        /// default lookup.
        /// </summary>
        public string NameMenuHomepage => OemMgr.GetLocalizableDefaultValue<string>("OemSettings/NameMenuHomepage");
        public bool ShowCommunicationProtocolFieldInWizard => OemMgr.GetDefaultValue<bool>("OemSettings/Configurations/ShowCommunicationProtocolFieldInWizard");

        public bool ShowIOPageInWizard => OemMgr.GetDefaultValue<bool>("OemSettings/Configurations/ShowIOPageInWizard");

        public int LimitOfVariablesPerRecipeDefinitionsDefault => OemMgr.GetDefaultValue<int>("OemSettings/Configurations/LimitOfVariablesPerRecipeDefinitionsDefault");

        /// <summary>
        /// Array-valued settings, such as this list of Modbus serial ids, come back as string[]
        /// from the same default lookup.
        /// </summary>
        public string[] ModbusSerialIds => OemMgr.GetDefaultValue<string[]>("OemSettings/ModbusSerial");

        public string ProgrammingManualLink => OemMgr.GetLocalizableDefaultValue<string>("OemSettings/ProgrammingManualUrl");

        public string StartPageLink => OemMgr.GetLocalizableDefaultValue<string>("OemSettings/StartPageUrl");

        public string UserManualLink => OemMgr.GetLocalizableDefaultValue<string>("OemSettings/UserManualUrl");

        public string SpecificationsLink => OemMgr.GetLocalizableDefaultValue<string>("OemSettings/SpecificationsUrl");

        public string ProductQuery => OemMgr.GetLocalizableDefaultValue<string>("OemSettings/Documents/ProductQuery");

        public string[] ControlCenter => OemMgr.GetDefaultValue<string[]>("OemSettings/ControlCenter/Devices");

        public string IEC61850DeviceId => OemMgr.GetDefaultValue<string>("OemSettings/IEC61850DeviceId");

        public int MinimumCycleTimeEthercatTask => OemMgr.GetDefaultValue<int>("OemSettings/MinimumCycleTimeEthercatTask");

        public bool ShowDocumentation => OemMgr.GetDefaultValue<bool>("OemSettings/ShowDocumentation");

        /// <summary>
        /// Resolved through AP.Deps on every access, so each member above reads whatever manager is
        /// currently registered there.
        /// </summary>
        private static IOEMSettingsManager OemMgr => AP.Deps.OEMSettingsMgr;

        /// <summary>
        /// Per-target lookup: the device identification is passed together with the key, unlike the
        /// default lookups above.
        /// </summary>
        public bool GetRemoveDiagnosticVariableParameter(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<bool>(targetIdentification, "OemSettings/Configurations/RemoveDiagnosticVariableParameter");
        }

        /// <summary>
        /// The software metrics keys sit under the root path SoftwareMetrics, not under OemSettings
        /// like the other keys here.
        /// </summary>
        public bool GetSoftwareMetricsEnable(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<bool>(targetIdentification, "SoftwareMetrics/Enable");
        }
        public int GetSoftwareMetricsMaxIoChannelsCount(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<int>(targetIdentification, "SoftwareMetrics/MaxIoChannelsCount");
        }

        public int GetSoftwareMetricsMaxCommunicationTagsCount(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<int>(targetIdentification, "SoftwareMetrics/MaxCommunicationTagsCount");
        }

        public int GetSoftwareMetricsMaxVisualizationTagsCount(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<int>(targetIdentification, "SoftwareMetrics/MaxVisualizationTagsCount");
        }

        public int GetSoftwareMetricsMaxComplexFieldbusDevicesCount(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<int>(targetIdentification, "SoftwareMetrics/MaxComplexFieldbusDevicesCount");
        }

        public int GetSoftwareMetricsMaxComplexFieldbusSubDevicesCount(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<int>(targetIdentification, "SoftwareMetrics/MaxComplexFieldbusSubDevicesCount");
        }

        public int GetSoftwareMetricsMaxNonComplexFieldbusDevicesCount(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<int>(targetIdentification, "SoftwareMetrics/MaxNonComplexFieldbusDevicesCount");
        }

        /// <summary>
        /// Fills the {ProductName} placeholder of the product query template. For example, the
        /// template "find {ProductName}" with deviceName "K1" gives "find K1". Returns null when
        /// the template is null.
        /// </summary>
        public string GetUrlProductQuery(string deviceName)
        {
            return ProductQuery?.Replace("{ProductName}", deviceName);
        }

        /// <summary>
        /// Builds the key from the caller's name, so "Title" reads OemSettings/Strings/Title
        /// through the localizable lookup.
        /// </summary>
        public string GetString(string key)
        {
            return OemMgr.GetLocalizableDefaultValue<string>($"OemSettings/Strings/{key}");
        }

        /// <summary>
        /// A per-target boolean flag under OemSettings/Configurations, read with the target
        /// identification like RemoveDiagnosticVariableParameter.
        /// </summary>
        public bool IsMachineConfiguration(IDeviceIdentification targetIdentification)
        {
            return OemMgr.GetTargetValue<bool>(targetIdentification, "OemSettings/Configurations/MachineConfiguration");
        }
    }
}
