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
    }
}
