/*
 * Collects default and device-specific settings from all injected loaders and serves typed values
 * from them. The loaders run once, on the first value read, and fill this object back through
 * AddDefaultSettings and AddTargetSettings. Lookups then convert the stored objects to the
 * requested type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using _3S.ElreVia.Core.Components;

namespace OEMSettings
{
    [TypeGuid("{2d82a72f-3581-425a-aacf-d0b1c81a72d3}")]
    internal class OEMSettingsManager : IOEMSettingsManager, IOEMSettingsBuilder
    {
        private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        private readonly Lazy<bool> loaded;

        public OEMSettingsManager()
        {
            // The Lazy makes the loader pass run only once, however many reads happen.
            loaded = new Lazy<bool>(() =>
            {
                foreach (var loader in AP.Deps.OEMSettingsLoaders)
                    loader.Load(this);
                return true;
            });
        }

        public void AddDefaultSettings(IReadOnlyDictionary<string, object> settings)
        {
            // A later key overwrites an earlier one, so the last loader to set a path wins.
            foreach (var setting in settings)
                defaults[setting.Key] = setting.Value;
        }

        /// <summary>
        /// A value stored as text, as settings files give it, is converted to T.
        /// </summary>
        public T GetDefaultValue<T>(string path)
        {
            _ = loaded.Value;
            if (!defaults.TryGetValue(path, out var value) || value is null)
                return default(T);
            // A missing or null value gives default(T). Otherwise, for example, the text 42 read
            // as int becomes 42 through an invariant-culture conversion, and a text that does not
            // convert throws.
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        private readonly List<(DeviceService.MatchDeviceCriteria Criteria, IReadOnlyDictionary<string, object> Settings)> targetSettings = new List<(DeviceService.MatchDeviceCriteria, IReadOnlyDictionary<string, object>)>();

        public void AddTargetSettings(DeviceService.MatchDeviceCriteria criteria, IReadOnlyDictionary<string, object> settings)
        {
            targetSettings.Add((criteria, settings));
        }

        public T GetTargetValue<T>(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification, string path)
        {
            _ = loaded.Value;
            foreach (var (criteria, settings) in targetSettings)
            {
                // Criteria are tried in the order they were added. The first matching set with a
                // non-null value for the path wins.
                if (criteria(deviceIdentification) && settings.TryGetValue(path, out var value) && value != null)
                    return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            return default(T);
        }

        public T GetLocalizableDefaultValue<T>(string path) => GetDefaultValue<T>(path);

        /// <summary>
        /// No inlining keeps this method's own frame, so GetCallingAssembly names the real caller's
        /// assembly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IFileLoader CreateFileLoader(FileLoaderType type) => new YamlFileLoader(Assembly.GetCallingAssembly());
    }
}
