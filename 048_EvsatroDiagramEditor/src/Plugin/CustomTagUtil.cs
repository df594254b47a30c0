/*
 * Static helpers that read attributes out of a custom item's raw Data text by plain string search.
 * Each extractor finds the last occurrence of a key such as type= or remotevalue=, takes the text
 * after it and returns the piece between the first pair of double quotes. The command and value
 * extractors return an empty string or 0 when their key is absent. The tag and comparison checks
 * compare upper-cased text against the private identifier constants, so case is ignored.
 */
using System.Globalization;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin {
    public static class CustomTagUtil {

        /// <summary>
        /// This is the identifier for the dependency Tag (field) in the XML file, 
        /// which tells us whether a module must only show when a specified cfg parameter is active
        /// </summary>
        private const string TagDependencyIdentifier = "DEPENDENCY";

        /// <summary>
        /// This is the identifier for the relative comparison, in the XML file 
        /// </summary>
        private const string RelativeComparisonIdentifier = "RELATIVE";

        /// <summary>
        /// This is the identifier for the constant comparison, in the XML file
        /// </summary>
        private const string ConstantComparisonIdentifier = "CONSTANT";

        /// <summary>
        /// Compares the item name case-insensitively, so dependency, Dependency and DEPENDENCY all
        /// match.
        /// </summary>
        public static bool IsDependencyTag(ICustomItem item) {
            if (item.Name.ToUpperInvariant() == TagDependencyIdentifier) {
                return true;
            }
            return false;
        }

        public static bool IsRelativeComparison(ICustomItem item) {
            // Example: for Data ending in type="Relative" the text after the last type= is
            // "Relative"; splitting on quotes yields an empty first element, so index 1 is
            // Relative, upper-cased to RELATIVE. The value must be quoted, or index 1 does not
            // exist.
            if (item.Data.Substring(
                item.Data.LastIndexOf("type=", System.StringComparison.OrdinalIgnoreCase) + string.Format(CultureInfo.InvariantCulture, "type=").ToCharArray().Length).Split('"')[1].ToUpperInvariant()
                == RelativeComparisonIdentifier) {
                return true;
            }
            return false;
        }

        public static bool IsConstantComparison(ICustomItem item) {
            if (item.Data.Substring(
                item.Data.LastIndexOf("type=", System.StringComparison.OrdinalIgnoreCase) + string.Format(CultureInfo.InvariantCulture, "type=").ToCharArray().Length).Split('"')[1].ToUpperInvariant()
                == ConstantComparisonIdentifier) {
                return true;
            }
            return false;
        }

        public static long RemoteParameterId(ICustomItem item) {
            long remote_parameter_id = 0;
            // Parses the variable type name from CoDeSysDeviceHelper as an invariant integer; when
            // it is not a number, TryParse leaves the id at 0, which the caller receives.
            long.TryParse(CoDeSysDeviceHelper.GetVarTypeName(item), NumberStyles.Integer, CultureInfo.InvariantCulture, out remote_parameter_id);

            return remote_parameter_id;
        }

        public static string CustomItemLocalCommand(ICustomItem item) {
            // The leading space keeps remotecommand= from matching, because there the word follows
            // an e rather than a space; LastIndexOf then picks the last command= key if several
            // exist.
            if (item.Data.Contains(" command")) {
                return item.Data.Substring(item.Data.LastIndexOf(" command=", System.StringComparison.OrdinalIgnoreCase) + string.Format(CultureInfo.InvariantCulture, " command=").ToCharArray().Length).Split('"')[1];
            }
            return string.Empty;
        }

        public static string CustomItemRemoteCommand(ICustomItem item) {
            if (item.Data.Contains("remotecommand")) {
                return item.Data.Substring(item.Data.LastIndexOf("remotecommand=", System.StringComparison.OrdinalIgnoreCase) + string.Format(CultureInfo.InvariantCulture, "remotecommand=").ToCharArray().Length).Split('"')[1];
            }
            return string.Empty;
        }

        public static int CustomItemLocalValue(ICustomItem item) {
            int local_value = 0;
            // Same space rule as for commands: remotevalue= does not contain " value", so only the
            // local key matches. A missing key and a non-numeric quoted value such as abc both
            // give 0.
            if (item.Data.Contains(" value")) {
                int.TryParse(item.Data.Substring(item.Data.LastIndexOf(" value=", System.StringComparison.OrdinalIgnoreCase) + string.Format(CultureInfo.InvariantCulture, " value=").ToCharArray().Length).Split('"')[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out local_value);
            }
            return local_value;
        }

        public static int CustomItemRemoteValue(ICustomItem item) {
            int remote_value = 0;
            if (item.Data.Contains("remotevalue")) {
                int.TryParse(item.Data.Substring(item.Data.LastIndexOf("remotevalue=", System.StringComparison.OrdinalIgnoreCase) + string.Format(CultureInfo.InvariantCulture, "remotevalue=").ToCharArray().Length).Split('"')[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out remote_value);
            }
            return remote_value;
        }
    }
}
