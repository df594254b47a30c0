using PELTELOR.ElreVia.Core.TargetSettings;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The target settings the visualisation reads from a device's description.</summary>
    internal static class LocalTargetSettings
    {
        /// <summary>The version of the device's runtime system; "0.0.0.0" where the description gives none.</summary>
        internal static readonly TargetSetting RuntimeVersion = new TargetSetting("runtime_version", "0.0.0.0");

        /// <summary>Whether the device runs all of an application's code in one task; "false" where the description says nothing.</summary>
        internal static readonly TargetSetting SingleTasking = new TargetSetting("taskconfiguration\\singletasking", "false");

        /// <summary>A setting by its path in the description, with the value it has where the description sets none.</summary>
        internal sealed class TargetSetting
        {
            private readonly string _stPath;

            private readonly string _stDefault;

            internal TargetSetting(string stPath, string stDefault)
            {
                _stPath = stPath;
                _stDefault = stDefault;
            }

            internal string GetStringValue(ITargetSettings settings)
            {
                return settings.GetStringValue(_stPath, _stDefault);
            }
        }
    }
}
