/*
 * Exposes the plug-in's texts through a ResourceManager over the Strings resources embedded in
 * this assembly. Each property looks up the key spelled like its own name in Culture. While
 * Culture is null the current UI culture is used, and an unknown key gives null.
 */
using System.Globalization;
using System.Resources;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>The texts of this plug-in (Strings.resx).</summary>
    static class Strings
    {
        static readonly ResourceManager resourceManager = new ResourceManager("PELTELOR.ElreVia.DeviceEditorProfibus.Config.Strings", typeof(Strings).Assembly);

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Key and property name are spelled alike, so both must change together.
        /// </summary>
        internal static string ComfirmBusInit { get { return resourceManager.GetString("ComfirmBusInit", Culture); } }

        internal static string ConfirmBusInit_ConfigChanged { get { return resourceManager.GetString("ConfirmBusInit_ConfigChanged", Culture); } }

        internal static string ErrorDeviceConnection { get { return resourceManager.GetString("ErrorDeviceConnection", Culture); } }

        internal static string UnexpectedError { get { return resourceManager.GetString("UnexpectedError", Culture); } }

        internal static string ErrorStationAddressInUse { get { return resourceManager.GetString("ErrorStationAddressInUse", Culture); } }

        internal static string ErrorStationAddressAboveHsa { get { return resourceManager.GetString("ErrorStationAddressAboveHsa", Culture); } }
    }
}
