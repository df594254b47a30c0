// Stand-in for the host platform: the target settings of each device type, as the device
// descriptions set them; a setting no description sets gives the caller's default.
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.Core.TargetSettings
{
    [TypeGuid("{2E9B4C61-7A0D-4F35-9C18-6D3E2B5A0F47}")]
    [SystemInterface("_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager")]
    public partial class TargetSettingsManager : ITargetSettingsManager2, ITargetSettingsRepository, ITargetSettingsProvider2
    {
        private readonly Dictionary<string, TargetSettings> _settings = new Dictionary<string, TargetSettings>();

        public ITargetSettingsRepository Settings => this;

        public ITargetSettings GetTargetSettingsById(IDeviceIdentification deviceIdentification)
        {
            // No identification (a controller whose device names none) has no settings.
            if (deviceIdentification == null)
            {
                return null;
            }
            string key = deviceIdentification.Type + "/" + deviceIdentification.Id + "/" + deviceIdentification.Version;
            if (!_settings.TryGetValue(key, out TargetSettings settings))
            {
                settings = new TargetSettings();
                _settings[key] = settings;
            }
            // the values the installed description of the device sets (its TargetSetting elements), a description installed meanwhile too
            if (ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>()?.GetDevice(deviceIdentification) is DeviceDescription description)
            {
                foreach (KeyValuePair<string, string> setting in description.TargetSettings)
                    settings.Values[setting.Key] = setting.Value;
            }
            return settings;
        }

        /// <summary>The settings of one device type; a description sets its values by name.</summary>
        public partial class TargetSettings : ITargetSettings
        {
            public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

            public int GetSettingValue(string stSettingName, int nDefault)
            {
                return Values.TryGetValue(stSettingName, out string value) ? int.Parse(value) : nDefault;
            }

            public bool GetSettingValue(string stSettingName, bool bDefault) => GetBoolValue(stSettingName, bDefault);

            public bool GetBoolValue(string stSettingName, bool bDefault)
            {
                return Values.TryGetValue(stSettingName, out string value) ? bool.Parse(value) : bDefault;
            }

            public string GetStringValue(string stSettingName, string stDefault)
            {
                return Values.TryGetValue(stSettingName, out string value) ? value : stDefault;
            }

            public int GetIntValue(string stPath, int nDefault) => GetSettingValue(stPath, nDefault);

            public ITargetSectionCollection Sections => new Section(this, string.Empty);

            /// <summary>A view of the values whose names start with the section's path.</summary>
            private sealed class Section : ITargetSectionCollection, ITargetSection, ITargetSettingCollection
            {
                private readonly TargetSettings _settings;
                private readonly string _path;

                public Section(TargetSettings settings, string path)
                {
                    _settings = settings;
                    _path = path;
                }

                ITargetSection ITargetSectionCollection.this[string stName]
                {
                    get
                    {
                        string path = _path + stName + "/";
                        foreach (string key in _settings.Values.Keys)
                        {
                            if (key.StartsWith(path, System.StringComparison.Ordinal))
                                return new Section(_settings, path);
                        }
                        return null;
                    }
                }

                public ITargetSettingCollection Settings => this;

                public ITargetSectionCollection SubSections => this;

                ITargetSetting ITargetSettingCollection.this[string stName] =>
                    _settings.Values.TryGetValue(_path + stName, out string value) ? new Setting(_path + stName, value) : null;
            }

            internal sealed class Setting : IRegisteredTargetSetting
            {
                private readonly string _path;

                public Setting(string path, object value)
                {
                    _path = path;
                    DefaultValue = value;
                }

                public object DefaultValue { get; }

                public string GetStringValue(ITargetSettings settings) => settings.GetStringValue(_path, DefaultValue?.ToString() ?? string.Empty);

                public bool GetBoolValue(ITargetSettings settings) => settings.GetBoolValue(_path, DefaultValue is bool b && b);

                public int GetIntValue(ITargetSettings settings) => settings.GetIntValue(_path, DefaultValue is int n ? n : 0);
            }
        }

        /// <summary>A setting by its path, read in a device's settings; its default is the value forced for the path, if any.</summary>
        public ITargetSetting GetSetting(string stPath) => new TargetSettings.Setting(stPath, ForcedSettings.TryGetValue(stPath, out object forced) ? forced : null);

        /// <summary>The values forced by path.</summary>
        public Dictionary<string, object> ForcedSettings { get; } = new Dictionary<string, object>();

        public void ForceOverrideSetting(string stPath, object value) => ForcedSettings[stPath] = value;

        public void UnforceOverrideSetting(string stPath) => ForcedSettings.Remove(stPath);

        public IRegisteredTargetSetting RegisterSetting(string stPath, object defaultValue, string stName, string stDescription, object editorHint, object visibility) =>
            new TargetSettings.Setting(stPath, defaultValue);
    }
}
