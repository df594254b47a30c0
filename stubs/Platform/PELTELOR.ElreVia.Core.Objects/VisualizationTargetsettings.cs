// Stand-in for the host platform: the visualisation settings of a target device (display size, the device image the
// editor shows). No file names the paths these settings have in a device's target settings, so the device (the
// constructor's argument) is not read and each setting reads as not set.
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class VisualizationTargetsettings
    {
        public VisualizationTargetsettings(IMetaObject metaObject)
        {
        }

        public VisualizationTargetsettings(PELTELOR.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
        }

        /// <summary>The size of the target's display; empty when the device gives none.</summary>
        public Size TargetDisplaySize { get; private set; } = Size.Empty;

        /// <summary>The key of the device's additional file that the editor shows behind the visualisation, or null.</summary>
        public string VisualizationEditorDeviceImageName { get; private set; }

        public int VisualizationEditorDeviceImageOffsetX { get; private set; }

        public int VisualizationEditorDeviceImageOffsetY { get; private set; }

        /// <summary>Whether the target refuses trend recording; not set, it records.</summary>
        public bool IsTrendRecordingDisabled { get; private set; }

        /// <summary>Whether the target is one with a reduced set of elements; not set, it is not.</summary>
        public bool TargetVisuLight { get; private set; }

        /// <summary>The element properties the target does not support (per element); not set, null.</summary>
        public System.Collections.Hashtable NotSupportedElementProperties { get; private set; }

        /// <summary>The most points a polygon may have on the target; -1 where not set.</summary>
        public int MaxNumOfPolygonPoints { get; private set; } = -1;

        /// <summary>The most points a polyline may have on the target; -1 where not set.</summary>
        public int MaxNumOfPolylinePoints { get; private set; } = -1;

        /// <summary>The colours the target offers; not set, null.</summary>
        public PELTELOR.ElreVia.VisualObject.IVisualTargetColors TargetColors { get; private set; }

        /// <summary>The version of the target's runtime; null when the device gives none.</summary>
        public System.Version RuntimeVersion { get; private set; }

        /// <summary>The byte order of the target's values; Unknown when the device gives none.</summary>
        public PELTELOR.ElreVia.Core.LanguageModel.ByteOrder ByteOrderDevice { get; private set; }

        /// <summary>How the target takes fonts with the download (1: the fonts chosen of those the visualisations use); not set, 0.</summary>
        public int FontDownloadtype { get; private set; }

        /// <summary>The type GUID of the creator of the target's font files; not set, null.</summary>
        public string FontDownloadCreatorGuid { get; private set; }

        /// <summary>The web visualisation extensions (script files) the target names; not set, none.</summary>
        public System.Collections.Generic.IEnumerable<string> WebvisuExtensions { get; private set; } = new string[0];
    }
}
