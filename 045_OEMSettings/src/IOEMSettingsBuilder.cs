using System.Collections.Generic;

namespace OEMSettings
{
    /// <summary>
    /// Takes the defaults a loader read; a later value of a path replaces an earlier one.
    /// </summary>
    public interface IOEMSettingsBuilder
    {
        void AddDefaultSettings(IReadOnlyDictionary<string, object> settings);

        void AddTargetSettings(DeviceService.MatchDeviceCriteria criteria, IReadOnlyDictionary<string, object> settings);

        /// <summary>
        /// A loader of settings files; a resource loader reads the files of the calling plug-in.
        /// </summary>
        IFileLoader CreateFileLoader(FileLoaderType type);
    }
}
