using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Holds the properties related to the options for the diagram editor.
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

        private static IOptionKey _optionKey = null;

        /// <summary>
        /// Gets or sets if the Grid should be show
        /// </summary>
        public static bool ShowGrid
        {
            // A missing value or one of another type means true, so every display option starts
            // enabled.
            get { return !OptionKey.HasValue(ShowGridOption, typeof(bool)) || (bool)OptionKey[ShowGridOption]; }
            set { OptionKey[ShowGridOption] = value; }
        }

        /// <summary>
        /// Gets or sets if the Rulers should be show
        /// </summary>
        public static bool ShowRulers
        {
            get { return !OptionKey.HasValue(ShowRulersOption, typeof(bool)) || (bool)OptionKey[ShowRulersOption]; }
            set { OptionKey[ShowRulersOption] = value; }
        }

        /// <summary>
        /// Gets or sets if the Arrowheads should be show
        /// </summary>
        public static bool ShowArrowheads
        {
            get { return !OptionKey.HasValue(ShowArrowheadsOption, typeof(bool)) || (bool)OptionKey[ShowArrowheadsOption]; }
            set { OptionKey[ShowArrowheadsOption] = value; }
        }

        /// <summary>
        /// Gets or sets if the Ports should be show
        /// </summary>
        public static bool ShowPorts
        {
            get { return !OptionKey.HasValue(ShowPortsOption, typeof(bool)) || (bool)OptionKey[ShowPortsOption]; }
            set { OptionKey[ShowPortsOption] = value; }
        }

        /// <summary>
        /// Gets or sets if the Shadows should be show
        /// </summary>
        public static bool ShowShadows
        {
            get { return !OptionKey.HasValue(ShowShadowsOption, typeof(bool)) || (bool)OptionKey[ShowShadowsOption]; }
            set { OptionKey[ShowShadowsOption] = value; }
        }

        /// <summary>
        /// Gets or sets if Snap to Grid should be enabled or not.
        /// </summary>
        public static bool SnapToGrid
        {
            get { return !OptionKey.HasValue(EnableSnapToGridOption, typeof(bool)) || (bool)OptionKey[EnableSnapToGridOption]; }
            set { OptionKey[EnableSnapToGridOption] = value; }
        }

        /// <summary>
        /// The zoom level of the editor options
        /// </summary>
        public static float ZoomLevel
        {
            // The default is 1.0, meaning 100 % zoom, when no float value has been stored.
            get { return OptionKey.HasValue(ZoomLevelOption, typeof(float)) ? (float)OptionKey[ZoomLevelOption] : 1.0f; }
            set { OptionKey[ZoomLevelOption] = value; }
        }

        /// <summary>
        /// Gets the <see cref="_optionKey"/> as <see cref="IOptionKey"/>.
        /// </summary>
        private static IOptionKey OptionKey
        {
            get
            {
                // Created on first use and kept for the session, under the user root, so the
                // settings are per user.
                if (_optionKey == null)
                {
                    _optionKey = AP.Deps.OptionStorage.GetRootKey(OptionRoot.User).CreateSubKey(OptionSubKeyName);
                }

                return _optionKey;
            }
        }
    }
}
