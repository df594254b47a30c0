/*
 * Stores a device's EtherNet/IP connection settings in its host parameter set and builds the I/O
 * channel mapping from those connections. A connection is added from the EDS file's connection
 * manager, or rebuilt from the stored parameters by ReadAllConnectionsFromConfig. Both Add methods
 * then call SaveAllConnectionsToConfig and CreateConnectionMapping, in that order. Connection i is
 * stored under parameter IDs formed by adding i to a base ID, and a separate count parameter says
 * how many exist. RPI values are held divided by 1000 on connection objects and multiplied by 1000
 * in the parameters. Channel edits go through a mapping creator chosen from the device's type
 * definitions and its parent connector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.Mapping;
using System.IO;
using System.Text;
using _3S.ElreVia.DeviceEditor;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// EtherNet/IP device editor logic on top of CIPDeviceBase, working on the connector held in
    /// _con and on the EDS file loaded by the base class.
    /// </summary>
    public class EthernetIPDevice : CIPDeviceBase
    {
        #region Parameter IDs
        /// <summary>
        /// Fixed IDs of the host parameters this class reads and writes. IDs built as a base plus a
        /// connection index (CON_CONFIG, CON_CONFIG_DATA, CON_PATH) rely on the gap to the next
        /// base being large enough that indices never reach another block.
        /// </summary>
        private const long PARAMID_IP_ADDRESS = 256L;
        /// <summary>
        /// Holds the number of stored connections as a decimal string, read and updated by the read
        /// and save methods.
        /// </summary>
        private const long PARAMID_CON_NUM_CONFIG = 268435456L;
        /// <summary>
        /// Base ID of the per-connection "Connection Settings" struct parameter; connection i uses
        /// this value plus i.
        /// </summary>
        private const long PARAMID_CON_CONFIG = 268435457L;
        /// <summary>
        /// Base ID of the per-connection configuration byte array; it only exists while a
        /// connection has a non-zero proxy or target config size.
        /// </summary>
        private const long PARAMID_CON_CONFIG_DATA = 268439553L;
        /// <summary>
        /// Base ID of the per-connection path byte array, sized to the encoded EPath.
        /// </summary>
        private const long PARAMID_CON_PATH = 268443649L;
        /// <summary>
        /// Starting IDs for input and output channel parameters; CreateConnectionMapping lets the
        /// mapping creator advance from these and deletes whatever lies beyond the last one used.
        /// </summary>
        private const long PARAMID_FIRST_INPUT_CHANNEL = 268500992L;
        private const long PARAMID_FIRST_OUTPUT_CHANNEL = 268566528L;
        /// <summary>
        /// Parameters that ProducingAssembly and ConsumingAssembly load their entries from,
        /// selected by connection number.
        /// </summary>
        private const long PARAMID_CON_IN = 268894208L;
        private const long PARAMID_CON_OUT = 268959744L;
        #endregion
        #region C'Tor
        public EthernetIPDevice(IConnector con):base(con)
        {
            // Marks the instance as EtherNet/IP so shared CIP code in the base class can branch on
            // the editor type.
            _deviceType = CIPEditorType.ETHERNETIP;
        }
        #endregion
        #region Functions
        /// <summary>
        /// Writes the given IP address into the IP address parameter of the device.
        /// </summary>
        /// <param name="sIP">IP address as string</param>
        /// <returns>true if the parameter was set</returns>
        public bool SetIP(string sIP)
        {
            // Starts as false and stays false if the parameter is missing or null, or if
            // converting the address throws, because the catch swallows every exception.
            bool bSuccess = false;
            try
            {
                IParameter param = null;
                if (_con.HostParameterSet.Contains(PARAMID_IP_ADDRESS))
                {
                    param = _con.HostParameterSet.GetParameter(PARAMID_IP_ADDRESS);
                    if (param != null)
                    {
                        // The address is turned into bytes and then into the string form the
                        // parameter stores. GetIP reverses these two steps, so both conversions
                        // must stay in step.
                        param.Value = CIPHelper.ConvertByteArrayToString(EtherNetIPHelper.ConvertIPToByteArray(sIP));
                        bSuccess = true;
                    }
                }
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }
        /// <summary>
        /// Reads the IP address from the IP address parameter of the device.
        /// </summary>
        /// <returns>IP address as string, empty if the parameter does not exist</returns>
        public string GetIP()
        {
            IParameter param = null;
            // An empty string is returned when the device has no IP address parameter; unlike
            // SetIP, conversion exceptions are not caught here.
            string stIP = "";
            if (_con.HostParameterSet.Contains(PARAMID_IP_ADDRESS))
            {
                param = _con.HostParameterSet.GetParameter(PARAMID_IP_ADDRESS);
                if (param != null)
                {
                    stIP = param.Value;
                    stIP = EtherNetIPHelper.CreateIP(CIPHelper.ConvertStringToByteArray(stIP));
                }
            }
            return stIP;
        }
        /// <summary>
        /// Reads the RPI of the connection stored in the given parameter.
        /// </summary>
        /// <param name="lConnectionParameterID">ID of the connection parameter</param>
        /// <returns>RPI value, 0 if not available</returns>
        public uint GetRPI(long lConnectionParameterID)
        {
            IParameter param = null;
            uint uiRPI = 0;
            if (_con.HostParameterSet.Contains(lConnectionParameterID))
            {
                param = _con.HostParameterSet.GetParameter(lConnectionParameterID);
                if (param != null && param.HasSubElements && param.SubElements.Contains("RPI"))
                {
                    // The raw stored value is returned with no division by 1000, unlike the RPI
                    // read into connection objects by ReadAllConnectionsFromConfig.
                    uiRPI = Convert.ToUInt32(param.SubElements["RPI"].Value);
                }
            }
            return uiRPI;
        }
        /// <summary>
        /// Clears all channels and adds a new channel with the connection which implies into the EDS file as "Exclusive Owner". Also set the IOMapping parameter with the master. 
        /// </summary>
        public void AddFirstEOConnection()
        {

            // Nothing happens without a connector, an EDS file or a connection manager; in that
            // case no parameters change.
            if ((_con != null)&&(this.EDSFile != null)&&(this.EDSFile.ConnectionManager != null))
            {
                foreach (EthernetIPConnection connection in this.EDSFile.ConnectionManager.Connections)
                {
                    // Only the first exclusive-owner connection in EDS order is used, and the loop
                    // stops after it.
                    if (connection.EDSConnectionApplicationType == ApplicationType.EXCLUSIVEOWNER)
                    {
                        // The RPI comes from the bus task cycle time of the scanner this device is
                        // assigned to, divided by 1000. For example, a cycle time of 10000 gives
                        // 10, which SaveAllConnectionsToConfig multiplies back to 10000.
                        long lCycleTime = CIPHelper.GetBusTaskCycleTime((IDeviceObject2)((IConnector)EtherNetIPHelper.GetAssignedScanner(_con.GetDeviceObject())).GetDeviceObject()) / 1000;
                        connection.uiOTRPI = (UInt32)lCycleTime;
                        connection.uiTORPI = (UInt32)lCycleTime;
                        connection.uiRPI = (UInt32)lCycleTime;
                        // Both directions are forced to point-to-point, and the real-time formats
                        // are reset to the values the EDS declares, discarding earlier edits to
                        // this connection object.
                        connection.OTConnectionType = ConnectionType.POINT2POINT;
                        connection.TOConnectionType = ConnectionType.POINT2POINT;
                        connection.TORealTimeFormat = connection.TORealTimeFormatEDS;
                        connection.OTRealTimeFormat = connection.OTRealTimeFormatEDS;
                        // The new list holds only this connection, so saving it shrinks the stored
                        // count to one and removes the parameters of every connection that was
                        // stored before.
                        ArrayList list = new ArrayList();
                        list.Add(connection);
                        SaveAllConnectionsToConfig(_con, list);
                        CreateConnectionMapping(_con, list);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// adds a new channel with the connection in the EDS file what has the given name as connection name. Also set the IOMapping parameter with the master. 
        /// </summary>
        /// <param name="stConnectionName">name of the connection in the EDS file</param>
        public void AddConnection(string stConnectionName)
        {

            if ((_con != null) && (this.EDSFile != null) && (this.EDSFile.ConnectionManager != null))
            {
                foreach (EthernetIPConnection connection in this.EDSFile.ConnectionManager.Connections)
                {
                    if (!String.IsNullOrEmpty(connection.stConnectionName))
                    {
                        // The name match is an exact, case-sensitive comparison, and only the
                        // first EDS connection with that name is added.
                        if (connection.stConnectionName.Equals(stConnectionName))
                        {
                            long lCycleTime = CIPHelper.GetBusTaskCycleTime((IDeviceObject2)((IConnector)EtherNetIPHelper.GetAssignedScanner(_con.GetDeviceObject())).GetDeviceObject()) / 1000;
                            connection.uiOTRPI = (UInt32)lCycleTime;
                            connection.uiTORPI = (UInt32)lCycleTime;
                            connection.uiRPI = (UInt32)lCycleTime;
                            connection.OTConnectionType = ConnectionType.POINT2POINT;
                            connection.TOConnectionType = ConnectionType.POINT2POINT;
                            connection.TORealTimeFormat = connection.TORealTimeFormatEDS;
                            connection.OTRealTimeFormat = connection.OTRealTimeFormatEDS;
                            // Unlike AddFirstEOConnection, the stored connections are read back
                            // and the new one is appended, so existing connections and their data
                            // survive; it is saved at the next index.
                            ArrayList list = ReadAllConnectionsFromConfig(_con);
                            list.Add(connection);
                            SaveAllConnectionsToConfig(_con, list);
                            CreateConnectionMapping(_con, list);
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads the config of the connector and create a list of all connections set in the config. 
        /// </summary>
        public ArrayList ReadAllConnectionsFromConfig(IConnector con)
        {
            // An empty list is returned for a null connector or when the count parameter is
            // missing or not a valid unsigned number, because TryParse then leaves the count at 0.
            ArrayList list = new ArrayList();
            if (con != null)
            {
                UInt32 uiConfigNum = 0;
                if (con.HostParameterSet.Contains(PARAMID_CON_NUM_CONFIG))
                    UInt32.TryParse(con.HostParameterSet.GetParameter(PARAMID_CON_NUM_CONFIG).Value, out uiConfigNum);
                for (int i = 0; i < uiConfigNum; i++)
                {
                    EthernetIPConnection connection = new EthernetIPConnection();
                    IParameter parConfig = null;
                    // Generic devices get the generic template first so fields not present in the
                    // parameters keep generic defaults.
                    if (IsGenericDevice)
                    {
                        connection.GenericConnection();
                    }
                    // ParameterID: connection config + index
                    long parameterID = PARAMID_CON_CONFIG + i;
                    // A missing settings parameter ends the whole read, so the list can hold fewer
                    // connections than the stored count says.
                    if (!con.HostParameterSet.Contains(parameterID))
                        break;
                    else
                        parConfig = con.HostParameterSet.GetParameter(parameterID);
                    // Name and help text come from the sub-section that SaveAllConnectionsToConfig
                    // created for this connection, not from the parameter itself.
                    connection.stConnectionName = parConfig.Section.Name;
                    connection.stHelpString = parConfig.Section.Description;

                    // A connection saved under the generic name is turned generic even on a
                    // non-generic device.
                    if (connection.stConnectionName == Strings.GenericConnection)
                    {
                        connection.GenericConnection();
                    }

                    if (parConfig != null && parConfig.HasSubElements)
                    {
                        if (parConfig.SubElements.Contains("ConnectionNumber"))
                            UInt16.TryParse(parConfig.SubElements["ConnectionNumber"].Value, out connection.usConnectionNumber);
                        if (parConfig.SubElements.Contains("RPI"))
                        {
                            UInt32.TryParse(parConfig.SubElements["RPI"].Value, out connection.uiRPI);
                            // Stored RPI values are 1000 times the in-memory value; integer
                            // division truncates, so 12500 is read back as 12.
                            connection.uiRPI = connection.uiRPI / 1000;
                        }
                        if (parConfig.SubElements.Contains("TimeoutMultiplier"))
                            Byte.TryParse(parConfig.SubElements["TimeoutMultiplier"].Value, out connection.byTimeoutMultiplier);
                        if (parConfig.SubElements.Contains("OTConnectionParams"))
                            UInt16.TryParse(parConfig.SubElements["OTConnectionParams"].Value, out connection.usOTConnectionParams);
                        if (parConfig.SubElements.Contains("TOConnectionParams"))
                            UInt16.TryParse(parConfig.SubElements["TOConnectionParams"].Value, out connection.usTOConnectionParams);
                        if (parConfig.SubElements.Contains("TransportType"))
                            Byte.TryParse(parConfig.SubElements["TransportType"].Value, out connection.byTransportClass_Trigger);
                        if (parConfig.SubElements.Contains("TransmissionInhibitTimeScanner"))
                            UInt32.TryParse(parConfig.SubElements["TransmissionInhibitTimeScanner"].Value, out connection.uiTransmissionInhibitScanner);
                        if (parConfig.SubElements.Contains("TransmissionInhibitTimeTarget"))
                            Byte.TryParse(parConfig.SubElements["TransmissionInhibitTimeTarget"].Value, out connection.byTransmissionInhibitTarget);
                        if (parConfig.SubElements.Contains("ConnectionFlags"))
                            UInt16.TryParse(parConfig.SubElements["ConnectionFlags"].Value, out connection.usConnectionFlags);
                        // A missing size sub-element forces 0, but a present one that fails to
                        // parse leaves the earlier value untouched, because the temporary is only
                        // copied on success.
                        if (parConfig.SubElements.Contains("Config1Size"))
                        {
                            UInt32 value;
                            if (UInt32.TryParse(parConfig.SubElements["Config1Size"].Value, out value))
                            {
                                connection.uiProxyConfigSize = value;
                            }
                        }
                        else
                        {
                            connection.uiProxyConfigSize = 0;
                        }
                        if (parConfig.SubElements.Contains("Config2Size"))
                        {
                            UInt32 value;
                            if (UInt32.TryParse(parConfig.SubElements["Config2Size"].Value, out value))
                            {
                                connection.uiTargetConfigSize = value;
                            }
                        }
                        else
                        {
                            connection.uiTargetConfigSize = 0;
                        }
                  }
                    parameterID = PARAMID_CON_PATH + i;
                    // A missing path parameter also stops the read; connections read before it are
                    // still returned.
                    if (!con.HostParameterSet.Contains(parameterID))
                        break;
                    else
                        parConfig = con.HostParameterSet.GetParameter(parameterID);
                    connection.ConnectionPath = new EPath(EPath.EPathType.PADDED);
                    // The stored IEC byte array string is decoded into a padded EPath, which is
                    // then the key for finding the matching EDS connection.
                    connection.ConnectionPath.SetEPath(parConfig.Value, false);

                    // find connection in EDS file to set proxy/target/setup attribute
                    if (!IsGenericDevice)
                    {
                        bool bConnectionFound = false;
                        // EDS connections are matched first by identical connection path. Among
                        // those, one with the same name is preferred, and otherwise the first path
                        // match is used. For example, two EDS entries sharing a path but named
                        // differently resolve by the stored name.
                        List<EtherNetIP.EthernetIPConnection> findingConnections = this.EDSFile.ConnectionManager.Connections.FindAll(delegate(EtherNetIP.EthernetIPConnection edsConnection)
                        {
                            return edsConnection.ConnectionPath.Equals(connection.ConnectionPath);
                        });
                        if (findingConnections.Count > 0)
                        {
                            EtherNetIP.EthernetIPConnection foundConnection = findingConnections.Find(delegate(EtherNetIP.EthernetIPConnection edsConnection)
                            {
                                return edsConnection.stConnectionName.Equals(connection.stConnectionName);
                            });
                            if (foundConnection == null)
                                foundConnection = findingConnections[0];
                            // Only the EDS-defined data is copied into the connection, so the
                            // values just read from the parameters are kept.
                            connection.CloneOnlyEDSData(foundConnection);
                            bConnectionFound = true;
                        }
                        // Without any EDS path match, the stored values are cloned onto a fresh
                        // generic connection, which then replaces the one built so far.
                        if (bConnectionFound == false)
                        {
                            EthernetIPConnection genConnection = new EthernetIPConnection();
                            genConnection.GenericConnection();
                            genConnection.Clone(connection);
                            connection = genConnection;
                        }
                    }
                    // Only owner connections get a valid O-to-T size, while the T-to-O size is
                    // always marked valid. CreateAssemblies runs after these flags are set.
                    if ((connection.EDSConnectionApplicationType == ApplicationType.EXCLUSIVEOWNER) ||
                        (connection.EDSConnectionApplicationType == ApplicationType.REDUNDANTOWNER))
                    {
                        connection.bOTSizeValid = true;
                    }
                    connection.bTOSizeValid = true;
                    connection.CreateAssemblies();
                    if (connection != null && connection.ProducingAssembly != null)
                    {
                        // Assembly sizes come from the connection's T-to-O and O-to-T sizes before
                        // entries are loaded from the shared input and output parameters for this
                        // connection number.
                        connection.ProducingAssembly.Size = connection.uiTOSize;
                        parameterID = PARAMID_CON_IN;
                        if (con.HostParameterSet.Contains(parameterID))
                            connection.ProducingAssembly.LoadParamNEntries(con, parameterID, connection.usConnectionNumber);
                    }
                    if (connection != null && connection.ConsumingAssembly != null)
                    {
                        connection.ConsumingAssembly.Size = connection.uiOTSize;
                        parameterID = PARAMID_CON_OUT;
                        if (con.HostParameterSet.Contains(parameterID))
                            connection.ConsumingAssembly.LoadParamNEntries(con, parameterID, connection.usConnectionNumber);
                    }

                    // Configuration data is read when the proxy and target config sizes are not
                    // both zero, or always for generic connections.
                    if ((connection.uiProxyConfigSize + connection.uiTargetConfigSize > 0) || connection.IsGenericConnection)
                    {
                        parameterID = PARAMID_CON_CONFIG_DATA + i;
                        if (con.HostParameterSet.Contains(parameterID))
                        {
                            parConfig = con.HostParameterSet.GetParameter(parameterID);
                            byte[] data;
                            if (connection.IsGenericConnection)
                            {
                                // extract max. configuration size from base type
                                string baseType = parConfig.BaseType;
                                // base type looks like ARRAY[0..9,0..5000] OF BYTE
                                int indexOfOpeningBracket = baseType.IndexOf('[');
                                int indexOfClosingBracket = baseType.IndexOf(']');
                                // The bracket text of a base type such as ARRAY[0..9,0..5000] OF
                                // BYTE, split at commas and dots, gives six pieces
                                // ("0","","9","0","","5000"). Three or more pieces cause byDefData
                                // to be allocated with the combined config size.
                                if (indexOfOpeningBracket > -1 && indexOfClosingBracket > -1)
                                {
                                    string substring = baseType.Substring(indexOfOpeningBracket + 1, indexOfClosingBracket - indexOfOpeningBracket - 1);
                                    char[] splitter = new char[] { ',', '.' };
                                    string[] values = substring.Split(splitter);
                                    if (values.Length >= 3)
                                    {
                                        connection.byDefData = new byte[connection.uiProxyConfigSize + connection.uiTargetConfigSize];
                                    }
                                }
                            }
                            // The buffer length is the combined proxy and target config size, not
                            // the number of stored values.
                            data = new byte[connection.uiProxyConfigSize + connection.uiTargetConfigSize];
                            IConverterFromIEC iecconv = APEnvironment.LanguageModelMgr.GetConverterFromIEC();
                            // The stored value looks like [16#a,16#ff]. After the brackets are
                            // stripped, each comma-separated IEC literal is converted to an
                            // integer and then to a byte.
                            string[] dataStrings = parConfig.Value.Replace("[", "").Replace("]", "").Split(new char[] { ',' });
                            int index = 0;
                            foreach (string value in dataStrings)
                            {
                                try
                                {
                                    object lRes = null;
                                    TypeClass typClass = default(TypeClass);
                                    iecconv.GetInteger(value, out lRes, out typClass);
                                    // Any conversion failure, or a value past the end of the
                                    // buffer, is swallowed by the empty catch. That byte stays 0
                                    // and the index still advances, so later bytes keep their
                                    // positions.
                                    data[index] = Convert.ToByte(lRes);
                                }
                                catch { }
                                index++;
                            }
                            connection.byConfigData = data;
                        }
                    }
                    list.Add(connection);
                }
            }
            return list;
        }

        /// <summary>
        /// Save the ConnctionConfigurationList to the Device Config. 
        /// </summary>
        public void SaveAllConnectionsToConfig(IConnector con, ArrayList connectionconfiglist)
        {
            // A null connector makes the whole save do nothing.
            if (con != null)
            {
                #region Prepare
                IParameterSet2 paramset = null;
                IStringTable table = null;
                IParameterSection2 parametersection = null;
                IParameterSection subsection = null;
                try
                {
                    // If the parameter set does not support IParameterSet2, both paramset and
                    // table stay null and later additions fail inside their own try blocks.
                    paramset = (IParameterSet2)con.HostParameterSet;
                    table = paramset.StringTable;
                }
                catch { };
                if (paramset != null)
                {
                    // Every connection sub-section lives under one "Device connections" section,
                    // created on first use.
                    parametersection = SectionHelper.GetOrCreateSection(paramset, null, "Device connections", string.Empty);
                    if (parametersection == null)
                        return;
                }
                #endregion
                int lastconfignum = 0;
                if (con.HostParameterSet.Contains(PARAMID_CON_NUM_CONFIG))
                {
                    // The old count is read before the new count is written, so the loop below
                    // knows how many trailing connections to delete. The count is only updated if
                    // the parameter already exists; it is never created here.
                    int.TryParse(con.HostParameterSet.GetParameter(PARAMID_CON_NUM_CONFIG).Value, out lastconfignum);
                    (con.HostParameterSet.GetParameter(PARAMID_CON_NUM_CONFIG)).Value = connectionconfiglist.Count.ToString();
                }
                if (lastconfignum > connectionconfiglist.Count)
                {
                    // Trailing connections from the new count up to the old count lose their
                    // settings, path and config data parameters along with their sub-section. For
                    // example, an old count of 3 and a new list of 1 removes indices 1 and 2.
                    for (int i = connectionconfiglist.Count; i < lastconfignum; i++)
                    {
                        long parameterID = PARAMID_CON_CONFIG + i;
                        IParameterSection section = null;
                        IParameter param = con.HostParameterSet.GetParameter(parameterID);
                        if (param != null)
                            section = param.Section;
                        con.HostParameterSet.RemoveParameter(parameterID);

                        parameterID = PARAMID_CON_PATH + i;
                        con.HostParameterSet.RemoveParameter(parameterID);

                        parameterID = PARAMID_CON_CONFIG_DATA + i;
                        con.HostParameterSet.RemoveParameter(parameterID);

                        if (section != null)
                            parametersection.RemoveSubSection(section);
                    }
                }
                for (int i = 0; i < connectionconfiglist.Count; i++)
                {
                    EthernetIPConnection connection = (EthernetIPConnection)connectionconfiglist[i];
                    UInt32 uiSize = 0;
                    // Encoding the path also returns its byte length, which sizes the path
                    // parameter and fills ConnectionPathSize.
                    string codePathstring = connection.ConnectionPath.GetIECArray(out uiSize);
                    #region Parameter Connection-Data
                    long parameterID = PARAMID_CON_CONFIG + i;
                    IParameter param1 = null;
                    if (con.HostParameterSet.Contains(parameterID))
                    {
                        param1 = con.HostParameterSet.GetParameter(parameterID);
                        // When the slot at this index belongs to a differently named connection,
                        // all three parameters and its sub-section are dropped so they are rebuilt
                        // under the right name. This happens when list order or content changes.
                        if (param1.Section.Name != connection.stConnectionName)
                        {
                            subsection = param1.Section;
                            con.HostParameterSet.RemoveParameter(parameterID);
                            con.HostParameterSet.RemoveParameter(PARAMID_CON_PATH + i);
                            con.HostParameterSet.RemoveParameter(PARAMID_CON_CONFIG_DATA + i);
                            if (subsection != null)
                                parametersection.RemoveSubSection(subsection);
                            subsection = null;
                            param1 = null;
                        }
                    }

                    if (param1 == null)
                    {
                        try
                        {
                            // A new sub-section named after the connection holds its settings,
                            // path and config data parameters.
                            IStringRef name = table.CreateStringRef("", "", connection.stConnectionName);
                            IStringRef help = table.CreateStringRef("", "", connection.stHelpString);
                            subsection = parametersection.AddSubSection(name, help, -1);
                            name = table.CreateStringRef("", "", "Connection Settings");
                            help = table.CreateStringRef("", "", "");
                            param1 = paramset.AddParameter(parameterID, name, help, AccessRight.Read, AccessRight.Read, ChannelType.None, "localTypes:StructEthernetIPConnection", subsection);
                        }
                        catch { }
                    }
                    else
                        subsection = param1.Section;
                    if (param1 != null && param1.HasSubElements)
                    {
                        if (param1.SubElements.Contains("ConnectionNumber"))
                        {
                            // Connection numbers are reassigned to the list index, and the
                            // connection object is updated too, so assembly loading and mapping
                            // use the stored number.
                            param1.SubElements["ConnectionNumber"].Value = i.ToString();
                            connection.usConnectionNumber = (UInt16)i;
                        }
                        if (param1.SubElements.Contains("RPI"))
                            param1.SubElements["RPI"].Value = (connection.uiRPI * 1000).ToString();
                        if (param1.SubElements.Contains("TimeoutMultiplier"))
                            param1.SubElements["TimeoutMultiplier"].Value = connection.byTimeoutMultiplier.ToString();
                        if (param1.SubElements.Contains("OTConnectionParams"))
                            param1.SubElements["OTConnectionParams"].Value = connection.usOTConnectionParams.ToString();
                        if (param1.SubElements.Contains("TOConnectionParams"))
                            param1.SubElements["TOConnectionParams"].Value = connection.usTOConnectionParams.ToString();
                        if (param1.SubElements.Contains("TransportType"))
                            param1.SubElements["TransportType"].Value = connection.byTransportClass_Trigger.ToString();
                        if (param1.SubElements.Contains("TransmissionInhibitTimeScanner"))
                            param1.SubElements["TransmissionInhibitTimeScanner"].Value = connection.uiTransmissionInhibitScanner.ToString();
                        if (param1.SubElements.Contains("TransmissionInhibitTimeTarget"))
                            param1.SubElements["TransmissionInhibitTimeTarget"].Value = connection.byTransmissionInhibitTarget.ToString();
                        if (param1.SubElements.Contains("ConnectionFlags"))
                            param1.SubElements["ConnectionFlags"].Value = connection.usConnectionFlags.ToString();
                        if (param1.SubElements.Contains("ConnectionPathSize"))
                            param1.SubElements["ConnectionPathSize"].Value = uiSize.ToString();
                        if (param1.SubElements.Contains("Config1Size"))
                            param1.SubElements["Config1Size"].Value = connection.uiProxyConfigSize.ToString();
                        if (param1.SubElements.Contains("Config2Size"))
                            param1.SubElements["Config2Size"].Value = connection.uiTargetConfigSize.ToString();
                    }
                    #endregion
                    #region Parameter Connection-Path
                    parameterID = PARAMID_CON_PATH + i;
                    IParameter param2 = null;
                    if (con.HostParameterSet.Contains(parameterID))
                    {
                        param2 = con.HostParameterSet.GetParameter(parameterID);
                        // An existing path parameter is recreated when its array bounds no longer
                        // match the encoded length. For example, a 6-byte path needs ARRAY[0..5]
                        // OF BYTE.
                        string arraystring = "ARRAY[0.." + (uiSize - 1) + "] OF BYTE";
                        if (param2.BaseType != arraystring)
                        {
                            con.HostParameterSet.RemoveParameter(parameterID);
                            param2 = null;
                        }
                    }
                    if (param2 == null)
                    {
                        try
                        {
                            string arraystring = "std:ARRAY[0.." + (uiSize - 1) + "] OF BYTE";
                            IStringRef name = table.CreateStringRef("", "", "Connection Path");
                            IStringRef help = table.CreateStringRef("", "", "");
                            param2 = paramset.AddParameter(parameterID, name, help, AccessRight.Read, AccessRight.Read, ChannelType.None, arraystring, subsection);
                        }
                        catch { }
                    }
                    if (param2 != null)
                        param2.Value = codePathstring;
                    #endregion
                    #region ConfigData
                    // The config data array only exists while some config size is non-zero;
                    // otherwise any earlier config data parameter at this index is removed.
                    if (connection.uiProxyConfigSize > 0 || connection.uiTargetConfigSize > 0)
                    {
                        parameterID = PARAMID_CON_CONFIG_DATA + i;
                        IParameter paramconfig = null;
                        // The array covers proxy and target config bytes together. For example,
                        // sizes 4 and 6 give ARRAY[0..9] OF BYTE.
                        string arraystring = "ARRAY[0.." + (connection.uiProxyConfigSize + connection.uiTargetConfigSize - 1) + "] OF BYTE";
                        if (con.HostParameterSet.Contains(parameterID))
                        {
                            paramconfig = con.HostParameterSet.GetParameter(parameterID);

                            if (paramconfig.BaseType != arraystring)
                            {
                                con.HostParameterSet.RemoveParameter(parameterID);
                                paramconfig = null;
                            }
                        }
                        if (paramconfig == null)
                        {
                            try
                            {
                                arraystring = "std:" + arraystring;
                                IStringRef name = table.CreateStringRef("", "", "Configuration Data");
                                IStringRef help = table.CreateStringRef("", "", "");
                                paramconfig = paramset.AddParameter(parameterID, name, help, AccessRight.Read, AccessRight.Read, ChannelType.None, arraystring, subsection);
                            }
                            catch { }
                        }
                        if (paramconfig != null)
                        {
                            if (connection.byConfigData != null)
                            {
                                // Bytes are written as unpadded lowercase hex IEC literals. For
                                // example, bytes 0x0A and 0xFF become [16#a,16#ff], which is the
                                // format ReadAllConnectionsFromConfig parses.
                                StringBuilder sb = new StringBuilder("[");
                                foreach (byte byData in connection.byConfigData)
                                {
                                    sb.Append("16#");
                                    sb.Append(byData.ToString("x"));
                                    sb.Append(",");
                                }
                                // remove last comma
                                sb.Remove(sb.Length - 1, 1);
                                sb.Append("]");
                                paramconfig.Value = sb.ToString();
                            }
                        }
                    }
                    else
                    {
                        parameterID = PARAMID_CON_CONFIG_DATA + i;
                        con.HostParameterSet.RemoveParameter(parameterID);
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Create Mapping in the Device between the CIP Connections and the CIP Device to could controll it. 
        /// </summary>
        public void CreateConnectionMapping(IConnector con, ArrayList connectionconfiglist)
        {

            // Channel IDs start at the first input and output IDs. The mapping creator advances
            // them through the ref arguments, so each connection's channels follow the previous
            // one's.
            long lLastInputParameter = PARAMID_FIRST_INPUT_CHANNEL;
            long lLastOutputParameter = PARAMID_FIRST_OUTPUT_CHANNEL;
            BaseMappingCreator _mappingCreator = null;
            for (int i = 0; i < connectionconfiglist.Count; i++)
            {
                EthernetIPConnection connection = (EthernetIPConnection)connectionconfiglist[i];
                try
                {
                    // A new creator is chosen for each connection with the current positions,
                    // because the BYTE or WORD decision depends on the parameter already at those
                    // IDs.
                    _mappingCreator = GetChannelMappingCreator(con, lLastInputParameter, lLastOutputParameter);
                    if (_mappingCreator != null)
                    {
                        _mappingCreator.CreateMapping(con, connection, ref lLastInputParameter, ref lLastOutputParameter);
                    }
                }
                catch { };
            }
            // Channel parameters left over from an earlier, larger mapping are deleted from the
            // first unused ID upward, stopping at the first gap in the IDs.
            while (con.HostParameterSet.Contains(lLastInputParameter))
            {
                con.HostParameterSet.RemoveParameter(lLastInputParameter);
                lLastInputParameter++;
            }
            while (con.HostParameterSet.Contains(lLastOutputParameter))
            {
                con.HostParameterSet.RemoveParameter(lLastOutputParameter);
                lLastOutputParameter++;
            }
        }
        #region Channel functions

        public void InsertChannel(IConnector connector, EthernetIPConnection connection, long ParameterID)
        {
            // Channel edits always start from the first input and output IDs. They only take
            // effect when the device qualifies for CIPParameterMappingCreator; otherwise the cast
            // yields null and nothing happens.
            CIPParameterMappingCreator channelCreator = GetChannelMappingCreator(connector, PARAMID_FIRST_INPUT_CHANNEL, PARAMID_FIRST_OUTPUT_CHANNEL) as CIPParameterMappingCreator;
            if (channelCreator != null)
                channelCreator.InsertChannel(connector, connection, ParameterID);
        }

        /// <summary>
        /// Same creator selection as InsertChannel; removal is silently skipped on devices that use
        /// array or single-type mapping.
        /// </summary>
        public void RemoveChannel(IConnector connector, long ParameterID)
        {
            CIPParameterMappingCreator channelCreator = GetChannelMappingCreator(connector, PARAMID_FIRST_INPUT_CHANNEL, PARAMID_FIRST_OUTPUT_CHANNEL) as CIPParameterMappingCreator;
            if (channelCreator != null)
                channelCreator.RemoveChannel(connector, ParameterID);
        }

        /// <summary>
        /// Swapping is likewise only done through the parameter-based creator.
        /// </summary>
        public void SwapChannels(IConnector connector, long ParameterID1, long ParameterID2)
        {
            CIPParameterMappingCreator channelCreator = GetChannelMappingCreator(connector, PARAMID_FIRST_INPUT_CHANNEL, PARAMID_FIRST_OUTPUT_CHANNEL) as CIPParameterMappingCreator;
            if (channelCreator != null)
                channelCreator.SwapChannels(connector, ParameterID1, ParameterID2);
        }
        /// <summary>
        /// Editing a channel's CIP parameter is only supported by the parameter-based creator.
        /// </summary>
        public void EditChannel(IConnector connector, CIPParameter cipParam, long ParameterID)
        {
            CIPParameterMappingCreator channelCreator = GetChannelMappingCreator(connector, PARAMID_FIRST_INPUT_CHANNEL, PARAMID_FIRST_OUTPUT_CHANNEL) as CIPParameterMappingCreator;
            if (channelCreator != null)
                channelCreator.EditChannel(connector, cipParam, ParameterID);
        }
        #endregion
        #region Private functions
        /// <summary>
        /// Get the best suitiable mapping creator for the given IConnector.
        /// </summary>
        /// <returns>Object of type ArrayMappingCreator for ELREVIA-Target, SingleTypeMappingCreator for normal Devices</returns>
        private BaseMappingCreator GetChannelMappingCreator(IConnector con, long lLastInputParameter, long lLastOutputParameter)
        {
            // Creators are checked in priority order. First comes parameter-based mapping when the
            // config version parameter exists and the device defines both CIPParamN types. Next
            // comes BYTE array mapping when the parent connector is the ELREVIA scanner. Otherwise
            // single-type mapping is used.
            BaseMappingCreator creator = null;
            // The parent connector is only used for the scanner check in the second branch.
            IConnector10 parentConnector = EtherNetIPHelper.GetParentConnector(con) as IConnector10; //udp connector
            IDeviceObject14 deviceEx14 = con.GetDeviceObject() as IDeviceObject14;
            ITypeList typeList = deviceEx14.TypeDefinitions;
            if (ENIPConfigVersionManager.HasConfigVersionParam(con) && typeList.Types.ContainsKey("localTypes:CIPParamN") && typeList.Types.ContainsKey("localTypes:CIPBaseParamN"))
            {
                creator = new CIPParameterMappingCreator();
            }
            else if (EtherNetIPHelper.IsELREVIAScanner(parentConnector))// check if this is ELREVIA as target if so then create ArrayMappings, for multiples variables.
            {
                creator = new ArrayMappingCreator();
                ((ArrayMappingCreator)creator).ArrayBaseType = "BYTE";
            }
            else
            {
                // Single-type mapping defaults to BYTE and switches to WORD when the parameter
                // already at the current input or output position has base type WORD, so an
                // existing WORD layout is kept when mapping is rebuilt.
                ChannelMappingType mappingType = ChannelMappingType.BYTE;
                creator = new SingleTypeMappingCreator();
                ((SingleTypeMappingCreator)creator).MappingType = ChannelMappingType.BYTE;
                if (con.HostParameterSet.Contains(lLastInputParameter) && con.HostParameterSet.GetParameter(lLastInputParameter).BaseType.Equals("WORD"))
                {
                    ((SingleTypeMappingCreator)creator).MappingType = ChannelMappingType.WORD;
                    mappingType = ChannelMappingType.WORD;
                }
                // The output position is only checked while the type is still BYTE; a WORD input
                // already decides the type.
                if (mappingType == ChannelMappingType.BYTE && con.HostParameterSet.Contains(lLastOutputParameter) && con.HostParameterSet.GetParameter(lLastOutputParameter).BaseType.Equals("WORD"))
                {
                    ((SingleTypeMappingCreator)creator).MappingType = ChannelMappingType.WORD;
                    mappingType = ChannelMappingType.WORD;
                }
            }
            return creator;
        }
        #endregion
        #endregion
    }
}
