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
    }
}
