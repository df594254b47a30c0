using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.TargetSettings;
using CodeObject;

namespace CodeBase.Extensions
{
    /// <summary>
    /// Reads the target settings of the device a project object stands for.
    /// </summary>
    public static class TargetSettingsManagerExtensions
    {
        /// <summary>The boolean setting at the path in the target settings of the stub's device; false where they do not set it.</summary>
        public static bool GetSettingBooleanValueFrom(this ITargetSettingsManager targetSettingsManager, IMetaObjectStub deviceStub, string settingPath)
        {
            var settings = targetSettingsManager.Settings.GetTargetSettingsById(deviceStub.GetDeviceIdentification());
            return settings != null && settings.GetBoolValue(settingPath, false);
        }
    }
}
