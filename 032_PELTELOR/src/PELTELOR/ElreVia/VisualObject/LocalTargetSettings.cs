using PELTELOR.ElreVia.Core.TargetSettings;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The target settings the visualisation reads from a device's description.</summary>
    internal static class LocalTargetSettings
    {
        /// <summary>The version of the device's runtime system; "0.0.0.0" where the description gives none.</summary>
        internal static readonly TargetSetting RuntimeVersion = new TargetSetting("runtime_version", "0.0.0.0");

        /// <summary>Whether the target visualisation smooths each element on its own; not set, it does not.</summary>
        internal static readonly TargetSetting TargetvisualizationAntialiasingPerSingleElement = new TargetSetting("targetvisualization\\antialiasing_per_single_element", "false");

        /// <summary>Whether the target visualisation smooths its drawing at all; not set, it does not.</summary>
        internal static readonly TargetSetting TargetvisualizationAntialiasing = new TargetSetting("targetvisualization\\antialiasing", "false");

        /// <summary>Whether the device can keep the visualisation files locally instead of getting them with each download; not set, it cannot.</summary>
        internal static readonly TargetSetting LocalVisualizationFiles = new TargetSetting("targetvisualization\\local_visualization_files", "false");

        /// <summary>Whether the device runs all of an application's code in one task; "false" where the description says nothing.</summary>
        internal static readonly TargetSetting SingleTasking = new TargetSetting("taskconfiguration\\singletasking", "false");

        // The image formats a target visualisation shows (read by TargetVisualizationImageFormats).
        /// <summary>Whether the target visualisation draws SVG images itself.</summary>
        internal static readonly TargetSetting TargetvisualizationNativeSVGSupport = new TargetSetting("targetvisualization\\native_svg_support", "false");

        /// <summary>Whether it draws every SVG image, not only those of the tiny profile.</summary>
        internal static readonly TargetSetting TargetvisualizationFullSVGSupport = new TargetSetting("targetvisualization\\full_svg_support", "false");

        /// <summary>The raster format (file extension) an SVG image it cannot draw is converted to.</summary>
        internal static readonly TargetSetting TargetvisualizationSVGReplacementFormat = new TargetSetting("targetvisualization\\svg_replacement_format", "png");

        /// <summary>The raster format (file extension) the images of the formats to convert are converted to.</summary>
        internal static readonly TargetSetting TargetvisualizationImageReplacementFormat = new TargetSetting("targetvisualization\\image_replacement_format", "bmp");

        /// <summary>The image files it cannot show, as patterns separated by '|' (e.g. "*.gif|*.tif").</summary>
        internal static readonly TargetSetting TargetvisualizationImageFormatsToConvert = new TargetSetting("targetvisualization\\image_formats_to_convert", "");

        /// <summary>The bit counts of the bitmaps it shows, separated by ','; empty for all.</summary>
        internal static readonly TargetSetting TargetvisualizationSupportedBMPBitCounts = new TargetSetting("targetvisualization\\supported_bmp_bitcounts", "");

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

            /// <summary>The value as a truth value; the default where the description's value is none.</summary>
            internal bool GetBoolValue(ITargetSettings settings)
            {
                bool bValue;
                return bool.TryParse(GetStringValue(settings), out bValue) ? bValue : bool.Parse(_stDefault);
            }
        }
    }
}
