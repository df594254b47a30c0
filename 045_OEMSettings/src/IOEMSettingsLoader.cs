namespace OEMSettings
{
    /// <summary>
    /// Adds a plug-in's OEM defaults; every one registered runs once, when the manager is first
    /// asked.
    /// </summary>
    public interface IOEMSettingsLoader
    {
        void Load(IOEMSettingsBuilder builder);
    }
}
