/*
 * Helpers for Profibus parameter text and I/O sizing. They build and parse IEC array literals, and
 * sum the byte sizes of a connector's input or output parameters from the count stored in a
 * NumberOfInputs or NumberOfOutputs parameter.
 */
using System;
using System.Globalization;
using System.Text;
using _3S.ElreVia.DeviceObject;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    public static class ParamUtil
    {
        /// <summary>
        /// Formats only a four-byte array, for example {10, 0, 0, 1} gives [10, 0, 0, 1]. Any other
        /// length, or null, gives null.
        /// </summary>
        public static string CreateArrayStringFromIP(byte[] ipArray)
        {
            if (ipArray != null && ipArray.Length == 4)
            {
                return "[" + ipArray[0] + ", " +
                ipArray[1] + ", " +
                ipArray[2] + ", " +
                ipArray[3] + "]";
            }
            return null;
        }

        public static T[] CreateNumericArray<T>(string value, out bool error)
            where T : IConvertible
        {
            // Collapses whitespace runs to one space, then splits on brackets and commas and drops
            // empty pieces. For example, [1, 2] yields the pieces '1' and ' 2' for parsing.
            T[] arrayElement = Array.ConvertAll<string, T>(Regex.Replace(value, @"\s+", " ").Split(new char[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries),
                delegate(string part)
                {
                    bool overflow;
                    T result;

                    if (!ConvertIEC.TryParseNumeric<T>(part, out result, out overflow))
                    {
                        throw new Exception("Error converting array: " + value);
                    }
                    else
                    {
                        return result;
                    }
                });
            // Reached only when every piece converted, because a failed piece throws out of
            // ConvertAll.
            error = false;
            return arrayElement;
        }

        /// <summary>
        /// Returns 0 for any parameter other than the two counts. For NumberOfInputs with value 3,
        /// it adds the rounded-up byte sizes of host parameters Input.Id + 0, + 1 and + 2, skipping
        /// Ids the set returns as null.
        /// </summary>
        public static int UpdateProfibusIOParameter(_3S.ElreVia.DeviceObject.IParameter parameter, _3S.ElreVia.DeviceObject.IConnector conn)
        {
            int byteSize = 0;
            int ioLength = (int)GetNumeric(parameter.Value);
            if (parameter.Id == ModuleParams.NumberOfInputs.Id)
            {
                for (int i = 0; i < ioLength; ++i)
                {
                    parameter = conn.HostParameterSet.GetParameter(ModuleParams.Input.Id + i);
                    if (parameter != null)
                    {
                        byteSize += (int)ByteSizeFromBitSize(parameter.GetBitSize());
                    }
                }
            }
            else if (parameter.Id == ModuleParams.NumberOfOutputs.Id)
            {
                for (int i = 0; i < ioLength; ++i)
                {
                    parameter = conn.HostParameterSet.GetParameter(ModuleParams.Output.Id + i);
                    if (parameter != null)
                    {
                        byteSize += (int)ByteSizeFromBitSize(parameter.GetBitSize());
                    }
                }
            }
            return byteSize;
        }

        /// <summary>
        /// Writes the bytes without spaces, for example {1, 2} gives [1,2] and an empty array gives
        /// []. data must not be null.
        /// </summary>
        internal static string CreateIECArray(byte[] data)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");

            for (int i = 0; i < data.Length; ++i)
            {
                builder.Append(data[i]);
                if (i < data.Length - 1)
                {
                    builder.Append(",");
                }
            }

            builder.Append("]");

            return builder.ToString();
        }

        private static int ByteSizeFromBitSize(long bitSize)
        {
            // Rounds up to whole bytes: 12 bits give 19 / 8 = 2, and 8 bits give 15 / 8 = 1.
            return (int)(bitSize + 7) / 8;
        }

        /// <summary>
        /// Reads the first token of the text. Only a token whose type converts to 14 is read as an
        /// integer; otherwise 0 is returned.
        /// </summary>
        private static long GetNumeric(string stvalue)
        {
            IToken tok = null;
            ulong getValue = 0;
            bool getError = false;
            bool isOperator = false;

            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(stvalue, false, false, false, false);
            scanner.GetNext(out tok);

            if (Convert.ToInt32(tok.Type, CultureInfo.InvariantCulture) == 14)
            {
                Operator op;
                scanner.GetInteger(tok, out getValue, out getError, out op, out isOperator);
            }
            if (getError)
                return (int)getValue;
            else
                return (long)getValue;
        }
    }
}
