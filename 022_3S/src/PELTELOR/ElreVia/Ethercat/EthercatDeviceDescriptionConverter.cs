/*
 * Turns EtherCAT XML descriptions into device description builders. XmlSerializer reads a stream
 * as either an EtherCATInfo device file or an EtherCATModule file, and one builder per device or
 * module goes into the shared _devdescbuilders list, tagged with the vendor and the full path of
 * the stream name. Import empties that list before reading, so only the current stream's builders
 * remain. Static helpers turn hex text into bytes and strings into IEC identifiers.
 */
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Ethercat.EtherCATInfoClass;
using _3S.ElreVia.Ethercat.EtherCATModuleClass;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using static Evsatro.CYTATRO.AP;

namespace _3S.ElreVia.Ethercat
{
    public partial class EthercatDeviceDescriptionConverter : IDeviceDescriptionConverter
    {
        public bool Import(Stream stream, string stStreamName)
        {
            // Builders from an earlier import are dropped here; the result is true whatever the
            // reading finds.
            _devdescbuilders.Clear();
            ReadEthercatXMLFile(stream, stStreamName);
            return true;
        }

        internal static string GetStringValueHex(string stValue)
        {
            // Upper-casing lets "#x" match as well. "#x1f" gives "1F". Other input is read as
            // decimal, so "255" gives "FF".
            stValue = stValue.ToUpperInvariant();
            if (stValue.Contains("#X"))
            {
                stValue = stValue.Replace("#X", "");
                return stValue;
            }
            else
            {
                try
                {
                    ulong n = 0;
                    // If parsing fails (text, a sign, or overflow), n stays 0 and the result is
                    // "0".
                    ulong.TryParse(stValue, out n);
                    string sResult = n.ToString("X");
                    return sResult;
                }
                catch
                {

                }
            }
            return "";
        }

        public static bool IsHexDigit(char c)
        {
            int intValue;
            int hexA = Convert.ToInt32('A');
            int hex0 = Convert.ToInt32('0');
            c = char.ToUpper(c);
            intValue = Convert.ToInt32(c);
            // After upper-casing, only '0'–'9' and 'A'–'F' pass, by code point, so 'g' and
            // non-ASCII digits are rejected.
            if ((intValue >= hexA && intValue < (hexA + 6)))
                return true;
            if ((intValue >= hex0 && intValue < (hex0 + 10)))
                return true;
            return false;
        }

        private static byte HexToByte(string hex)
        {
            // Takes only one or two characters. If parsing fails, the out value is 0.
            if (hex.Length > 2 || hex.Length <= 0)
                throw new ArgumentException("hex must be 1 or 2 characters in length");
            byte newByte;
            byte.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out newByte);
            return newByte;
        }

        public static byte[] GetBytes(string hexString, out int discarded)
        {
            discarded = 0;
            string newString = "";
            // Non-hex characters are skipped and counted in discarded, so separators such as
            // spaces or colons are allowed.
            for (int i = 0; i < hexString.Length; ++i)
            {
                char c = hexString[i];
                if (IsHexDigit(c))
                    newString += c;
                else
                    ++discarded;
            }
            // An odd digit count drops the last digit and counts it as discarded. "0A:1B:C" keeps
            // "0A1BC" with 2 discarded, then "0A1B" with 3, and returns {0x0A, 0x1B}.
            if (newString.Length % 2 != 0)
            {
                discarded++;
                newString = newString.Substring(0, newString.Length - 1);
            }
            var resByteArray = new byte[newString.Length / 2];
            var tempString = "";
            int index = 0;
            for (int i = 0; i < resByteArray.Length; ++i)
            {
                tempString = new String(new[] {
                newString[index], newString[index + 1]
            });
                resByteArray[i] = HexToByte(tempString);
                index += 2;
            }
            return resByteArray;
        }

        public static string BuildIecIdentifier(string stBase)
        {
            // The flag is true right after an underscore is appended, so a run of other characters
            // becomes one underscore.
            bool bNoUnderscoreRequired = false;
            StringBuilder zResult = new StringBuilder();
            // stBase needs at least one character, because an empty string makes this index throw.
            // A leading digit gets an underscore in front.
            if ("0123456789".IndexOf(stBase[0]) >= 0)
            {
                zResult.Append('_');
                bNoUnderscoreRequired = true;
            }
            // Only ASCII letters and digits are kept. "1 kHz-In" becomes "_1_kHz_In", and "a--b"
            // becomes "a_b".
            for (int nIndex = 0; nIndex < stBase.Length; nIndex++)
            {
                char zChar = stBase[nIndex];
                if ((zChar >= '0' && zChar <= '9') ||
                    (zChar >= 'a' && zChar <= 'z') || (zChar >= 'A' && zChar <= 'Z'))
                {
                    zResult.Append(zChar);
                    bNoUnderscoreRequired = false;
                    continue;
                }
                if (!bNoUnderscoreRequired)
                {
                    zResult.Append('_');
                    bNoUnderscoreRequired = true;
                    continue;
                }
            }
            string stResult = zResult.ToString();
            IToken token;
            ILanguageModel languageModel = Deps.LanguageModelMgr;
            // The language model's scanner reads the first token of the result. If that token is
            // not an identifier, an underscore is appended.
            ILanguageModelScanner scanner = languageModel.CreateScanner(stResult, false, false, false, false);
            scanner.GetNext(out token);
            if (token.Type == TokenType.Identifier)
                return stResult;
            else
                return stResult + "_";
        }

        /// <summary>
        /// Parsing the module xml file
        /// </summary>
        /// <param name="fsSource"></param>
        private EtherCATModule ReadModuleFile(Stream fsSource)
        {
            EtherCATModule zEthercatModuleFile = null;
            XmlTextReader zReader = new XmlTextReader(fsSource);
            if (zReader != null)
            {
                // With no resolver, external entities and DTDs in the file are not fetched.
                zReader.XmlResolver = null;
                XmlSerializer zSerializer = new XmlSerializer(typeof(EtherCATModule));
                // CanDeserialize checks the root element, so a file of another kind yields null
                // instead of an exception.
                if (zSerializer.CanDeserialize(zReader))
                {
                    Object resultEthercatModule = zSerializer.Deserialize(zReader);
                    Type t = resultEthercatModule.GetType();
                    if (resultEthercatModule is EtherCATModule)
                    {
                        zEthercatModuleFile = (EtherCATModule)(resultEthercatModule);
                    }
                }
                zReader.Close();
            }
            return zEthercatModuleFile;
        }

        private void ReadEthercatModuleFile(Stream fsSource, string fsName)
        {
            EtherCATModule zEthercatModuleFile = ReadModuleFile(fsSource);
            if (zEthercatModuleFile != null)
            {
                // Each module becomes its own ETCModule, and all of them share the file's vendor.
                foreach (var module in zEthercatModuleFile.Modules)
                {
                    ETCModule zETCXmlDevice = new ETCModule();
                    zETCXmlDevice.Vendor = zEthercatModuleFile.Vendor;
                    zETCXmlDevice.Module = module;

                    // GetFullPath resolves a relative name against the current directory, so the
                    // stored path does not depend on where the stream came from.
                    string stRealPath = System.IO.Path.GetFullPath(fsName);
                    zETCXmlDevice.sFileName = stRealPath;
                    _devdescbuilders.Add(zETCXmlDevice);
                }
            }
        }

        private void ReadEthercatFile(Stream fsSource, string fsName)
        {
            EtherCATInfo zEthercatFile = null;
            XmlTextReader zReader = new XmlTextReader(fsSource);
            if (zReader != null)
            {
                zReader.XmlResolver = null;
                if (fsSource != null)
                {
                    XmlSerializer zSerializer = new XmlSerializer(typeof(EtherCATInfo));
                    // A stream whose root is not EtherCATInfo adds no builders.
                    if (zSerializer.CanDeserialize(zReader))
                    {
                        Object resultEthercat = zSerializer.Deserialize(zReader);
                        Type t = resultEthercat.GetType();
                        if (resultEthercat is EtherCATInfo)
                        {
                            zEthercatFile = (EtherCATInfo)(resultEthercat);
                            // Each device under Descriptions gets its own ETCXmlDevice, with the
                            // file's vendor and full path.
                            foreach (EtherCATInfoDescriptionsDevice zDevice in zEthercatFile.Descriptions.Devices)
                            {
                                ETCXmlDevice zETCXmlDevice = new ETCXmlDevice();
                                string stRealPath = System.IO.Path.GetFullPath(fsName);
                                zETCXmlDevice.sFileName = stRealPath;
                                zETCXmlDevice.Device = zDevice;
                                zETCXmlDevice.Vendor = zEthercatFile.Vendor;
                                _devdescbuilders.Add(zETCXmlDevice);
                            }
                        }
                    }
                }
                zReader.Close();
            }
        }
    }
}
