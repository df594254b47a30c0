using _3S.ElreVia.Core.Options;
using static _3S.ElreVia.Core.SystemInstances;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Helper class used to save and access diagram editor options.
    /// </summary>
    public static class DiagramEditorOptionsStorageHelper
    {
        private const string OptionSubKeyName = "{e5c37f26-eb12-4044-bb4b-5bd657831160}";
        private const string ShowGridOption = "ShowGrid";
        private const string ShowRulersOption = "ShowRulers";
        private const string ShowArrowheadsOption = "ShowArrowheads";
        private const string ShowPortsOption = "ShowPorts";
        private const string ShowShadowsOption = "ShowShadows";
        private const string EnableSnapToGridOption = "SnapToGrid";
        private const string ZoomLevelOption = "ZoomLevel";

        private static IOptionKey _optionKey;

        /// <summary>
        /// Gets or sets a value indicating whether grid should be visible.
        /// </summary>
        public static bool ShowGrid
        {
            get
            {
                // When the value is missing or of another type, the default is true. The same rule
                // holds for each flag below.
                return !OptionKey.HasValue(ShowGridOption, typeof(bool)) || (bool)OptionKey[ShowGridOption];
            }

            set
            {
                OptionKey[ShowGridOption] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether rulers should be visible.
        /// </summary>
        public static bool ShowRulers
        {
            get
            {
                return !OptionKey.HasValue(ShowRulersOption, typeof(bool)) || (bool)OptionKey[ShowRulersOption];
            }

            set
            {
                OptionKey[ShowRulersOption] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether arrowheads should be visible.
        /// </summary>
        public static bool ShowArrowheads
        {
            get
            {
                return !OptionKey.HasValue(ShowArrowheadsOption, typeof(bool)) || (bool)OptionKey[ShowArrowheadsOption];
            }

            set
            {
                OptionKey[ShowArrowheadsOption] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether input and output ports should be visible.
        /// </summary>
        public static bool ShowPorts
        {
            get
            {
                return !OptionKey.HasValue(ShowPortsOption, typeof(bool)) || (bool)OptionKey[ShowPortsOption];
            }

            set
            {
                OptionKey[ShowPortsOption] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether shapes should cast shadow.
        /// </summary>
        public static bool ShowShadows
        {
            get
            {
                return !OptionKey.HasValue(ShowShadowsOption, typeof(bool)) || (bool)OptionKey[ShowShadowsOption];
            }

            set
            {
                OptionKey[ShowShadowsOption] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether snap mode is enabled.
        /// </summary>
        public static bool SnapToGrid
        {
            get
            {
                return !OptionKey.HasValue(EnableSnapToGridOption, typeof(bool)) || (bool)OptionKey[EnableSnapToGridOption];
            }

            set
            {
                OptionKey[EnableSnapToGridOption] = value;
            }
        }

        /// <summary>Gets or sets a value representing the zoom level.</summary>
        public static float ZoomLevel
        {
            get
            {
                if (OptionKey.HasValue(ZoomLevelOption, typeof(float)))
                {
                    return (float)OptionKey[ZoomLevelOption];
                }

                // A zoom level of 1.0 stands for 100%; values are stored as float and read back
                // only if the stored type is float.
                return 1.0f; // default zoom level: 100%
            }

            set
            {
                OptionKey[ZoomLevelOption] = value;
            }
        }

        private static IOptionKey OptionKey
        {
            get
            {
                // The subkey is created on first access and then cached for the rest of the
                // session. The check is not thread-safe, so this is meant to be used from the UI
                // thread.
                if (_optionKey == null)
                {
                    _optionKey = OptionStorage.GetRootKey(OptionRoot.User).CreateSubKey(OptionSubKeyName);
                }

                return _optionKey;
            }
        }
    }
}
