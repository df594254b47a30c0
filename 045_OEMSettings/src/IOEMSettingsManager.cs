namespace OEMSettings
{
    /// <summary>
    /// The OEM defaults by path, such as "TargetWizard/ShowSaveXmlButton".
    /// </summary>
    public interface IOEMSettingsManager
    {
        /// <summary>
        /// The value as T; the default of T when no loader set the path.
        /// </summary>
        T GetDefaultValue<T>(string path);

        /// <summary>
        /// The value a target's own settings give the path; the default of T when none does.
        /// </summary>
        T GetTargetValue<T>(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification, string path);

        /// <summary>
        /// The value of the path as shown to the user.
        /// </summary>
        T GetLocalizableDefaultValue<T>(string path);
    }
}
