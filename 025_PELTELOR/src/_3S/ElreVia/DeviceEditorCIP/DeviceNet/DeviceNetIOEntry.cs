using System;
using System.Globalization;

namespace _3S.ElreVia.DeviceEditorCIP.DeviceNet
{
    /// <summary>
    /// An InputN/OutputN entry of an [IO_Info] section: size in bytes, significant bits, the
    /// connection types it serves, name, path size, path and help text.
    /// </summary>
    public class DeviceNetIOEntry
    {
        public uint uiSize;

        public uint uiBitMask;

        public DeviceNetConnection.ConnectionType eCompatibilityField;

        public string stName = string.Empty;

        public EPath Path;

        public string stHelp = string.Empty;

        /// <summary>
        /// The size may name an assembly or a parameter of the file; the compatibility field is a
        /// number. False when one of the two is missing or unreadable.
        /// </summary>
        public bool ParseIOEntryLine(string stLine, CIPEDSFile edsFile)
        {
            string[] fields = CIPHelper.SplitLine(stLine);
            uint uiCompatibility;
            if (fields.Length < 3 || !edsFile.TryParseValue(fields[0].Trim(), NumberStyles.Integer, ref uiSize, false)
                || !TryParseNumber(fields[2], out uiCompatibility))
            {
                return false;
            }
            TryParseNumber(fields[1], out uiBitMask);
            eCompatibilityField = (DeviceNetConnection.ConnectionType)uiCompatibility;
            if (fields.Length > 3)
            {
                stName = fields[3].Trim().Trim('"');
            }
            if (fields.Length > 5)
            {
                EPath path = new EPath();
                if (path.SetEPath(fields[5].Trim().Trim('"'), true))
                {
                    Path = path;
                }
            }
            if (fields.Length > 6)
            {
                stHelp = fields[6].Trim().Trim('"');
            }
            return true;
        }

        /// <summary>A decimal number, or a hexadecimal one with a "0x" prefix.</summary>
        internal static bool TryParseNumber(string stValue, out uint uiValue)
        {
            stValue = stValue.Trim().ToLowerInvariant();
            if (stValue.StartsWith("0x"))
            {
                return uint.TryParse(stValue.Substring(2), NumberStyles.HexNumber, null, out uiValue);
            }
            return uint.TryParse(stValue, NumberStyles.Integer, null, out uiValue);
        }
    }
}
