/*
 * Builds and edits the lines of an OPC server INI file, held as string arrays with one entry per
 * line. An instance renders one "[PLC:PLCn]" section through GetPlcsConfig, while the static
 * helpers find, extract, remove and count PLC sections and "[RedGroup:n]" blocks by matching whole
 * lines exactly. A section is taken to be a run of lines that ends at the next empty line, and a
 * PLC counts as redundant when a "Name=" line carries its name. FormatConfiguration ties these
 * together: it takes a fresh server header from OPCServerConfig, lists PLCs with GetPlcsList, and
 * moves redundant sections under a rebuilt "[Redundancy]" header. Several methods read the static
 * ActivePathString of another class, so their output depends on its value at call time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
// using Evsatro.CoDeSys; (names a namespace no part declares; nothing of it is used here)

namespace Evsatro.Utilities
{
    /// <summary>
    /// Every field holds a whole "key=value" line rather than a bare value, because GetPlcsConfig
    /// joins the fields as they are; the constructor sets only the section header.
    /// </summary>
    public class OPCPlcConfig
    {
        #region fields

        /// <summary>
        /// Interface type .
        /// </summary>
        private readonly string _interfaceType = "interfacetype=GATEWAY3";

        /// <summary>
        /// Reconnection time between the server and the PLC.
        /// </summary>
        private readonly string _reconnecTime = "reconnecttime=15";

        /// <summary>
        /// Connection attempt waiting time.
        /// </summary>
        private readonly string _waitTime = "waittime=10";

        /// <summary>
        /// Session is active or not.
        /// </summary>
        private readonly string _active = "active=1";

        /// <summary>
        /// true: log events, false: don't logs events.
        /// </summary>
        private readonly string _logEvents = "logevents=1";

        /// <summary>
        /// defines the detailed log level.
        /// </summary>
        private readonly string _logFilter = "logfilter=15";

        /// <summary>
        /// Protocol used for communication between the server and the PLC.
        /// </summary>
        private readonly string _gateway = "gateway=Tcp/Ip";

        /// <summary>
        /// Indicates that port wll be used.
        /// </summary>
        private readonly string _parameter1 = "parameter1=Port";

        /// <summary>
        /// Name of the PLC.
        /// </summary>
        private string _plcName = string.Empty;

        /// <summary>
        /// Defines the gateway address.
        /// </summary>
        private string _gatewayAddress = "gatewayaddress=localhost";

        /// <summary>
        /// Defines the gateway port.
        /// </summary>
        private string _gatewayPort = "gatewayport=1217";

        /// <summary>
        /// Defines the value0 .
        /// </summary>
        private string _value0 = "value0=";

        /// <summary>
        /// Defines the value1 .
        /// </summary>
        private string _value1 = "value1=";

        /// <summary>
        /// Indicates the number of the parameters.
        /// </summary>
        private string _parameters = "parameters=1";

        /// <summary>
        /// Indicates that address wll be used.
        /// </summary>
        private string _parameter0 = "parameter0=Address";

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OPCPlcConfig"/> class.
        /// </summary>
        /// <param name="plcNumber">Indicates the plc number.</param>
        public OPCPlcConfig(int plcNumber)
        {
            // For plcNumber 3 this gives "[PLC:PLC3]", the same header form that
            // VerifyIfExistsPlc, UpdateActivePath and NewStandardPLC search for; the PLCName
            // setter can replace it later.
            _plcName = "[PLC:PLC" + plcNumber + "]";
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the plc name.
        /// </summary>
        public string PLCName
        {
            get
            {
                return _plcName;
            }

            set
            {
                _plcName = value;
            }
        }

        /// <summary>
        /// Gets the value 0.
        /// </summary>
        public string Value0
        {
            // GetPlcsConfig writes this string directly followed by ActivePathString on the same
            // line, so the stored text should end where the path is meant to begin.
            get
            {
                return _value0;
            }

            set
            {
                _value0 = value;
            }
        }

        /// <summary>
        /// Gets the value 1.
        /// </summary>
        public string Value1
        {
            get
            {
                return _value1;
            }

            set
            {
                _value1 = value;
            }
        }

        /// <summary>
        /// Gets the gateway address.
        /// </summary>
        public string GatewayAddress
        {
            // Stored as a full "gatewayaddress=" line; DefaultLocalGateway has the same form and
            // can be assigned here directly.
            get
            {
                return _gatewayAddress;
            }

            set
            {
                _gatewayAddress = value;
            }
        }

        /// <summary>
        /// Gets the gateway port.
        /// </summary>
        public string GatewayPort
        {
            get
            {
                return _gatewayPort;
            }

            set
            {
                _gatewayPort = value;
            }
        }

        /// <summary>
        /// Gets the paramenter 1.
        /// </summary>
        public string Parameter1
        {
            get
            {
                return _parameter1;
            }
        }

        /// <summary>
        /// Gets the parameter 0.
        /// </summary>
        public string Parameter0
        {
            get
            {
                return _parameter0;
            }
            set
            {
                _parameter0 = value;
            }
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        public string Parameters
        {
            // GetPlcsConfig emits this line as given; Parameters2 and Parameter0UseTcpIp are full
            // replacement lines of the same form for this property and Parameter0.
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        public static string RegistryKeyPath
        {
            // A subkey under SOFTWARE\Wow6432Node, the registry view Windows uses for 32-bit
            // software on a 64-bit system.
            get
            {
                return "SOFTWARE\\Wow6432Node\\3S-Smart Software Solutions GmbH\\CoDeSysOPC";
            }
        }

        /// <summary>
        /// Gets the plc address.
        /// </summary>
        public static string DefaultPlcAddress
        {
            get
            {
                return "192.168.15.1";
            }
        }

        /// <summary>
        /// Gets the plca address.
        /// </summary>
        public static string DefaultPlcAAddress
        {
            get
            {
                return "192.168.15.69";
            }
        }

        /// <summary>
        /// Gets the plcb address.
        /// </summary>
        public static string DefaultPlcBAddress
        {
            get
            {
                return "192.168.15.70";
            }
        }

        /// <summary>
        /// Gets the character separator.
        /// </summary>
        public static char CharSeparator
        {
            // Separates key from value on every line; GetAttributeWithoutValue and
            // GetValueWithoutAttribute split at its first occurrence only.
            get
            {
                return '=';
            }
        }

        public static string RedundancyIndex
        {
            // Two lines joined by CRLF: a "[Redundancy]" header and a group count of zero.
            get
            {
                return "[Redundancy]" + "\r\n" + "NumOfGroups=0";
            }
        }

        public static string RedundancyConfig
        {
            // Same header with the count left open; FormatConfiguration appends the next free
            // group number, so existing groups 0 and 1 give "NumOfGroups=2".
            get
            {
                return "[Redundancy]" + "\r\n" + "NumOfGroups=";
            }
        }

        public static string DefaultLocalGateway
        {
            get
            {
                return "gatewayaddress=127.0.0.1";
            }
        }

        public static string DefaultPlcPort
        {
            // A full "value1=" line with a port, unlike the default of the Value1 field, which
            // holds only the key.
            get
            {
                return "value1=11740";
            }
        }

        public static string DefaultPlcName
        {
            get
            {
                return "value0=0000";
            }
        }

        public static string Parameters2
        {
            get
            {
                return "parameters=2";
            }
        }

        public static string Parameter0UseTcpIp
        {
            get
            {
                return "parameter0=IpAddress";
            }
        }

        public static string Plc0
        {
            // A ready-made server-section mapping line in the "PLCn=name" form that
            // GetServerConfig and FormatConfiguration produce.
            get
            {
                return "PLC0=PLC1";
            }
        }

        public static string OpcFileName
        {
            get
            {
                return "OPCServer.ini";
            }
        }

        //// redundancy

        public static string NameRed
        {
            // A "Name=" line followed by a PLC name marks that PLC as redundant; IsRedundandPlc,
            // NextPlcName and the section finders compare against it with exact line equality.
            get
            {
                return "Name=";
            }
        }

        public static string NumPLCsRed
        {
            // GetRedundantConfig always writes this count as two, which matches the pair of
            // "_PLCA" and "_PLCB" headers that GetPlcsList and FormatConfiguration derive from one
            // redundant name.
            get
            {
                return "NumPLCs=2";
            }
        }

        public static string DefaultPLCRed
        {
            get
            {
                return "DefaultPLC=";
            }
        }

        public static string PLCName0Red
        {
            get
            {
                return "PLCName0=";
            }
        }

        public static string VarMaster0Red
        {
            // A complete line rather than a prefix; GetRedundantConfig appends nothing to it.
            get
            {
                return "VarMaster0=Application.NonSkippedPrg.OPCRedundancyActive";
            }
        }

        public static string PLCName1Red
        {
            get
            {
                return "PLCName1=";
            }
        }

        public static string VarMaster1Red
        {
            get
            {
                return "VarMaster1=Application.NonSkippedPrg.OPCRedundancyActive";
            }
        }

        public static string LifeCounterRed
        {
            // Left without a value; GetRedundantConfig ends its block with it and adds no trailing
            // line break.
            get
            {
                return "LifeCounter=";
            }
        }

        /// <summary>
        /// Static, so every caller in the process shares this value rather than each instance
        /// having its own.
        /// </summary>
        public static string[] OpcPlcText { get; set; }

        public static string LastPlcSelected { get; set; }

        public static bool IsFinalizingOpcConfig { get; set; }

        #endregion

        #region methods

        public static string GetRedundantConfig(int groupNumber, string nameRed, string defaultPlc, string plcName0, string plcName1)
        {
            // Group 1 with name "X" gives the lines "[RedGroup:1]", "Name=X" and "NumPLCs=2", then
            // DefaultPLC=, PLCName0=, VarMaster0, PLCName1=, VarMaster1 and a bare "LifeCounter=",
            // joined by CRLF.
            return "[RedGroup:" + groupNumber + "]" + "\r\n"
                 + NameRed + nameRed + "\r\n"
                 + NumPLCsRed + "\r\n"
                 + DefaultPLCRed + defaultPlc + "\r\n"
                 + PLCName0Red + plcName0 + "\r\n"
                 + VarMaster0Red + "\r\n"
                 + PLCName1Red + plcName1 + "\r\n"
                 + VarMaster1Red + "\r\n"
                 + LifeCounterRed;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static bool VerifyIfExistsPlc(string[] conf, int nodeNumber)
        {
            // The whole line must equal the header exactly, with an ordinal, case-sensitive
            // comparison, so surrounding spaces prevent a match.
            var plcNodeNumber = "[PLC:PLC" + nodeNumber + "]";

            for (int i = 0; i < conf.Length; i++)
            {
                if (conf[i].Equals(plcNodeNumber))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Changes the caller's array in place before joining it. The offset of 12 counts from the
        /// header to the value0 line in the layout GetPlcsConfig writes (header at 0, value0 at
        /// 12). No line changes when the header is missing or ActivePathString is null or empty.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static string UpdateActivePath(int plcNumber, string[] conf)
        {
            var plcNodeNumber = "[PLC:PLC" + plcNumber + "]";
            var cnfString = string.Empty;

            for (int i = 0; i < conf.Length; i++)
            {
                if (conf[i].Equals(plcNodeNumber) && !string.IsNullOrEmpty(CoDeSysProjectOption.ActivePathString))
                {
                    conf[i + 12] = "value0=" + CoDeSysProjectOption.ActivePathString;
                    break;
                }
            }

            // Each line is prefixed with CRLF except "[Server]", so an array that starts with
            // "[Server]" gives a string with no leading break; for example ["[Server]", "a"]
            // becomes "[Server]\r\na".
            foreach (var line in conf)
            {
                if (!line.Equals("[Server]"))
                {
                    cnfString = cnfString + "\r\n" + line;
                }
                else
                {
                    cnfString = cnfString + line;
                }
            }

            return cnfString;
        }

        public static string GetAttributeWithoutValue(string attribute)
        {
            // IndexOf returns -1 when the separator is missing and 0 when the line starts with it;
            // both cases give null, so "=x" has no attribute while "gatewayport=1217" gives
            // "gatewayport".
            var attIndex = attribute.IndexOf(CharSeparator);
            if (attIndex <= 0)
            {
                return null;
            }

            return attribute.Substring(0, attIndex);
        }

        public static string GetValueWithoutAttribute(string attribute)
        {
            // With no separator, -1 + 1 gives 0 and the whole string comes back; "value0=0000"
            // gives "0000", and "value0=" gives an empty string.
            var attributeIndex = attribute.IndexOf(CharSeparator) + 1;
            var valueCount = attribute.Length - attributeIndex;

            return attribute.Substring(attributeIndex, valueCount);
        }

        /// <summary>
        /// Does the same steps as UpdateActivePath: the in-place value0 rewrite at header offset
        /// 12, then the same join around "[Server]".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static string NewStandardPLC(int plcNumber, string[] conf)
        {
            var plcNodeNumber = "[PLC:PLC" + plcNumber + "]";
            var cnfString = string.Empty;

            for (int i = 0; i < conf.Length; i++)
            {
                if (conf[i].Equals(plcNodeNumber) && !string.IsNullOrEmpty(CoDeSysProjectOption.ActivePathString))
                {
                    conf[i + 12] = "value0=" + CoDeSysProjectOption.ActivePathString;
                    break;
                }
            }

            foreach (var line in conf)
            {
                if (!line.Equals("[Server]"))
                {
                    cnfString = cnfString + "\r\n" + line;
                }
                else
                {
                    cnfString = cnfString + line;
                }
            }

            return cnfString;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public static Collection<string> GetPlcsList(string[] conf)
        {
            var listExclude = new List<string>();
            var plcList = new Collection<string>();
            var tagPLC = "[PLC:";

            // The first pass collects redundant names from "Name=" lines and records their "_PLCA"
            // and "_PLCB" headers, so the second pass does not list those halves as separate PLCs.
            for (int i = 0; i < conf.Length; i++)
            {
                if (conf[i].Contains(NameRed))
                {
                    plcList.Add(GetValueWithoutAttribute(conf[i]));
                    listExclude.Add("[PLC:" + GetValueWithoutAttribute(conf[i]) + "_PLCA]");
                    listExclude.Add("[PLC:" + GetValueWithoutAttribute(conf[i]) + "_PLCB]");
                }
            }

            for (int i = 0; i < conf.Length; i++)
            {
                // Lines of five characters or fewer are skipped, so Substring(0, 5) cannot run
                // past the end of a line.
                if (conf[i].Length > 5)
                {
                    if (conf[i].ToString().Substring(0, 5) == tagPLC)
                    {
                        if (!listExclude.Contains(conf[i]))
                        {
                            // Drops the five-character "[PLC:" prefix and the closing bracket:
                            // "[PLC:PLC02]" has length 11, so Substring(5, 5) gives "PLC02".
                            // Redundant names come first in the result, then standalone PLCs in
                            // file order.
                            plcList.Add(conf[i].ToString().Substring(5, conf[i].Length - 6));
                        }
                    }
                }
            }

            return plcList;
        }

        /// <summary>
        /// Formats the configuration according to the PLC structure.
        /// </summary>
        /// <param name="conf">Configuration to be formatted.</param>
        /// <returns>The formatted configuration.</returns>
        public static Collection<string> FormatConfiguration(string[] conf)
        {
            // A one-element array keeps every default, because the OPCServerConfig constructor
            // copies fields only when given more than one line.
            var serverAccount = new string[] { string.Empty };
            var fixedConfig = new List<string>(conf);
            // Drops the old server section, meaning every line up to and including the first empty
            // line; with no empty line IndexOf returns -1, so the count is 0 and nothing is
            // removed.
            fixedConfig.RemoveRange(0, fixedConfig.IndexOf(string.Empty) + 1);
            // NumPLCs = 0 gives a header that ends in the placeholder line "PLCs=0" with no PLCn
            // lines, which is patched once the real count is known.
            var newConfig = new OPCServerConfig(serverAccount) { NumPLCs = 0 }.GetServerConfig();

            var listPlc = GetPlcsList(fixedConfig.ToArray()).ToList();
            var indPlc = 0;

            // Filling up the PLCs
            foreach (var plc in listPlc)
            {
                // A standalone PLC gets one mapping line and a redundant one gets two; redundant
                // "PLC03" at index 1 gives "PLC1=PLC03_PLCA" and "PLC2=PLC03_PLCB", leaving indPlc
                // at 3.
                if (!IsRedundandPlc(fixedConfig.ToArray(), plc))
                {
                    newConfig = newConfig + "PLC" + indPlc + "=" + plc + "\r\n";
                    indPlc++;
                }
                else
                {
                    newConfig = newConfig + "PLC" + indPlc + "=" + plc + "_" + "PLCA" + "\r\n";
                    indPlc++;
                    newConfig = newConfig + "PLC" + indPlc + "=" + plc + "_" + "PLCB" + "\r\n";
                    indPlc++;
                }
            }

            // Splitting with RemoveEmptyEntries also drops the blank line that ends the generated
            // header, so a single blank is added back before the body.
            var serverConfig = new List<string>(newConfig.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            serverConfig[serverConfig.IndexOf("PLCs=0")] = "PLCs=" + indPlc;
            serverConfig.Add(string.Empty);
            serverConfig.AddRange(fixedConfig);
            // Removes three lines starting one line before "[Redundancy]": the blank before it,
            // the header and its NumOfGroups line. This runs only when the header is not the first
            // line.
            if (serverConfig.IndexOf("[Redundancy]") > 0)
            {
                serverConfig.RemoveRange(serverConfig.IndexOf("[Redundancy]") - 1, 3);
            }

            // GettingSpecifiedPLC for analysis
            var listSpecifiedPlc = new List<string>();
            // Every redundant block is cut from the main list and collected separately, each one
            // preceded by a blank line, so that all of them end up after the new "[Redundancy]"
            // header.
            foreach (var plc in GetPlcsList(serverConfig.ToArray()).ToList())
            {
                if (IsRedundandPlc(serverConfig.ToArray(), plc))
                {
                    listSpecifiedPlc.Add(string.Empty);
                    listSpecifiedPlc.AddRange(GetSelectedPlc(serverConfig.ToArray(), plc));
                    serverConfig = RemoveSelectedPlc(serverConfig.ToArray(), plc).ToList();
                }
            }

            serverConfig.Add(string.Empty);
            // Group numbers are looked up only among the collected blocks; blocks "[RedGroup:0]"
            // and "[RedGroup:1]" give "NumOfGroups=2".
            var serverRedConfig = RedundancyConfig + GetNextRedundantGroupNumber(listSpecifiedPlc.ToArray()).ToString(CultureInfo.InvariantCulture);
            serverConfig.AddRange(serverRedConfig.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            serverConfig.AddRange(listSpecifiedPlc);
            // Collapses runs of empty lines into one; i-- checks the same position again after a
            // removal, so three blanks in a row end as one.
            for (int i = 0; i < serverConfig.Count - 1; i++)
            {
                if (string.IsNullOrEmpty(serverConfig[i]) && string.IsNullOrEmpty(serverConfig[i + 1]))
                {
                    serverConfig.RemoveAt(i);
                    i--;
                }
            }

            return new Collection<string>(serverConfig);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static string NextPlcName(string[] conf, string excludedName)
        {
            var plcTextName = string.Empty;
            var plcFormat = "00";
            var verifyExists = false;    

            // In case there is no plcs, name the first as PLC1
            for (Int32 i = 1; i < 32767; i++)
            {
                verifyExists = false;
                plcTextName = "PLC" + i.ToString(plcFormat, CultureInfo.InvariantCulture); 
                for (int j = 0; j < conf.Length; j++)
                {
                    // A name is taken if it appears as a "[PLC:name]" header or a "Name=name"
                    // line, or if it equals excludedName.
                    if (conf[j] == "[PLC:" + plcTextName + "]" || conf[j] == NameRed + plcTextName || plcTextName == excludedName)
                    {
                        verifyExists = true;
                        break;
                    }
                }

                if (!verifyExists)
                {
                    return plcTextName;
                }
            }

            // Reached only after every number from 1 to 32766 is taken.
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static int GetNextRedundantGroupNumber(string[] conf)
        {
            var plcTextName = string.Empty;
            var verifyExists = false;

            // Returns the lowest number from 0 with no "[RedGroup:i]" line, so with groups 0 and 2
            // present it returns 1; 0 is also the fallback when none is free.
            for (var i = 0; i < 32767; i++)
            {
                verifyExists = false;
                plcTextName = "[RedGroup:" + i + "]";
                for (var j = 0; j < conf.Length; j++)
                {
                    if (conf[j] == plcTextName)
                    {
                        verifyExists = true;
                        break;
                    }
                }

                if (!verifyExists)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the same lines as GetSelectedPlc, as a List.
        /// </summary>
        public static List<string> GetSpecifiedPlc(string[] conf, string plcName)
        {
            return GetSelectedPlc(conf, plcName).ToList();
        }

        public static Collection<string> GetSelectedPlc(string[] conf, string plcName)
        {
            var newConf = new List<string>(conf);
            var indStart = 0;
            var indEnd = 0;

            // A section starts at its "[PLC:name]" header, or for a redundant name at the line
            // before its "Name=" line, which is the "[RedGroup:n]" header in the layout
            // GetRedundantConfig writes. It ends at the first empty line after the start.
            for (int i = 0; i < newConf.Count; i++) 
            {
                if (newConf[i] == "[PLC:" + plcName + "]")
                {
                    indStart = i;
                }
                else if (newConf[i] == NameRed + plcName)
                {
                    indStart = i - 1;
                }

                // Because of indStart > 0, a section that starts at index 0 never sets an end here
                // and runs to the end of the list.
                if (indStart > 0 && string.IsNullOrEmpty(newConf[i]))
                {
                    indEnd = i;
                    break;
                }
            }
             
            // With no empty line after the start, the section runs to the end. If the name is
            // never found, indStart stays 0 and indEnd becomes the count, so the whole input comes
            // back.
            indEnd = indEnd == 0 ? newConf.Count : indEnd;
            newConf.RemoveRange(indEnd, newConf.Count - indEnd);
            // Keeps lines from indStart up to indEnd - 1, so the closing blank line is not part of
            // the result.
            newConf.RemoveRange(0, indStart);

            return new Collection<string>(newConf);
        }

        /// <summary>
        /// Both wrappers return the same lines as RemoveSelectedPlc, only as a List or as an array.
        /// </summary>
        public static List<string> RemoveSpecifiedPlc(string[] conf, string plcName)
        {
            return RemoveSelectedPlc(conf, plcName).ToList();
        }

        public static string[] RemovePlcSpecified(string[] conf, string plcName)
        {
            return RemoveSelectedPlc(conf, plcName).ToArray();
        }

        public static Collection<string> RemoveSelectedPlc(string[] conf, string plcName)
        {
            var newConf = new List<string>(conf);
            var indStart = 0;
            var indEnd = 0;
            var lenghtToRemove = 0;

            // Looking for the range that the plc selected is located
            for (int i = 0; i < newConf.Count; i++)
            {
                if (newConf[i] == "[PLC:" + plcName + "]")
                {
                    indStart = i;
                }
                else if (newConf[i] == NameRed + plcName)
                {
                    indStart = i - 1;
                }

                if (indStart > 0 && string.IsNullOrEmpty(newConf[i]))
                {
                    indEnd = i;
                    break;
                }
            }

            indEnd = indEnd == 0 ? newConf.Count : indEnd;
            // The section is removed along with its closing blank line when one exists. For ["a",
            // "", "[PLC:X]", "k=v", "", "b"] the range is 2 to 4, so three lines go and ["a", "",
            // "b"] remains. When the name is not found, the range covers every line.
            lenghtToRemove = indEnd + 1 > newConf.Count ? (indEnd - indStart) : ((indEnd - indStart) + 1);
            newConf.RemoveRange(indStart, lenghtToRemove);

            return new Collection<string>(newConf);
        }

        /// <summary>
        /// Verify if the PLC is being redundancied or not.
        /// </summary>
        /// <param name="conf">The configuration to be verified.</param>
        /// <param name="plcName">The name of the PLC to be verified for redundancy.</param>
        /// <returns>A value indicating if the PLC is redundanted or not.</returns>
        public static bool IsRedundandPlc(string[] conf, string plcName)
        {
            // Only an exact "Name=" line makes a PLC redundant; a PLC that has just a "[PLC:...]"
            // header counts as standalone.
            var newConf = new List<string>(conf);
            for (int i = 0; i < newConf.Count; i++)
            {
                if (newConf[i] == NameRed + plcName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the configuration for this node.
        /// </summary>
        /// <returns> A string representing the configuration for this node.</returns>
        public string GetPlcsConfig()
        {
            // Lines follow a fixed order, which puts value0 at offset 12 from the header as
            // UpdateActivePath and NewStandardPLC expect; every line, the last included, ends with
            // CRLF.
            return _plcName + "\r\n"
                 + _interfaceType + "\r\n"
                 + _reconnecTime + "\r\n"
                 + _waitTime + "\r\n"
                 + _active + "\r\n"
                 + _logEvents + "\r\n"
                 + _logFilter + "\r\n"
                 + _gateway + "\r\n"
                 + _gatewayAddress + "\r\n"
                 + _gatewayPort + "\r\n"
                 + _parameters + "\r\n"
                 + _parameter0 + "\r\n"
                 + _value0 + CoDeSysProjectOption.ActivePathString + "\r\n";
        }
        #endregion
    }
}
