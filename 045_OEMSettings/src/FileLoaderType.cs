namespace OEMSettings
{
    /// <summary>
    /// Where a file loader finds the settings files it is given.
    /// </summary>
    public enum FileLoaderType
    {
        /// <summary>
        /// A file embedded in the plug-in that asks for the loader, named by its relative path
        /// (e.g. "OemSettings/OEM_CommonFeatures.yaml"); a path that no resource has is read from
        /// the disk.
        /// </summary>
        Resource
    }
}
