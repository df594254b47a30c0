/*
 * Reads the name and attribute text of custom items. Each attribute reader finds the last
 * occurrence of a key such as type=, command= or value= in the item's Data. It splits the rest on
 * double quotes and takes element 1, the text between the first pair of quotes. The numeric
 * readers parse that text with the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using CodeBase;
using CodeBase.Extensions;
using Evsatro.Devices;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor {
    public static class CustomTagUtil {
        private const string TagDependencyIdentifier = "DEPENDENCY";
        private const string RelativeComparisonIdentifier = "RELATIVE";
        private const string ConstantComparisonIdentifier = "CONSTANT";

        /// <summary>
        /// Case-insensitive match of the item name against DEPENDENCY; the Data text is not
        /// consulted.
        /// </summary>
        public static bool IsDependencyTag(ICustomItem item) {
            if (item.Name.ToUpperInvariant() == TagDependencyIdentifier)
                return true;

            return false;
        }

        public static bool IsRelativeComparison(ICustomItem item) {
            // For Data ending in type="relative", the remainder is "relative" in quotes. Splitting
            // on quotes yields an empty string, relative and an empty string, and element 1,
            // upper-cased, is compared with RELATIVE.
            string[] dataSubString = item.Data.Substring(item.Data.LastIndexOf("type=", StringComparison.OrdinalIgnoreCase)
                + $"type=".ToCharArray().Length).Split(new char[] { '"' });
            string tagTypeString = dataSubString[1];
            if (tagTypeString.ToUpperInvariant() == RelativeComparisonIdentifier)
                return true;

            return false;
        }

        public static bool IsConstantComparison(ICustomItem item) {
            string[] dataSubString = item.Data.Substring(item.Data.LastIndexOf("type=", StringComparison.OrdinalIgnoreCase)
                + $"type=".ToCharArray().Length).Split(new char[] { '"' });
            string tagTypeString = dataSubString[1];
            if (tagTypeString.ToUpperInvariant() == ConstantComparisonIdentifier)
                return true;

            return false;
        }

        public static long RemoteParameterId(ICustomItem item) {
            long paramNumber = 0;
            // The number comes from the variable type name returned by GetVarTypeName; if that is
            // not an integer, TryParse leaves paramNumber at 0, which is returned.
            long.TryParse(CoDeSysDeviceHelper.GetVarTypeName(item), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out paramNumber);

            return paramNumber;
        }

        public static string CustomItemLocalCommand(ICustomItem item) {
            // The leading space keeps this key apart from remotecommand, which also contains
            // command; the Contains check is case-sensitive while LastIndexOf ignores case.
            if (item.Data.Contains(" command")) {
                string command = item.Data.Substring(item.Data.LastIndexOf(" command=", StringComparison.OrdinalIgnoreCase) +
                    $" command=".ToCharArray().Length).Split(new char[] { '"' })[1];

                return command;
            }
            else {
                return string.Empty;
            }
        }

        public static string CustomItemRemoteCommand(ICustomItem item) {
            // Without remotecommand in Data the result is an empty string.
            if (item.Data.Contains("remotecommand")) {
                string command = item.Data.Substring(item.Data.LastIndexOf("remotecommand=", StringComparison.OrdinalIgnoreCase) +
                    "remotecommand=".ToCharArray().Length).Split(new char[] { '"' })[1];

                return command;
            }
            else {
                return string.Empty;
            }
        }

        public static int CustomItemLocalValue(ICustomItem item) {
            int commandValue = 0;
            // The leading space keeps remotevalue from matching. A missing key or a non-integer
            // quoted value yields 0, so value="12" gives 12 and value="x" gives 0.
            if (item.Data.Contains(" value")) {
                int.TryParse(item.Data.Substring(item.Data.LastIndexOf(" value=", StringComparison.OrdinalIgnoreCase) +
                    $" value=".ToCharArray().Length).Split(new char[] { '"' })[1], System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out commandValue);
            }
            return commandValue;
        }

        public static int CustomItemRemoteValue(ICustomItem item) {
            int commandValue = 0;
            if (item.Data.Contains("remotevalue")) {
                int.TryParse(item.Data.Substring(item.Data.LastIndexOf("remotevalue=", StringComparison.OrdinalIgnoreCase) +
                    "remotevalue=".ToCharArray().Length).Split(new char[] { '"' })[1], System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out commandValue);
            }
            return commandValue;
        }
    }
}
