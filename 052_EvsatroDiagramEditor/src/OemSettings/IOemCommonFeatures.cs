namespace Evsatro.DiagramEditor.OemSettings
{
    using global::_3S.ElreVia.Core.Device;

    /// <summary>
    /// Vendor-specific settings, read from config, for help, links, limits and wizard pages.
    /// </summary>
    public interface IOemCommonFeatures
    {
        /// <summary>
        /// Gets the name of the .chm file with the help topics.
        /// </summary>
        string HelpFileName { get; }

        /// <summary>
        /// Gets a value indicating whether the communication protocol field must be showed in wizard page.
        /// </summary>
        bool ShowCommunicationProtocolFieldInWizard { get; }

        /// <summary>
        /// Gets a value indicating whether the IO page must be showed in wizard page.
        /// </summary>
        bool ShowIOPageInWizard { get; }

        /// <summary>
        /// Gets a value indicating the maximum number of IOPoints per Recipe Definition allowed in standard profile.
        /// </summary>
        int LimitOfVariablesPerRecipeDefinitionsDefault { get; }

        /// <summary>
        ///     Gets a value indicating the name of the menu for the website.
        /// </summary>
        string NameMenuHomepage { get; }

        /// <summary>
        ///     Gets a value indicating the link of the start page.
        /// </summary>
        string StartPageLink { get; }

        /// <summary>
        ///     Gets a value indicating the link of the programming manual.
        /// </summary>
        string ProgrammingManualLink { get; }

        /// <summary>
        ///     Gets a value indicating the link of the specifications page.
        /// </summary>
        string SpecificationsLink { get; }

        /// <summary>
        ///     Gets a value indicating the link of the user manual.
        /// </summary>
        string UserManualLink { get; }

        /// <summary>
        ///     Gets a value indicating the maximum number of IOPoints allowed in device hospot and lite profiles.
        /// </summary>
        int LimitOfIOPointsInLiteVersion { get; }

        /// <summary>
        ///     Gets a value with the guids of all modbus serial master modules from the OEM.
        /// </summary>
        string[] ModbusSerialIds { get; }

        /// <summary>
        ///     Gets a value with all OEM control center names.
        /// </summary>
        string[] ControlCenter { get; }

        /// <summary>
        ///     Gets a value with the query link to check a product.
        /// </summary>
        string ProductQuery { get; }

        /// <summary>
        /// Gets the IEC-61850 device id.
        /// </summary>
        string IEC61850DeviceId { get; }

        /// <summary>
        /// Gets the Minimum cycle time for Ethercat Task.
        /// </summary>
        int MinimumCycleTimeEthercatTask { get; }

        /// <summary>
        /// Gets a value indicating whether CODESYS shows the documentation in Help Menu
        /// </summary>
        bool ShowDocumentation { get; }

        /// <summary>
        ///     Reads from config file if diagnostic variable library must have the abstract variable 'KeyPassiveDetect' removed from it.
        /// </summary>
        /// <param name="targetIdentification">identifier for the target.</param>
        /// <returns>true if KeyPassiveDetect must be removed, false otherwise.</returns>
        bool GetRemoveDiagnosticVariableParameter(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>true if software metrics are enabled for the target, false otherwise.</returns>
        bool GetSoftwareMetricsEnable(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>the I/O channel count for licensing purposes for the current target.</returns>
        int GetSoftwareMetricsMaxIoChannelsCount(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>the Communication Tag channel count for licensing purposes for the current target.</returns>
        int GetSoftwareMetricsMaxCommunicationTagsCount(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>the Visualization Tag channel count for licensing purposes for the current target.</returns>
        int GetSoftwareMetricsMaxVisualizationTagsCount(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>the complex fieldbus device count for licensing purposes for the current target without tacking the subdevices (1 device).</returns>
        int GetSoftwareMetricsMaxComplexFieldbusDevicesCount(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>the complex fieldbus subdevice count for licensing purposes for the current target.</returns>
        int GetSoftwareMetricsMaxComplexFieldbusSubDevicesCount(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Reads the software metric parameter from config file.
        /// </summary>
        /// <param name="targetIdentification">device identification for the target to read for.</param>
        /// <returns>the non-complex fieldbus device count for licensing purposes for the current target.</returns>
        int GetSoftwareMetricsMaxNonComplexFieldbusDevicesCount(IDeviceIdentification targetIdentification);

        /// <summary>
        ///     Gets the value of the query link to check a product.
        /// </summary>
        /// <param name="deviceName">The name of the device.</param>
        /// <returns>the query url.</returns>
        string GetUrlProductQuery(string deviceName);

        /// <summary>
        /// Gets the value of a string for OEM.
        /// </summary>
        /// <param name="key">key to get the value.</param>
        /// <returns>The value of the key.</returns>
        string GetString(string key);

        /// <summary>
        ///     Reads from config file if the target is a machine configuration.
        /// </summary>
        /// <param name="targetIdentification">identifier for the target.</param>
        bool IsMachineConfiguration(IDeviceIdentification targetIdentification);
    }
}
