/*
 * Holds process-wide settings and fixed names as static members of one class, so every caller
 * reads and writes the same values without creating an instance. Settable properties start at
 * their type defaults (null, zero, false, an empty Guid) until a caller assigns them, and nothing
 * here orders or locks those writes. Get-only properties return string literals or join other
 * properties, so derived names follow their sources. The tag signature dictionary is created with
 * the class and cannot be replaced from outside, only filled or cleared.
 */
using Evsatro.Resources;
using System;
using System.Collections.Generic;
using System.Data;

namespace Evsatro.Utilities
{
    public static class BlueWaveProjectOption
    {
        /// <summary>
        /// The readonly modifier fixes only the reference, so entries can still be added or removed
        /// at run time. The ".tproj" entry is its own literal, so changing ExtTproj does not update
        /// this list.
        /// </summary>
        public static readonly List<string> ExtensionsDontErasable = new List<string> { ".tproj", ".txt" };
        public static readonly string ExtTproj = ".tproj";
        public static ulong SignaturesHash { get; set; }
        public static int ProjectNodeNumber { get; set; }
        public static string NodeName { get; set; }
        /// <summary>
        /// Computed getters like this return the same literal on each read and cannot be assigned.
        /// </summary>
        public static string OPCServerAddress { get { return "CoDeSys.OPC.DA"; } }
        public static string BPImportedChannel { get; set; }
        public static string BPProjectName { get; set; }
        public static Guid ModbusServerGuid { get; set; }
        public static uint ModbusGVLChecksum { get; set; }
        public static bool ModbusGVLHasError { get; set; }
        public static string IniOPCFile { get; set; }
        public static DataTable BPTypes { get; set; }
        /// <summary>
        /// Each DataTable here is paired with Delete and Update row arrays that are set
        /// independently; nothing in this class checks that those rows belong to that table.
        /// </summary>
        public static DataRow[] BPTypesDelete { get; set; }
        public static DataRow[] BPTypesUpdate { get; set; }
        public static DataTable BPTAGS { get; set; }
        public static DataRow[] BPTAGSDelete { get; set; }
        public static DataRow[] BPTAGSUpdate { get; set; }
        public static DataTable BPPoints { get; set; }
        public static DataRow[] BPPointsDelete { get; set; }
        public static DataRow[] BPPointsUpdate { get; set; }
        public static string BPModbusProtocol { get { return "modbus"; } }
        public static string BPOpcXmlDaProtocol { get { return "OPCXmlDA"; } }
        /// <summary>
        /// Joins with a dot, giving "Channel.modbus"; BPOPCChannel below gives "Channel.OPCXmlDA"
        /// the same way.
        /// </summary>
        public static string BPModbusChannel { get { return String.Join(".", "Channel", BPModbusProtocol); } }
        public static string BPOPCChannel { get { return String.Join(".", "Channel", BPOpcXmlDaProtocol); } }
        public static string BPModbusWizard { get { return "MODBUS"; } }
        public static string BPOPCWizard { get { return "OPC"; } }
        public static string OldModbusServerName { get { return "BP_MODBUS_Server"; } }
        public static string ModbusServerName { get { return "BW_MODBUS_Server"; } }
        /// <summary>
        /// Kept as a string, so callers must parse it to get the number 1024.
        /// </summary>
        public static string DefaultModbusServerTcpPort { get { return "1024"; } }
        public static string OldModbusGVLName { get { return "BluePlantGVL"; } }
        /// <summary>
        /// Delegates to DefaultIntegrationGVLName, so both return "BlueWaveGVL" and change
        /// together, while OldModbusGVLName stays a separate value.
        /// </summary>
        public static string ModbusGVLName { get { return DefaultIntegrationGVLName; } }
        public static string DefaultIntegrationGVLName { get { return "BlueWaveGVL"; } }
        public static string BPIpServerAddress { get; set; }
        public static string BlueWaveProductName { get { return "BlueWave"; } }
        /// <summary>
        /// Joins with a space, yielding "BlueWave Visual Designer".
        /// </summary>
        public static string BlueWaveDesignerProductName { get { return String.Join(" ", BlueWaveProductName, "Visual Designer"); } }
        public static string AttributeSymbol { get { return "symbol"; } }
        public static string CommitValue { get { return "commit"; } }
        public static bool BPCommitExecuted { get; set; }
        public static string NodeChannel { get; set; }
        public static string NodeChannelProtocol { get; set; }
        /// <summary>
        /// Represent checksum tag at last changing time for tag
        /// </summary>
        public static Dictionary<Guid, uint> SignaturesAtLastUpdateTags { get; private set; }= new Dictionary<Guid, uint>();
        /// <summary>
        /// Indicate if code is being generated
        /// </summary>
        public static bool IsGeneratingCode { get; set; }
        public static bool DatabaseOperationsBlocked{ get; set; }
    }
}
