using System;
using System.Globalization;

namespace _3S.ElreVia.DeviceEditorCIP.DeviceNet
{
    /// <summary>
    /// A DeviceNet I/O connection of an [IO_Info] section ("PollInfo", "StrobeInfo", "COSInfo",
    /// "CyclicInfo" = compatibility mask, default input, default output;).
    /// </summary>
    public class DeviceNetConnection
    {
        [Flags]
        public enum ConnectionType
        {
            NONE = 0,
            POLLED = 1,
            STROBED = 2,
            COS = 4,
            CYCLIC = 8
        }

        public ConnectionType Type { get; set; }

        /// <summary>The connection types the entry may be combined with.</summary>
        public ConnectionType eCompatibilityMask { get; set; }

        public DeviceNetIOEntry DefaultInput { get; set; }

        public DeviceNetIOEntry DefaultOutput { get; set; }

        /// <summary>
        /// Reads the three fields; the default input and output are the numbers of the section's
        /// InputN/OutputN entries (0 for none). False when a field is missing or not a number.
        /// </summary>
        public bool ParseConnectionLine(string stLine, CIPEDSFile.IOInfoSection ioInfo)
        {
            string[] fields = CIPHelper.SplitLine(stLine);
            uint uiMask, uiInput, uiOutput;
            if (fields.Length < 3 || !DeviceNetIOEntry.TryParseNumber(fields[0], out uiMask)
                || !DeviceNetIOEntry.TryParseNumber(fields[1], out uiInput) || !DeviceNetIOEntry.TryParseNumber(fields[2], out uiOutput))
            {
                return false;
            }
            eCompatibilityMask = (ConnectionType)uiMask;
            DefaultInput = uiInput != 0 ? ioInfo.GetInputByKey(uiInput) : null;
            DefaultOutput = uiOutput != 0 ? ioInfo.GetOutputByKey(uiOutput) : null;
            return true;
        }
    }
}
