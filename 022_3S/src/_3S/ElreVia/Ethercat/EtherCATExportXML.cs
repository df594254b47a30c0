/*
 * Builds an EtherCAT network configuration XML file from the project's device tree: the master,
 * its slaves, their init command sequences, the cyclic frames and the process image. Export picks
 * the master, then calls GetMasterSettings, GetAllSlaveSettings, GenerateFSoECopyInfos,
 * ExportMasterParameters and ExportAllSlaves, and finally serializes the object graph with
 * XmlSerializer. GetAllSlaveSettings walks the tree and calls GetSlaveSettings once per slave,
 * which fills _arrSlaveData and advances the shared input, output and mailbox bit offsets. These
 * steps share instance fields, so they must run in this order: the slave pass sets the offsets,
 * mailbox counts and copy sources that the master and frame export read later. The FillEcatCmd and
 * FillCycleFrameCmd overloads each add optional attributes on top of one base builder.
 */
#region Using directives

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Evsatro.CYTATRO;

using EtherCATConfig = _3S.ElreVia.Ethercat.EtherCATConfigClass;



#endregion

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Summary description for EtherCATExportXML.
    /// </summary>
    public partial class EtherCATExportXML
    {
        /// <summary>
        /// Byte offset at which cyclic data starts in the image; ExportAllSlaves adds it to the
        /// 20-byte frame overhead and uses it as the first image offset for cyclic commands.
        /// </summary>
        private static int CYC_FRM_OFFSET = 0;
        /// <summary>
        /// Byte limit used when packing commands into frames. AddCyclicCmd counts each command as
        /// its data length plus 12 bytes, and ExportAllSlaves starts a new logical frame when a
        /// frame's span exceeds this value.
        /// </summary>
        private static int ECAT_MAX_PACKET_SIZE = 1486;
        /// <summary>
        /// Added to every exported process data bit offset; with 0 the offsets are written
        /// unchanged.
        /// </summary>
        private static int PROCESS_IMAGE_FIRST_BIT_OFFSET = 0;  // 0=disable first bit

        /// <summary>
        /// Number of slaves collected so far. It is also the number of _arrSlaveData entries that
        /// ExportAllSlaves reads, and the basis of the auto-configured addresses: physical 1000 + n
        /// and auto-increment -(n - 1).
        /// </summary>
        private int _iNumerOfSlaves = 0;
        /// <summary>
        /// Set by ExportAllSlaves on the first DC-enabled slave, so only that slave is marked as
        /// reference clock; nothing in this class clears it again.
        /// </summary>
        private bool _bReferenceClockSet = false;
        /// <summary>
        /// Read from the master connector. When true, inputs and outputs share one logical area and
        /// cyclic data uses LRW, unless a slave asks for LRD/LWR.
        /// </summary>
        private bool _bMasterUseLRW = false;
        /// <summary>
        /// True once any collected slave has DC enabled; ExportAllSlaves then adds 8 bytes of frame
        /// overhead and the DC cyclic commands.
        /// </summary>
        private bool _bDCEnable = false;

        /// <summary>
        /// Running bit offsets into the input and output images. GetSlaveSettings places each
        /// slave's variables at these offsets and leaves them pointing past the slave for the next
        /// one.
        /// </summary>
        private int _iInputOffset = 0;
        private int _iOutputOffset = 0;
        /// <summary>
        /// Latch the first input or output offset ever used, so _iInputStartOffset and
        /// _iOutputStartOffset keep the first slave's value; every later FMMU logical offset is
        /// measured from them.
        /// </summary>
        private bool _bFirstInputSet = false;
        private bool _bFirstOutputSet = false;
        private int _iInputStartOffset = 0;
        private int _iOutputStartOffset = 0;

        /// <summary>
        /// Running count of mailbox-state bits across slaves. Each mailbox-state FMMU takes the
        /// next bit, and the total sizes the mailbox-state LRD command and decides whether the
        /// master gets a MailboxStates entry.
        /// </summary>
        private int _iMailboxOffset = 0;

        /// <summary>
        /// Sync window monitoring value from the master; any value above zero adds a cyclic
        /// broadcast read in ExportAllSlaves.
        /// </summary>
        private uint _uiSyncWindowMonitoring = 0;
        /// <summary>
        /// Default logical start addresses of the input, output and mailbox-state images. With auto
        /// configuration off, GetMasterSettings may replace the input and output addresses from
        /// master parameters, and the mailbox address is taken from the first mailbox FMMU found.
        /// </summary>
        private uint _uiImageInStartAddress = 0x00010800;
        private uint _uiImageOutStartAddress = 0x00010000;
        private uint _uiImageMailboxStartAddress = 0x00080000;
        /// <summary>
        /// Number of slaves with a mailbox-state FMMU; written as the mailbox state count and as
        /// the expected working counter of the mailbox LRD.
        /// </summary>
        private int _iNumberMailboxFMMUSlaves = 0;

        /// <summary>
        /// One EthercatSlaveData per collected slave in tree order. Index i is slave i, which
        /// iLastSlave, FindSlave and ExportAllSlaves rely on.
        /// </summary>
        private ArrayList _arrSlaveData = new ArrayList();

        /// <summary>
        /// With auto configuration, addresses, logical FMMU addresses and offsets are recomputed;
        /// when false, the values configured on the devices are kept.
        /// </summary>
        private bool _bAutoConfig = true;
        /// <summary>
        /// When true, filler entries named "---" or with an empty name also become process image
        /// variables.
        /// </summary>
        private bool _bIncludeFillBitsInENI = false;


        /// <summary>
        /// Datagram command codes; the numeric value of a member is written as the Cmd attribute of
        /// init and cyclic commands.
        /// </summary>
        enum ECatCommands
        {
            CMD_NOP = 0x00,          // No Operation
            CMD_APRD = 0x01,          // Auto Increment Physical Read
            CMD_APWR = 0x02,          // Auto Increment Physical Write
            CMD_APRW = 0x03,          // Auto Increment Physical ReadWrite
            CMD_NPRD = 0x04,          // Configured Address Physical Read
            CMD_NPWR = 0x05,          // Configured Address Physical Write
            CMD_NPRW = 0x06,          // Configured Address Physical Read Write
            CMD_BRD = 0x07,           // Broadcast Read
            CMD_BWR = 0x08,           // Broadcast Write
            CMD_BRW = 0x09,           // Broadcast Read Write
            CMD_LRD = 0x0A,           // Logical Read
            CMD_LWR = 0x0B,           // Logical Write
            CMD_LRW = 0x0C,           // Logical Read Write
            CMD_ARMW = 0x0D,          // Auto Increment Physical Read Multiple Write
        }

        public EtherCATExportXML()
        {
        }

        /// <summary>
        /// Gets the master device from the current selection of the primary project.
        /// </summary>
        /// <returns>The selected master device or null.</returns>
        public static IDeviceObject GetMasterDevice()
        {
            // Returns null when there is no primary project, no selection, or more than one
            // selected node, so the method only works on a single selected object.
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            if (project == null)
            {
                return null;
            }

            ISVNode[] nodes = project.SelectedSVNodes;
            if (nodes == null || nodes.Length == 0)
            {
                return null;
            }
            if (nodes.Length > 1)
            {
                return null;
            }

            // The stub is checked for IDeviceObject before the object is loaded, so selections
            // that are not devices are rejected without reading them.
            IMetaObjectStub stub = AP.Deps.ObjectMgr.GetMetaObjectStub(nodes[0].ProjectHandle, nodes[0].ObjectGuid);
            Debug.Assert(stub != null);
            if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
            {
                IMetaObject mo = AP.Deps.ObjectMgr.GetObjectToRead(nodes[0].ProjectHandle, nodes[0].ObjectGuid);
                if (mo != null)
                {
                    IDeviceObject device = (IDeviceObject)mo.Object;
                    // A device counts as master either by its identification type or, failing
                    // that, by having a parent connector on the common EtherCAT interface.
                    if (device.DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
                    {
                        return device;
                    }
                    foreach (IConnector conn in device.Connectors)
                    {
                        if (conn.ConnectorRole == ConnectorRole.Parent && conn.Interface == EthercatDeviceDescriptionConverter.INTERFACE_COMMON_ETHC)
                        {
                            return device;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Method for exporting the configuration as XML.
        /// </summary>
        /// <param name="stFilePath">file path</param>
        /// <param name="bCompressedFormat">xml format</param>
        /// <returns>returns true if operation has succeeded</returns>
        public bool Export(string stFilePath, bool bCompressedFormat, int nProjectHandle, Guid masterGuid)
        {
            Stream xmlFile = null;
                // FileMode.Create truncates an existing file. The return value only reports
                // whether the stream was obtained: failures inside the try block are shown through
                // the message service, and the method still returns true.
                xmlFile = File.Open(stFilePath, System.IO.FileMode.Create);
                if (xmlFile != null)
                {

                    // The writer uses ISO-8859-1 whatever the variable name says, so the XML text
                    // and declaration are in that encoding.
                    Encoding utf8 = Encoding.GetEncoding("ISO8859-1");
                    XmlTextWriter xmlSlaveFile = new XmlTextWriter(xmlFile, utf8);
                    // Indented output is used only when the compressed format is not requested.
                    if (!bCompressedFormat)
                    {
                        xmlSlaveFile.Formatting = Formatting.Indented;
                    }

                    // One shared XmlAttributes with XmlIgnore set is attached to each listed
                    // member, so these members never appear in the serialized XML, whatever values
                    // GetSlaveSettings assigns to them.
                    XmlAttributes attrs = new XmlAttributes();
                    attrs.XmlIgnore = true;

                    XmlAttributeOverrides xaOver = new XmlAttributeOverrides();
                    xaOver.Add(typeof(EtherCATConfig.SyncManagerSettings), "Enable", attrs);
                    xaOver.Add(typeof(EtherCATConfig.SyncManagerSettings), "Virtual", attrs);
                    xaOver.Add(typeof(EtherCATConfig.ECatCmdType), "BeforeSlave", attrs);
                    xaOver.Add(typeof(EtherCATConfig.PdoType), "Fixed", attrs);
                    xaOver.Add(typeof(EtherCATConfig.PdoType), "Mandatory", attrs);
                    xaOver.Add(typeof(EtherCATConfig.PdoType), "Virtual", attrs);
                    xaOver.Add(typeof(EtherCATConfig.EtherCATConfigConfigSlaveDC), "ReferenceClock", attrs);
                    xaOver.Add(typeof(EtherCATConfig.EtherCATConfigConfigSlaveProcessDataSend), "BitLength", attrs);
                    xaOver.Add(typeof(EtherCATConfig.EtherCATConfigConfigSlaveProcessDataRecv), "BitLength", attrs);
                    
                    
                    

                    try
                    {
                        // The serializer is built with the overrides; the configuration object
                        // graph is filled step by step before Serialize writes it.
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(EtherCATConfig.EtherCATConfig), xaOver);
                        EtherCATConfig.EtherCATConfig configuration = new EtherCATConfig.EtherCATConfig();
                        // now get the general configuration data
                        configuration.Config = new EtherCATConfig.EtherCATConfigConfig();

                        // Only these two offsets are reset here. The slave list, slave count,
                        // mailbox offset, first-offset flags and reference-clock flag start from
                        // their initial values only on a fresh instance.
                        _iInputOffset = 0;
                        _iOutputOffset = 0;
                        IDeviceObject master = null;
                        // An explicit master GUID takes precedence if that object exists;
                        // otherwise the current selection is used through GetMasterDevice.
                        if (masterGuid != Guid.Empty && AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, masterGuid))
                        {
                            master = (AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, masterGuid).Object as IDeviceObject);
                        }
                        else
                        {
                            master = GetMasterDevice();
                        }
                        // With no master found, nothing is serialized and the file stays empty,
                        // yet the method returns true.
                        if (master != null)
                        {
                            // Order matters. Master settings set the auto-config and LRW flags
                            // that slave collection reads. Slave collection fills _arrSlaveData
                            // and the mailbox offset before copy infos are generated and before
                            // the master and slave sections are exported.
                            GetMasterSettings(master);
                            GetAllSlaveSettings(master, -1);
                            GenerateFSoECopyInfos(nProjectHandle, masterGuid);
                            
                            
                            ExportMasterParameters(master, configuration.Config);
                            ExportAllSlaves(configuration.Config);

                            xmlSerializer.Serialize(xmlSlaveFile, configuration);
                        }
                    }
                    catch
                    {
                        // Any exception from collection, export or serialization ends here; the
                        // partially written file is closed below.
                        AP.Deps.Engine.MessageService.Error(Strings.ErrorExportingXML);
                    }

                    xmlFile.Close();
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Method for generating the copy informations between slaves, that required for FSoE.
        /// </summary>
        /// <param name="nProjectHandle">The actual project handle</param>
        /// <param name="masterGuid">The GUID of the actual master</param>
        internal void GenerateFSoECopyInfos(int nProjectHandle, Guid masterGuid)
        {
            // Nothing happens unless logical devices are known. Pass one collects links and pass
            // two turns each link into copy infos on the cyclic commands of the linked slave. It
            // needs _arrSlaveData and the slaves' liCyclicCmds, so it runs after
            // GetAllSlaveSettings and before ExportAllSlaves folds the copy infos into frames.
            if (ETCNotification.LogicalDevices != null && ETCNotification.LogicalDevices.DeviceGuids != null)
            {
                // Maps the GUID of the stub from GetMosEL6900 to the parent of the logical device;
                // the ContainsKey check keeps only the first link found for each key.
                Dictionary<Guid, Guid> dictLinks = new Dictionary<Guid, Guid>();

                // Search all connections between EL6900 and the EL6910 or EL6930.
                foreach (Guid deviceGuid in ETCNotification.LogicalDevices.DeviceGuids)
                {
                    if (AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, deviceGuid))
                    {
                        // Devices for which GetMosEL6900 returns no stub are skipped.
                        IMetaObjectStub mos = ETCNotification.GetMosEL6900(nProjectHandle, deviceGuid);

                        if (mos != null)
                        {
                            IMetaObjectStub stub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, mos.ParentObjectGuid);

                            // Walks up from the stub's parent until an object without parent is
                            // reached. A link is recorded only when the master is among those
                            // ancestors, so devices under other masters are ignored.
                            while (stub.ParentObjectGuid != Guid.Empty)
                            {
                                if (stub.ObjectGuid == masterGuid)
                                {
                                    IMetaObjectStub mosEL69 = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, deviceGuid);

                                    if (!dictLinks.ContainsKey(mos.ObjectGuid))
                                    {
                                        dictLinks.Add(mos.ObjectGuid, mosEL69.ParentObjectGuid);
                                    }
                                }

                                stub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, stub.ParentObjectGuid);
                            }
                        }
                    }
                }

                // Generate copy infos
                foreach (KeyValuePair<Guid, Guid> entry in dictLinks)
                {
                    // A link whose key has no collected slave data, such as a skipped or excluded
                    // slave, produces no copy info.
                    EthercatSlaveData dataEl6900 = FindSlave(entry.Key);

                    if (dataEl6900 != null)
                    {
                        uint uiSendOffset = 0;
                        uint uiReceiveOffset = 0;

                        // Takes the start byte of the cyclic command carrying inputs as the send
                        // offset, and of the one carrying outputs as the receive offset. With a
                        // single LRW command holding both directions, both offsets get the same
                        // value.
                        foreach (EthercatCyclicData cmd in dataEl6900.liCyclicCmds)
                        {
                            if (cmd.bHasInputs)
                            {
                                uiSendOffset = cmd.uiStartOffset;
                            }
                            if (cmd.bHasOutputs)
                            {
                                uiReceiveOffset = cmd.uiStartOffset;
                            }
                        }

                        IMetaObjectStub stubEL69 = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, entry.Value);

                        // Each logical device below the linked object lists its mapped devices;
                        // each mapped slave that has collected data contributes copy infos.
                        foreach (Guid logicDeviceGuid in stubEL69.SubObjectGuids)
                        {
                            IMetaObject mo = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, logicDeviceGuid);

                            if (mo.Object is ILogicalDevice)
                            {
                                foreach (IMappedDevice mappdevice in (mo.Object as ILogicalDevice).MappedDevices)
                                {
                                    Guid deviceGuid = mappdevice.GetMappedDevice;

                                    if (Guid.Empty != deviceGuid)
                                    {
                                        EthercatSlaveData data = FindSlave(deviceGuid);

                                        if (data != null)
                                        {
                                            foreach (EthercatCyclicData cmd in data.liCyclicCmds)
                                            {
                                                // Slaves without PDO data add nothing; the body runs
                                                // once per cyclic command of the mapped slave.
                                                if(data.pdoitems != null)
                                                {
                                                    // We have PDOs
                                                    if(cmd.bHasInputs && cmd.bHasOutputs && dataEl6900.liCyclicCmds.Count == 1)
                                                    {
                                                        // Single-command case: the mapped slave's command
                                                        // carries both directions and dataEl6900 has exactly
                                                        // one cyclic command. The bit totals of PDO 0x1A00
                                                        // (inputs) and 0x1600 (outputs) give the two copy
                                                        // sizes.
                                                        uint uiSendOffsetBitSize    = 0;
                                                        uint uiReceiveOffsetBitSize = 0;
                                                        
                                                        foreach (PDOITEM pdoItem in data.pdoitems)
                                                        {
                                                            // Calculate the PDOs for the inputs.
                                                            if (pdoItem.uiIndex == 0x01A00)
                                                            {
                                                                foreach (PDOITEMENTRY pdoEntry in pdoItem.Entry)
                                                                {
                                                                    uiSendOffsetBitSize += pdoEntry.uiSize;
                                                                }
                                                            }

                                                            // Calculate the PDOs for the outputs.
                                                            if (pdoItem.uiIndex == 0x01600)
                                                            {
                                                                foreach (PDOITEMENTRY pdoEntry in pdoItem.Entry)
                                                                {
                                                                    uiReceiveOffsetBitSize += pdoEntry.uiSize;
                                                                }
                                                            }
                                                        }

                                                        // There is only one cyclic command.
                                                        
                                                        EthercatCyclicData dataTmp = dataEl6900.liCyclicCmds[0];

                                                        // Copy the process data from the external device to the EL6900 receiving offset.
                                                        EthercatCopyInfo copyInfo = new EthercatCopyInfo();

                                                        // Copies the mapped slave's input bits, taken from
                                                        // its command's start byte, into dataEl6900's
                                                        // receive area. Offsets are bytes here and become
                                                        // bit offsets in FillCycleFrameCmd.
                                                        copyInfo.uiBitSize = uiSendOffsetBitSize;
                                                        copyInfo.uiDstOffset = uiReceiveOffset;
                                                        copyInfo.uiSrcOffset = cmd.uiStartOffset;
                                                        dataTmp.liCopyInfos.Add(copyInfo);

                                                        // Copy the the EL6900 sending data to the external device.
                                                        copyInfo = new EthercatCopyInfo();

                                                        // Reverse direction: dataEl6900's send area goes
                                                        // into the mapped slave's command area, sized by its
                                                        // output PDO bits.
                                                        copyInfo.uiBitSize = uiReceiveOffsetBitSize;
                                                        copyInfo.uiDstOffset = cmd.uiStartOffset;
                                                        copyInfo.uiSrcOffset = uiSendOffset;
                                                        dataTmp.liCopyInfos.Add(copyInfo);
                                                        
                                                        // Update the offset
                                                        uiSendOffset    += uiSendOffsetBitSize/8;
                                                        // Offsets advance by whole bytes, so the next mapped
                                                        // slave is placed after this one; for example 16
                                                        // output bits move the receive offset by 2. Integer
                                                        // division drops any partial byte.
                                                        uiReceiveOffset += uiReceiveOffsetBitSize/8;
                                                    }
                                                    else
                                                    {
                                                        // We have two cyclic commands
                                                        EthercatCopyInfo copyInfo = new EthercatCopyInfo();
                                                        // Two-command case: the size is the sum of the input
                                                        // PDO bits when this command has inputs plus the
                                                        // output PDO bits when it has outputs.
                                                        uint uiBitSize = 0;

                                                        // Calculate the Input and Output sizes in bits.
                                                        foreach (PDOITEM pdoItem in data.pdoitems)
                                                        {
                                                            if(( pdoItem.uiIndex == 0x1A00 && cmd.bHasInputs) || ( pdoItem.uiIndex == 0x1600 && cmd.bHasOutputs))
                                                            {
                                                                foreach(PDOITEMENTRY pdoEntry in pdoItem.Entry)
                                                                {
                                                                    uiBitSize += pdoEntry.uiSize;
                                                                }
                                                            }
                                                        }

                                                        copyInfo.uiBitSize = uiBitSize;

                                                        // A command with inputs copies from its own start
                                                        // byte into dataEl6900's receive offset; a command
                                                        // with outputs copies from the send offset into its
                                                        // own start byte. If both flags are set, the output
                                                        // assignment overwrites the input one.
                                                        if(cmd.bHasInputs)
                                                        {
                                                            copyInfo.uiSrcOffset = cmd.uiStartOffset;
                                                            copyInfo.uiDstOffset = uiReceiveOffset;
                                                            uiReceiveOffset += uiBitSize / 8;
                                                        }
                                                        if(cmd.bHasOutputs)
                                                        {
                                                            copyInfo.uiSrcOffset = uiSendOffset;
                                                            copyInfo.uiDstOffset = cmd.uiStartOffset;
                                                            uiSendOffset += uiBitSize / 8;
                                                        }

                                                        // The copy info is attached to every dataEl6900
                                                        // cyclic command of the same type (LRD, LWR or LRW).
                                                        foreach(EthercatCyclicData dataTmp in dataEl6900.liCyclicCmds)
                                                        {
                                                            if(dataTmp.cmdType == cmd.cmdType)
                                                            {
                                                                dataTmp.liCopyInfos.Add(copyInfo);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a slave by its GUID.
        /// </summary>
        /// <param name="objectGuid">The GUID of the searched slave</param>
        /// <returns>The cached Ethercat slave data</returns>
        internal EthercatSlaveData FindSlave(Guid objectGuid)
        {
            // Linear search by object GUID that returns the first match or null; it only covers
            // slaves that GetSlaveSettings stored.
            foreach (EthercatSlaveData data in _arrSlaveData)
            {
                if (data.objectGuid == objectGuid)
                {
                    return data;
                }
            }

            return null;
        }

        #region Functions for EtherCAT commands with validation
        /// <summary>
        /// Function for adding EtherCAT commands with validation data.
        /// </summary>
        /// <param name="transitions">List of order transitions </param>
        /// <param name="Cmd">Ethercat command type</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="Data">command data</param>
        /// <param name="byValidateData">validation data</param>
        /// <param name="byValidateMask">validation mask</param>
        /// <param name="iTimeout">timeout</param>
        /// <param name="stComment">comment</param>
        /// <param name="requires">require status</param>
        /// <param name="bBeforeSlave">start before slave</param>
        /// <param name="iCnt">value of the cnt attribute</param>
        /// <param name="iRetries">retrays</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.ECatCmdType FillEcatCmd(List<EtherCATConfig.TransitionType> transitions, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo, Object Data,
                                                        byte[] byValidateData, byte[] byValidateMask, int iTimeout, string stComment, EtherCATConfig.ECatCmdTypeRequires requires, bool bBeforeSlave,
                                                        int iCnt, int iRetries)
        {
            // Builds through the validating overload and then adds the Cnt attribute; CntSpecified
            // must be set, or the serializer omits Cnt.
            EtherCATConfig.ECatCmdType cmd = FillEcatCmd(transitions, Cmd, iAdp, iAdo, Data, byValidateData, byValidateMask, iTimeout, stComment, requires, bBeforeSlave, iRetries);
            cmd.Cnt = iCnt;
            cmd.CntSpecified = true;

            return cmd;
        }

        /// <summary>
        /// Function for adding EtherCAT commands with validation data.
        /// </summary>
        /// <param name="transitions">List of order transitions </param>
        /// <param name="Cmd">Ethercat command type</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="Data">command data</param>
        /// <param name="byValidateData">validation data</param>
        /// <param name="byValidateMask">validation mask</param>
        /// <param name="iTimeout">timeout</param>
        /// <param name="stComment">comment</param>
        /// <param name="requires">require status</param>
        /// <param name="bBeforeSlave">start before slave</param>
        /// <param name="iRetries">retrays</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.ECatCmdType FillEcatCmd(List<EtherCATConfig.TransitionType> transitions, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo, Object Data,
                                                        byte[] byValidateData, byte[] byValidateMask, int iTimeout, string stComment, EtherCATConfig.ECatCmdTypeRequires requires, bool bBeforeSlave,
                                                        int iRetries)
        {
            // Adds a Validate element. Null data or a null mask leave those members unset, while
            // the timeout is always written.
            EtherCATConfig.ECatCmdType cmd = FillEcatCmd(transitions, Cmd, iAdp, iAdo, Data, stComment, requires, bBeforeSlave, iRetries);
            cmd.Validate = new EtherCATConfig.ECatCmdTypeValidate();
            if (byValidateData != null)
                cmd.Validate.Data = byValidateData;
            if (byValidateMask != null)
                cmd.Validate.DataMask = byValidateMask;
            cmd.Validate.Timeout = iTimeout;

            return cmd;
        }

        #endregion

        #region Functions for EtherCAT commands with less inputs
        /// <summary>
        /// Function for adding EtherCAT commands by using int addresses.
        /// </summary>
        /// <param name="transitions">List of order transitions </param>
        /// <param name="Cmd">Ethercat command type</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="Data">command data</param>
        /// <param name="stComment">comment</param>
        /// <param name="requires">require status</param>
        /// <param name="bBeforeSlave">start before slave</param>
        /// <param name="iCnt">value of the cnt attribute</param>
        /// <param name="iRetries">retrays</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.ECatCmdType FillEcatCmd(List<EtherCATConfig.TransitionType> transitions, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo, Object Data,
                                                        string stComment, EtherCATConfig.ECatCmdTypeRequires requires, bool bBeforeSlave, int iCnt, int iRetries)
        {
            // Same as the overload with requires attribute, plus Cnt.
            EtherCATConfig.ECatCmdType cmd = FillEcatCmd(transitions, Cmd, iAdp, iAdo, Data, stComment, requires, bBeforeSlave, iRetries);
            cmd.Cnt = iCnt;
            cmd.CntSpecified = true;

            return cmd;
        }

        /// <summary>
        /// Function for adding EtherCAT commands without requires attribute by using int addresses.
        /// </summary>
        /// <param name="transitions">List of order transitions </param>
        /// <param name="Cmd">Ethercat command type</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="Data">command data</param>
        /// <param name="stComment">comment</param>
        /// <param name="bBeforeSlave">start before slave</param>
        /// <param name="iCnt">value of the cnt attribute</param>
        /// <param name="iRetries">retrays</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.ECatCmdType FillEcatCmd(List<EtherCATConfig.TransitionType> transitions, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo, Object Data,
                                                        string stComment, bool bBeforeSlave, int iCnt, int iRetries)
        {
            // Variant without requires attribute, plus Cnt; used for the sync manager, FMMU,
            // bootstrap and watchdog commands.
            EtherCATConfig.ECatCmdType cmd = FillEcatCmd(transitions, Cmd, iAdp, iAdo, Data, stComment, bBeforeSlave, iRetries);
            cmd.Cnt = iCnt;
            cmd.CntSpecified = true;

            return cmd;
        }

        /// <summary>
        /// Function for adding EtherCAT commands by using int addresses.
        /// </summary>
        /// <param name="transitions">List of order transitions </param>
        /// <param name="Cmd">Ethercat command type</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="Data">command data</param>
        /// <param name="stComment">comment</param>
        /// <param name="requires">require status</param>
        /// <param name="bBeforeSlave">start before slave</param>
        /// <param name="iRetries">retrays</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.ECatCmdType FillEcatCmd(List<EtherCATConfig.TransitionType> transitions, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo, Object Data,
                                                        string stComment, EtherCATConfig.ECatCmdTypeRequires requires, bool bBeforeSlave, int iRetries)
        {
            // Adds the Requires attribute on top of the base builder; RequiresSpecified makes the
            // serializer emit it.
            EtherCATConfig.ECatCmdType cmd = FillEcatCmd(transitions, Cmd, iAdp, iAdo, Data, stComment, bBeforeSlave, iRetries);
            cmd.Requires = requires;
            cmd.RequiresSpecified = true;

            // Return command
            return cmd;
        }
        #endregion

        /// <summary>
        /// Function for generating EtherCAT commands.
        /// </summary>
        /// <param name="transitions">List of order transitions</param>
        /// <param name="Cmd">EtherCAT command</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="Data">command data</param>
        /// <param name="stComment">comment data</param>
        /// <param name="bBeforeSlave">start before slave</param>
        /// <param name="iRetries">retrays</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.ECatCmdType FillEcatCmd(List<EtherCATConfig.TransitionType> transitions, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo, Object Data,
                                                        string stComment, bool bBeforeSlave, int iRetries)
        {
            // Base builder that every other FillEcatCmd overload ends in. The transition list is
            // copied into a new array, so later changes to the list do not affect this command.
            EtherCATConfig.ECatCmdType cmd = new EtherCATConfig.ECatCmdType();
            cmd.Cmd = (int)Cmd;
            cmd.Transition = new EtherCATConfig.TransitionType[transitions.Count];
            for (int i = 0; i < transitions.Count; i++)
            {
                cmd.Transition[i] = EtherCATConfig.TransitionType.II;
                cmd.Transition[i] = transitions[i];
            }
            // BeforeSlave is emitted only when true, because its Specified flag mirrors the value;
            // the Export overrides also ignore BeforeSlave during serialization.
            cmd.BeforeSlave = bBeforeSlave;
            cmd.BeforeSlaveSpecified = bBeforeSlave;

            cmd.Comment = stComment;
            cmd.Retries = iRetries;
            // A retries value of -1 leaves the Retries attribute out.
            cmd.RetriesSpecified = iRetries == -1 ? false : true;
            // Adp and Ado are stored as a two-item choice array. The element name array at the
            // same indices tells the serializer which element each int becomes, so both arrays
            // must keep the same length and order.
            cmd.Items = new int[2];
            cmd.Items[0] = iAdp;
            cmd.Items[1] = iAdo;
            cmd.ItemsElementName = new EtherCATConfig.ItemsChoiceType[2];
            cmd.ItemsElementName[0] = EtherCATConfig.ItemsChoiceType.Addr;
            cmd.ItemsElementName[0] = EtherCATConfig.ItemsChoiceType.Adp;
            cmd.ItemsElementName[1] = EtherCATConfig.ItemsChoiceType.Addr;
            cmd.ItemsElementName[1] = EtherCATConfig.ItemsChoiceType.Ado;
            // Item holds the data as given: a byte array for register writes, or an int in some
            // master commands.
            cmd.Item = Data;

            return cmd;
        }

        /// <summary>
        /// Function for generating cyclic frames.
        /// </summary>
        /// <param name="states">order states</param>
        /// <param name="Cmd">EtherCAT command</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="iDataLength">data length of this command</param>
        /// <param name="stComment">comment data</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd FillCycleFrameCmd(List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo,
                                                        int iDataLength, string stComment, int iInputOffs, int iOutputOffs)
        {
            // Cyclic command addressed by an Adp/Ado pair, used for broadcast, auto-increment and
            // configured-address reads and writes; callers usually pass the same input and output
            // offsets.
            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd = new EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd();
            cmd.Cmd = (int)Cmd;
            cmd.State = new EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState[states.Count];
            for (int i = 0; i < states.Count; i++)
            {
                cmd.State[i] = EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.INIT;
                cmd.State[i] = states[i];
            }
            cmd.Comment = stComment;
            cmd.InputOffs = iInputOffs;
            cmd.OutputOffs = iOutputOffs;
            // Item carries the data length in bytes; AddCyclicCmd sums it to decide which frame
            // the command goes into.
            cmd.Item = iDataLength;
            cmd.Items = new int[2];
            cmd.Items[0] = iAdp;
            cmd.Items[1] = iAdo;
            cmd.ItemsElementName = new EtherCATConfig.ItemsChoiceType2[2];
            cmd.ItemsElementName[0] = EtherCATConfig.ItemsChoiceType2.Addr;
            cmd.ItemsElementName[0] = EtherCATConfig.ItemsChoiceType2.Adp;
            cmd.ItemsElementName[1] = EtherCATConfig.ItemsChoiceType2.Addr;
            cmd.ItemsElementName[1] = EtherCATConfig.ItemsChoiceType2.Ado;

            return cmd;
        }

        /// <summary>
        /// Function for generating cyclic frames.
        /// </summary>
        /// <param name="states">order states</param>
        /// <param name="Cmd">EtherCAT command</param>
        /// <param name="iAdp">used if command type operates with address pairs</param>
        /// <param name="iAdo">used if command type operates with address pairs</param>
        /// <param name="iDataLength">data length of this command</param>
        /// <param name="stComment">comment data</param>
        /// <param name="iCnt">value of the cnt attribute</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd FillCycleFrameCmd(List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states, EtherCATExportXML.ECatCommands Cmd, int iAdp, int iAdo,
                                                        int iDataLength, string stComment, int iCnt, int iInputsOffs, int iOutputOffs)
        {
            // Adds Cnt, used as the expected working counter, to the Adp/Ado variant.
            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd = FillCycleFrameCmd(states, Cmd, iAdp, iAdo, iDataLength, stComment, iInputsOffs, iOutputOffs);
            cmd.Cnt = iCnt;
            cmd.CntSpecified = true;
            return cmd;
        }

        /// <summary>
        /// Function for generating cyclic frames.
        /// </summary>
        /// <param name="states">order states</param>
        /// <param name="Cmd">EtherCAT command</param>
        /// <param name="uiAddr">real address of this command</param>
        /// <param name="iDataLength">data length of this command</param>
        /// <param name="stComment">comment data</param>
        /// <param name="iInputsOffs">Input offset</param>
        /// <param name="iOutputOffs">Output offset</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd FillCycleFrameCmd(List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states, EtherCATExportXML.ECatCommands Cmd, uint uiAddr,
                                                        int iDataLength, string stComment, int iInputsOffs, int iOutputOffs)
        {
            // Logical-address variant with one Addr item instead of an Adp/Ado pair, used for LRD,
            // LWR and LRW. The uint address is cast to int for the choice array.
            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd = new EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd();
            cmd.Cmd = (int)Cmd;
            cmd.State = new EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState[states.Count];
            for (int i = 0; i < states.Count; i++)
            {
                cmd.State[i] = EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.INIT;
                cmd.State[i] = states[i];
            }
            cmd.Comment = stComment;
            cmd.Item = iDataLength;
            cmd.InputOffs = iInputsOffs;
            cmd.OutputOffs = iOutputOffs;
            cmd.Items = new int[1];
            cmd.Items[0] = (int)uiAddr;
            cmd.ItemsElementName = new EtherCATConfig.ItemsChoiceType2[1];
            cmd.ItemsElementName[0] = EtherCATConfig.ItemsChoiceType2.Addr;
            cmd.ItemsElementName[0] = EtherCATConfig.ItemsChoiceType2.Addr;
            return cmd;
        }

        /// <summary>
        /// Function for generating cyclic frames.
        /// </summary>
        /// <param name="states">order states</param>
        /// <param name="Cmd">EtherCAT command</param>
        /// <param name="uiAddr">real address of this command</param>
        /// <param name="iDataLength">data length of this command</param>
        /// <param name="stComment">comment data</param>
        /// <param name="iCnt">value of the cnt attribute</param>
        /// <param name="iInputsOffs">Input offset of this command</param>
        /// <param name="iOutputOffs">Output offset of this command</param>
        /// <returns>created command type</returns>
        private EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd FillCycleFrameCmd(List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states, EtherCATExportXML.ECatCommands Cmd, uint uiAddr,
                                                        int iDataLength, string stComment, int iCnt, int iInputsOffs, int iOutputOffs, List<EthercatCopyInfo> liCopyInfos)
        {
            // Adds Cnt and converts the copy infos: byte offsets are multiplied by 8 and written
            // as strings, so a destination of 12 bytes becomes DstBitOffs "96", while BitSize is
            // passed through as bits.
            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd = FillCycleFrameCmd(states, Cmd, uiAddr, iDataLength, stComment, iInputsOffs, iOutputOffs);
            cmd.Cnt = iCnt;
            cmd.CntSpecified = true;

            // A null or empty list leaves CopyInfos unset.
            if(liCopyInfos != null && liCopyInfos.Count > 0)
            {
                cmd.CopyInfos = new EtherCATConfig.CopyInfosTypeCopyInfo[liCopyInfos.Count];

                for (int i = 0; i < liCopyInfos.Count; i++)
                {
                    cmd.CopyInfos[i] = new EtherCATConfig.CopyInfosTypeCopyInfo();
                    cmd.CopyInfos[i].BitSize = liCopyInfos[i].uiBitSize.ToString();
                    cmd.CopyInfos[i].DstBitOffs = ((liCopyInfos[i].uiDstOffset * 8)).ToString();
                    cmd.CopyInfos[i].SrcBitOffs = ((liCopyInfos[i].uiSrcOffset * 8)).ToString();
                }
            }

            return cmd;
        }

        /// <summary>
        /// Function for adding cyclic commands to a cyclic frame
        /// </summary>
        /// <param name="command">Ethercat command.</param>
        /// <param name="frames">list of cyclic frames.</param>
        private void AddCyclicCmd(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd command, List<EtherCATConfig.EtherCATConfigConfigCyclicFrame> frames)
        {
            // First-fit packing. Each existing frame is sized as the sum of its commands' data
            // lengths plus 12 bytes per command, and the command goes into the first frame where
            // that total plus its own length and 12 stays below ECAT_MAX_PACKET_SIZE. Example:
            // commands of 100 and 200 bytes give 324; a new 1200-byte command would reach 1536, so
            // it goes to a later frame or a new one.
            bool bFound = false;
            EtherCATConfig.EtherCATConfigConfigCyclicFrame frame = null;
            foreach (EtherCATConfig.EtherCATConfigConfigCyclicFrame testFrame in frames)
            {
                int iFrameSize = 0;
                foreach (EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd testCmd in testFrame.Cmd)
                {
                    iFrameSize += (int)testCmd.Item;
                    iFrameSize += 12;
                }

                if (iFrameSize + (int)command.Item + 12 < ECAT_MAX_PACKET_SIZE)
                {
                    bFound = true;
                    frame = testFrame;
                    break;
                }
            }

            // A new frame gets its Cmd array below before the method returns, so every frame in
            // the list has a non-null Cmd when the size loop reads it.
            if (!bFound)
            {
                frame = new EtherCATConfig.EtherCATConfigConfigCyclicFrame();
                frames.Add(frame);
            }

            if (frame != null)
            {
                // Cmd is a fixed array, so it is rebuilt with the new command appended at the end,
                // keeping insertion order within the frame.
                List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd> cmds = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd>();
                if (frame.Cmd != null)
                {
                    foreach (EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd in frame.Cmd)
                        cmds.Add(cmd);
                }
                cmds.Add(command);

                frame.Cmd = new EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd[cmds.Count];
                int retIndex = 0;
                foreach (EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd in cmds)
                {
                    frame.Cmd[retIndex++] = cmd;
                }
            }
        }

        /// <summary>
        /// Function for getting the master settings.
        /// </summary>
        /// <param name="master">Master device</param>
        private void GetMasterSettings(IDeviceObject master)
        {
            // Reads flags that the slave pass depends on, so it must run before
            // GetAllSlaveSettings. Every master connector is scanned, and a later connector with
            // the same parameter overrides an earlier one.
            _bIncludeFillBitsInENI = EtherCATAdaption.IncludeFillBitsInENI;

            if (master != null)
            {
                foreach (IConnector conn in master.Connectors)
                {
                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
                    {
                        string stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value;
                        // Non-numeric text parses as 0 and turns auto configuration off; any
                        // nonzero number turns it on.
                        Int32.TryParse(stVal, out int iVal);
                        _bAutoConfig = ((iVal == 0) ? false : true);
                    }
                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_MASTER_USELRW))
                    {
                        string stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_USELRW).Value;
                        // If the text is neither "true" nor "false", TryParse sets the field to
                        // false.
                        Boolean.TryParse(stVal, out _bMasterUseLRW);
                    }

                    // Image start addresses are taken from the master only in manual mode; a value
                    // that fails to parse sets the address to 0 through TryParse.
                    if (!_bAutoConfig)
                    {
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PIMAGEOUTADR))
                        {
                            string stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEOUTADR).Value;
                            UInt32.TryParse(stVal, out _uiImageOutStartAddress);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PIMAGEINADR))
                        {
                            string stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEINADR).Value;
                            UInt32.TryParse(stVal, out _uiImageInStartAddress);
                        }
                    }
                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SYNCWINDOWMONITORING))
                    {
                        string stWindow = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SYNCWINDOWMONITORING).Value;
                        // Unparsable text gives 0, which disables the sync-window cyclic read.
                        UInt32.TryParse(stWindow, out _uiSyncWindowMonitoring);
                    }
                }
            }
        }

        /// <summary>
        /// Function for exporting the master parameters
        /// </summary>
        /// <param name="master">Master device</param>
        /// <param name="config">XML element</param>
        private void ExportMasterParameters(IDeviceObject master, EtherCATConfig.EtherCATConfigConfig config)
        {
            // Writes the master section. It reads _iMailboxOffset and _iNumberMailboxFMMUSlaves,
            // so the mailbox states are correct only after GetAllSlaveSettings has run.
            if (master != null)
            {
                config.Master = new EtherCATConfig.EtherCATConfigConfigMaster();
                config.Master.Info = new EtherCATConfig.EtherCATConfigConfigMasterInfo();
                config.Master.Info.Name = master.MetaObject.Name;
                byte[] arrEtherType = new byte[2];
                // The EtherType is stored low byte first: 0xA4 then 0x88, which is the EtherCAT
                // EtherType 0x88A4.
                arrEtherType[0] = 0xA4;
                arrEtherType[1] = 0x88;
                config.Master.Info.EtherType = arrEtherType;

                // Source and destination MAC are each assembled from two 32-bit parameter values,
                // the first and the second dword.
                MacAddress iSourceMac = new MacAddress();
                MacAddress iDestMac = new MacAddress();

                foreach (IConnector conn in master.Connectors)
                {
                    string stVal = null;

                    UInt32 iTmp;
                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_MACADR1))
                    {
                        stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR1).Value;
                        // An empty string leaves the dword untouched; unparsable text sets it to 0
                        // through TryParse.
                        if (stVal.Length != 0)
                        {
                            UInt32.TryParse(stVal, out iTmp);
                            iSourceMac.FirstDWord = iTmp;
                        }
                    }

                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_MACADR2))
                    {
                        stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR2).Value;
                        if (stVal.Length != 0)
                        {
                            UInt32.TryParse(stVal, out iTmp);
                            iSourceMac.SecondDWord = iTmp;
                        }
                    }

                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_MACADRDEST1))
                    {
                        stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST1).Value;
                        if (stVal.Length != 0)
                        {
                            UInt32.TryParse(stVal, out iTmp);
                            iDestMac.FirstDWord = iTmp;
                        }
                    }

                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_MACADRDEST2))
                    {
                        stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST2).Value;
                        if (stVal.Length != 0)
                        {
                            UInt32.TryParse(stVal, out iTmp);
                            iDestMac.SecondDWord = iTmp;
                        }
                    }
                    // Reads auto configuration again, with the same parsing rule as
                    // GetMasterSettings.
                    if (conn.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
                    {
                        string stVal2 = conn.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value;
                        Int32.TryParse(stVal2, out int iVal);
                        _bAutoConfig = ((iVal == 0) ? false : true);
                    }
                }
                // An invalid or unset MAC is replaced by the broadcast address FF-FF-FF-FF-FF-FF.
                if (iSourceMac.IsValid)
                {
                    config.Master.Info.Source = iSourceMac.GetMacAddressArray;
                }
                else
                {
                    byte[] arrMac = new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                    config.Master.Info.Source = arrMac;
                }
                if (iDestMac.IsValid)
                {
                    config.Master.Info.Destination = iDestMac.GetMacAddressArray;
                }
                else
                {
                    byte[] arrMac = new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                    config.Master.Info.Destination = arrMac;
                }

                // A mailbox-state entry is written only when at least one slave mapped a
                // mailbox-state bit; its count equals the number of such slaves.
                if (_iMailboxOffset > 0)
                {
                    config.Master.MailboxStates = new EtherCATConfig.EtherCATConfigConfigMasterMailboxStates();
                    config.Master.MailboxStates.StartAddr = (int)_uiImageMailboxStartAddress;
                    config.Master.MailboxStates.Count = _iNumberMailboxFMMUSlaves;

                }


                List<EtherCATConfig.ECatCmdType> cmds = new List<EtherCATConfig.ECatCmdType>();

                List<EtherCATConfig.TransitionType> liOrders = new List<EtherCATConfig.TransitionType>();
                // Most master init commands run only on the INIT to PREOP transition. All of them
                // use requires=cycle and BeforeSlave=true.
                liOrders.Add(EtherCATConfig.TransitionType.IP);

                // Two-byte zero buffer for the broadcast read of the slave count; that read is
                // issued twice with the same settings and retries 0.
                byte[] arrValue = new byte[2];

                // Slave count
                EtherCATConfig.ECatCmdType cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BRD, 0x0000, 0x0130/*304*/, arrValue, "read slave count", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 0);
                cmds.Add(cmdMaster);

                // Slave count 2
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BRD, 0x0000, 0x0130/*304*/, arrValue, "read slave count", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 0);
                cmds.Add(cmdMaster);

                // enable IRQ
                arrValue = new byte[2] { 0x04, 0x00 };
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0200/*512*/, arrValue, "enable ECAT IRQ", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                // clear configured address
                arrValue = new byte[2] { 0x00, 0x00 };
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0010/*16*/, arrValue, "clear configured addresses", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                // lost frame counters
                arrValue = new byte[8];
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0300, arrValue, "clear crc register", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);

                // fmmu try transition IP,PI,BI,SI,OI!!!
                List<EtherCATConfig.TransitionType> liOrders2 = new List<EtherCATConfig.TransitionType>();
                // The FMMU clear runs on every transition back to INIT as well as on INIT to
                // PREOP, unlike the other master commands.
                liOrders2.Add(EtherCATConfig.TransitionType.IP);
                liOrders2.Add(EtherCATConfig.TransitionType.PI);
                liOrders2.Add(EtherCATConfig.TransitionType.BI);
                liOrders2.Add(EtherCATConfig.TransitionType.SI);
                liOrders2.Add(EtherCATConfig.TransitionType.OI);
                // Here Data is the int 256 instead of a byte array; the sync manager and DC system
                // time clears below use the same form.
                cmdMaster = FillEcatCmd(liOrders2, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x600/*1536*/, 0x100/*256*/, "clear fmmu", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                // sync manager unused configuration
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x800/*2048*/, 0x100/*256*/, "clear sm", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0910/*2320*/, 32, "clear dc system time", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                // Cyclic unit control
                arrValue = new byte[1] { 0x00 };
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0981 /*2433*/, arrValue, "clear dc cycle cfg", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                arrValue = new byte[2] { 0x00, 0x10 };
                // Filter Depth
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0930 /*2352*/, arrValue, "reset dc speed", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                arrValue = new byte[2] { 0x00, 0x0C };
                // Speed counter limit
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x0934 /*2356*/, arrValue, "configure dc filter", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);
                // Phys addr conf
                arrValue = new byte[1] { 0x00 };
                cmdMaster = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_BWR, 0x0000, 0x103, arrValue, "disable second physical address", EtherCATConfig.ECatCmdTypeRequires.cycle, true, 3);
                cmds.Add(cmdMaster);

                // The list is copied in order into the fixed array that the serializer expects.
                config.Master.InitCmds = new EtherCATConfig.ECatCmdType[cmds.Count];
                for (int i = 0; i < cmds.Count; i++)
                {
                    config.Master.InitCmds[i] = cmds[i];
                }
            }
        }

        /// <summary>
        /// Calculates the absolute bit address from an IEC address string.
        /// </summary>
        /// <param name="stIecAddress">The IEC address string.</param>
        /// <returns>The absolute bit address.</returns>
        private int GetIecBitAdress(string stIecAddress)
        {
            // Returns 0 when the string is not a direct variable or is incomplete; the I/Q/M
            // location is ignored. The last index scaled by the size gives the bit address.
            // Examples: %IB5 gives 40, %IW3 gives 48, %QD2 gives 64, %IX2.3 gives 19.
            int iBitAddress = 0;
            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(stIecAddress, false, false, false, false);
            IToken tddAdress;
            if (scanner.Match(TokenType.DirectVariableToken, true, out tddAdress) > 0)
            {
                DirectVariableLocation location;
                DirectVariableSize size;
                int[] indices;
                bool incomplete;
                scanner.GetDirectVariable(tddAdress, out location, out size, out indices, out incomplete);
                if (!incomplete)
                {
                    switch (size)
                    {
                        case DirectVariableSize.Byte:
                            iBitAddress = indices[indices.Length - 1] * 8;
                            break;
                        case DirectVariableSize.Word:
                            iBitAddress = indices[indices.Length - 1] * 16;
                            break;
                        case DirectVariableSize.DWord:
                            iBitAddress = indices[indices.Length - 1] * 32;
                            break;
                        case DirectVariableSize.LWord:
                            iBitAddress = indices[indices.Length - 1] * 64;
                            break;
                        case DirectVariableSize.Bit:
                            // For bit addresses, the byte index times 8 plus the bit index; this
                            // needs at least two indices.
                            iBitAddress = indices[indices.Length - 2] * 8 + indices[indices.Length - 1];
                            break;
                    }
                }
            }
            return iBitAddress;
        }

        /// <summary>
        /// Gets the current slave's settings.
        /// </summary>
        /// <param name="slave">The actual slave</param>
        /// <param name="iLastSlave">The last slave</param>
        /// <param name="iPort">The connected port.</param>
        private void GetSlaveSettings(IDeviceObject slave, int iLastSlave, int iPort)
        {
            // Excluded, disabled or build-excluded slaves return before they are counted, so they
            // get no slave data, no address and no entry in _arrSlaveData.
            if (slave.Exclude || slave.Disable)
                return;

            foreach (IObjectProperty property in slave.MetaObject.Properties)
            {
                if (property is IBuildProperty && (property as IBuildProperty).ExcludeFromBuild)
                    return;
            }

            if (slave != null)
            {
                // The slave is counted before its connectors are read. The count sets the auto
                // addresses below and is taken back if auto configuration rejects the slave.
                _iNumerOfSlaves++;

                EthercatSlaveData data = new EthercatSlaveData();
                data.objectGuid = slave.MetaObject.ObjectGuid;
                data.iLastSlavePort = iPort;
                data.stName = slave.MetaObject.Name;
                // Index of the preceding slave in _arrSlaveData (-1 for none) and the port number
                // found before this slave; ExportAllSlaves uses both for PreviousPort.
                data.iLastSlave = iLastSlave;

                // Defaults used when the connector has no matching parameter; the SDO timeout
                // defaults to 0.
                Int32 iTimeout = 0;
                Int32 iTimeoutInitToPreOp = 10000;
                Int32 iTimeoutPreOpToOp = 3000;
                Int32 iTimeoutBackToInit = 5000;
                Int32 iTimeoutBackToSafeOp = 200;

                bool bSetPdiDivider = false;
                int iPdiDivider = 0;
                bool bSetPdiWatchdog = false;
                int iPdiWatchdog = 0;
                bool bSetSmWatchdog = false;
                int iSmWatchdog = 0;

                bool bPdoAssign = false;
                bool bPdoConfig = false;
                bool bCheckVendorId = false;
                bool bCheckProductId = false;
                bool bUseLrdLwr = false;

                LoadSavePDOData datToLoad = new LoadSavePDOData();
                ArrayList pdoitems = new ArrayList();
                ETCStructSyncChannel[] collSyncChannel = null;
                ETCStructMMUChannel[] collMmuChannel = null;
                int iNumberOfInputBits = 0;
                int iNumberOfOutputBits = 0;
                // Copies of the shared offsets as they are before this slave. They are updated
                // after the bits are counted and written back at the end, because the FMMU section
                // also advances the shared offsets while building commands.
                int iNextInputOffset = _iInputOffset;
                int iNextOutputOffset = _iOutputOffset;
                // Converter for values that may be written as IEC literals. It is used for the
                // vendor id and the watchdog registers; the other fields use plain TryParse.
                IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

                foreach (IConnector conn in slave.Connectors)
                {
                    // Only slave-type connectors carry these settings; values from several such
                    // connectors would overwrite each other.
                    if (conn.ModuleType.Equals(ETCConstants.SLAVE_TYPE))
                    {
                        string stVal;
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_VENDORIDSLAVE))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_VENDORIDSLAVE).Value;
                            ConvertHelper.ConvertToUInt32(converter, stVal, out uint uiVal);
                            // The unsigned vendor id is cast to int, so ids above Int32.MaxValue
                            // become negative; the later byte split still yields the same four
                            // bytes.
                            data.iVendorID = (int)uiVal;
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_CHECKVENDORID).Value;
                            Boolean.TryParse(stVal, out bCheckVendorId);

                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value;
                            Int32.TryParse(stVal, out data.iProductCode);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_CHECKPRODUCTID).Value;
                            Boolean.TryParse(stVal, out bCheckProductId);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_SERIALOFSLAVE))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_SERIALOFSLAVE).Value;
                            Int32.TryParse(stVal, out data.iSerialNo);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_REVNUMBEROFSLAVE))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_REVNUMBEROFSLAVE).Value;
                            Int32.TryParse(stVal, out data.iRevisionNo);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_AUTOINCPARAADR))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOINCPARAADR).Value;
                            UInt32.TryParse(stVal, out uint uiVal);
                            // Auto-increment address read as unsigned text and cast to int; in
                            // auto configuration it is replaced below.
                            data.iAutoIncAddr = (int)uiVal;
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR).Value;
                            Int32.TryParse(stVal, out data.iPhysAddr);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_USELRDLWR))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_USELRDLWR).Value;
                            Boolean.TryParse(stVal, out bUseLrdLwr);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_SDOTIMEOUT).Value;
                            // Timeout shared by all CoE and SoE init commands of this slave.
                            Int32.TryParse(stVal, out iTimeout);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PDOASSIGN))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PDOASSIGN).Value;
                            Boolean.TryParse(stVal, out bPdoAssign);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PDOCONFIG))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PDOCONFIG).Value;
                            Boolean.TryParse(stVal, out bPdoConfig);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_INITPREOPTIMEOUT).Value;
                            Int32.TryParse(stVal, out iTimeoutInitToPreOp);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_PREOPOPTIMEOUT).Value;
                            Int32.TryParse(stVal, out iTimeoutPreOpToOp);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_BACKTOINITTIMEOUT))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_BACKTOINITTIMEOUT).Value;
                            Int32.TryParse(stVal, out iTimeoutBackToInit);
                        }

                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_BACKTOSAFEOPTIMEOUT))
                        {
                            stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_BACKTOSAFEOPTIMEOUT).Value;
                            Int32.TryParse(stVal, out iTimeoutBackToSafeOp);
                        }

                        string stTmp;

                        // Each watchdog register is written later only if its parameter exists;
                        // the flag records that the parameter is present, not that it parsed.
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_WATCHDOG_REG0400))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_WATCHDOG_REG0400).Value;
                            ConvertHelper.ConvertToInt32(converter, stTmp, out iPdiDivider);
                            bSetPdiDivider = true;
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_WATCHDOG_REG0410))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_WATCHDOG_REG0410).Value;
                            ConvertHelper.ConvertToInt32(converter, stTmp, out iPdiWatchdog);
                            bSetPdiWatchdog = true;
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_WATCHDOG_REG0420))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_WATCHDOG_REG0420).Value;
                            ConvertHelper.ConvertToInt32(converter, stTmp, out iSmWatchdog);
                            bSetSmWatchdog = true;
                        }

                        // DC settings
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_DC_ENABLE))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_DC_ENABLE).Value;
                            // Accepts "true" or "false" and falls back to "1" meaning true; any
                            // other text is false. Any one DC slave sets the global DC flag.
                            if (!Boolean.TryParse(stTmp, out data.bDCEnable))
                            {
                                data.bDCEnable = (stTmp == "1" ? true : false);
                            }

                            if (data.bDCEnable)
                            {
                                _bDCEnable = true;
                            }
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC0))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC0).Value;
                            if (!Boolean.TryParse(stTmp, out data.bSync0Enable))
                            {
                                data.bSync0Enable = (stTmp == "1" ? true : false);
                            }
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC1))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC1).Value;
                            if (!Boolean.TryParse(stTmp, out data.bSync1Enable))
                            {
                                data.bSync1Enable = (stTmp == "1" ? true : false);
                            }
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value;
                            Int32.TryParse(stTmp, out data.iSync0CycleTime);
                        }
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTTIME).Value;
                            UInt32.TryParse(stTmp, out uint uiVal);
                            data.iSync0ShiftTime = (int)uiVal;
                        }
                        // The sync1 cycle time is read only when sync1 is enabled, which was
                        // parsed just above. Otherwise it copies the sync0 cycle time, so the
                        // ratio in the shift calculation becomes 1.
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME) && data.bSync1Enable)
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value;
                            Int32.TryParse(stTmp, out data.iSync1CycleTime);
                        }
                        else
                        {
                            data.iSync1CycleTime = data.iSync0CycleTime;
                        }

                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTTIME).Value;
                            UInt32.TryParse(stTmp, out uint uiVal);
                            data.iSync1ShiftTime = (int)uiVal;
                        }

                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_DC_CYCLICUNITCONTROL))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_DC_CYCLICUNITCONTROL).Value;
                            // Byte.TryParse gives 0 for missing, out-of-range or non-numeric text.
                            Byte.TryParse(stTmp, out data.byCyclicUnitControl);
                        }

                        // parse and extract the EEPROM
                        if (conn.HostParameterSet.Contains(ETCConstants.ETC_EEPROMBOOTSTRAP))
                        {
                            stTmp = conn.HostParameterSet.GetParameter(ETCConstants.ETC_EEPROMBOOTSTRAP).Value;
                            // The bootstrap string becomes a byte array; at least 8 bytes are
                            // needed for the bootstrap mailbox and the boot sync managers.
                            data.byEEprom = PrmDataUtil.ConvertStringToArray(stTmp, 0);

                        }
                        // ignore disabled slave
                        if (!slave.Disable)
                        {
                            // load the pdo data
                            datToLoad.LoadDataFromConfig(pdoitems, conn);
                            // PDO items are loaded into one list that the sync manager, PDO, CoE,
                            // SoE and copy-info steps all read.
                            data.pdoitems = pdoitems;

                            // get syncmanager informations
                            if (SyncManager.GetNumberofSyncManagers(conn) > 0)
                                collSyncChannel = SyncManager.GetSyncManagersFromDevice(conn);

                            // get fmmu infomations
                            if (FMMU.GetNumberofFMMUs(conn) > 0)
                            {
                                // FMMUs are also kept on the slave data for ConfigCC, which
                                // compares them between slaves.
                                collMmuChannel = FMMU.GetFMMUsFromDevice(conn);
                                data.liFMMUS.AddRange(collMmuChannel);
                            }

                            // count input and output bits
                            int iNumberOfInputs = 0;
                            int iNumberOfOutputs = 0;

                            // Counts of input and output parameters; the parameters are looked up
                            // by id ETC_INP + n or ETC_OUT + n, with n counted from 1.
                            if (conn.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTS))
                            {
                                stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS).Value;
                                Int32.TryParse(stVal, out iNumberOfInputs);
                            }
                            if (conn.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTS))
                            {
                                stVal = conn.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS).Value;
                                Int32.TryParse(stVal, out iNumberOfOutputs);
                            }

                            // Manual configuration: the offsets come from the configured FMMUs
                            // instead of the running counters.
                            if (!_bAutoConfig)
                            {
                                if (collMmuChannel != null)
                                {
                                    ETCStructSyncChannel chInput = new ETCStructSyncChannel();
                                    ETCStructSyncChannel chOutput = new ETCStructSyncChannel();

                                    // Picks the first enabled input and the first enabled output
                                    // sync manager; a start address of 0 marks a channel that is
                                    // not chosen yet.
                                    foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                                    {
                                        if (sChTmp.byFlagCtrl > 0)
                                        {
                                            // is input or output
                                            if (sChTmp.byType == (int)MailboxTypes.SMT_INPUT)
                                            {
                                                if (chInput.uiPhysStartAdr == 0)
                                                    chInput = sChTmp;
                                            }
                                            if (sChTmp.byType == (int)MailboxTypes.SMT_OUTPUT)
                                            {
                                                if (chOutput.uiPhysStartAdr == 0)
                                                    chOutput = sChTmp;
                                            }
                                        }
                                    }

                                    // FMMUs mapped onto 0x800..0x8FF are handled as mailbox-state
                                    // FMMUs and skipped here. For process FMMUs the offset is the
                                    // distance from the image start in bits plus the start bit:
                                    // logical 0x00010004 with image start 0x00010000 and start bit
                                    // 3 gives 35.
                                    foreach (ETCStructMMUChannel mmuCh in collMmuChannel)
                                    {
                                        if (mmuCh.uiPhysStartAdr >= 0x900 || mmuCh.uiPhysStartAdr < 0x800)
                                        {
                                            if (mmuCh.byAccess == 2 && chOutput.uiPhysStartAdr == mmuCh.uiPhysStartAdr)
                                            {
                                                _iOutputOffset = (int)(mmuCh.dwGlobStartAdr - _uiImageOutStartAddress) * 8 + mmuCh.byStartBit;
                                            }

                                            if (mmuCh.byAccess == 1 && chInput.uiPhysStartAdr == mmuCh.uiPhysStartAdr)
                                            {
                                                // With LRW both directions share the output image,
                                                // so input offsets are measured from the output
                                                // start address.
                                                if (!_bMasterUseLRW)
                                                {
                                                    _iInputOffset = (int)(mmuCh.dwGlobStartAdr - _uiImageInStartAddress) * 8 + mmuCh.byStartBit;
                                                }
                                                else
                                                {
                                                    _iInputOffset = (int)(mmuCh.dwGlobStartAdr - _uiImageOutStartAddress) * 8 + mmuCh.byStartBit;
                                                }
                                            }

                                        }
                                    }
                                }
                            }

                            // Input Bits
                            for (int i = 0; i < iNumberOfInputs; i++)
                            {
                                // Parameter ids that do not exist are skipped and add no bits.
                                if (conn.HostParameterSet.Contains(ETCConstants.ETC_INP + i + 1L))
                                {
                                    IParameter para = conn.HostParameterSet.GetParameter(ETCConstants.ETC_INP + i + 1L);

                                    int iSize = (int)((IDataElement)para).GetBitSize();

                                    // In auto configuration without LRW, a manually assigned IEC
                                    // address on the first input replaces the running offset for
                                    // this slave.
                                    if (!_bMasterUseLRW && _bAutoConfig && i == 0 && !((IDataElement)para).IoMapping.AutomaticIecAddress)
                                    {
                                        _iInputOffset = GetIecBitAdress(((IDataElement)para).IoMapping.IecAddress);
                                    }

                                    // Only the first input across all slaves sets the start
                                    // offset; FMMU logical offsets are later measured from it.
                                    if (!_bFirstInputSet)
                                    {
                                        _bFirstInputSet = true;
                                        _iInputStartOffset = _iInputOffset;
                                    }

                                    // Byte-sized entries start on a byte boundary, so both the
                                    // slave's bit count and the shared offset round up, e.g. 13
                                    // becomes 16. Entries whose size is not a multiple of 8 are
                                    // packed right after the previous one.
                                    if (iSize % 8 == 0)
                                    {
                                        iNumberOfInputBits = (iNumberOfInputBits + 7) / 8 * 8;
                                        _iInputOffset = (_iInputOffset + 7) / 8 * 8;

                                        // With a shared LRW image, the input and output offsets
                                        // are both set to the larger of the two, so both
                                        // directions start at the same position.
                                        if (_bMasterUseLRW && !bUseLrdLwr)
                                        {
                                            if (_iInputOffset > _iOutputOffset)
                                            {
                                                _iOutputOffset = _iInputOffset;
                                            }
                                            else
                                            {
                                                _iInputOffset = _iOutputOffset;
                                            }
                                        }
                                    }

                                    // Filler entries named "---" or with an empty name still take
                                    // bits, but become variables only when fill bits are included.
                                    if (_bIncludeFillBitsInENI || ((IDataElement)para).VisibleName != "---" && ((IDataElement)para).VisibleName != "")
                                    {
                                        EthercatInOutput eth = new EthercatInOutput();
                                        eth.stName = data.stName + "." + ((IDataElement)para).VisibleName;
                                        // Data type: the base type if there is one, else an array
                                        // form built from the subelements, e.g. four BYTE
                                        // subelements give "ARRAY [0..3] OF BYTE"; otherwise it
                                        // stays unset.
                                        if ((para is IDataElement2) && (para as IDataElement2).HasBaseType)
                                        {
                                            eth.stDataType = ((IDataElement)para).BaseType;
                                        }
                                        else if (((IDataElement)para).HasSubElements && ((IDataElement)para).SubElements.Count > 1 &&
                                                    (((IDataElement)para).SubElements[0] is IDataElement2) && (((IDataElement)para).SubElements[0] as IDataElement2).HasBaseType)
                                        {
                                            eth.stDataType = String.Format("ARRAY [0..{0}] OF {1}",
                                                                            ((IDataElement)para).SubElements.Count - 1,
                                                                            ((IDataElement)para).SubElements[0].BaseType);
                                        }

                                        eth.iBitSize = iSize;
                                        // Absolute bit offset in the input image: the aligned
                                        // shared offset plus the bits this slave has already used.
                                        eth.iBitOffs = _iInputOffset + iNumberOfInputBits;
                                        iNumberOfInputBits += iSize;
                                        data.Inputs.Add(eth);
                                    }
                                    else
                                    {
                                        iNumberOfInputBits += iSize;
                                    }
                                }
                            }
                            // The next slave's inputs start right after this slave's bits.
                            data.iInputBitSize = iNumberOfInputBits;
                            iNextInputOffset = _iInputOffset + iNumberOfInputBits;

                            // Output Bits
                            iNumberOfOutputBits = 0;
                            // Outputs follow the same placement rules, using the output offset and
                            // the output start flag.
                            for (int i = 0; i < iNumberOfOutputs; i++)
                            {
                                if (conn.HostParameterSet.Contains(ETCConstants.ETC_OUT + i + 1L))
                                {
                                    IParameter para = conn.HostParameterSet.GetParameter(ETCConstants.ETC_OUT + i + 1L);

                                    int iSize = (int)((IDataElement)para).GetBitSize();

                                    if (!_bMasterUseLRW && _bAutoConfig && i == 0 && !((IDataElement)para).IoMapping.AutomaticIecAddress)
                                    {
                                        _iOutputOffset = GetIecBitAdress(((IDataElement)para).IoMapping.IecAddress);
                                    }

                                    if (!_bFirstOutputSet)
                                    {
                                        _bFirstOutputSet = true;
                                        _iOutputStartOffset = _iOutputOffset;
                                    }

                                    if (iSize % 8 == 0)
                                    {
                                        iNumberOfOutputBits = (iNumberOfOutputBits + 7) / 8 * 8;
                                        _iOutputOffset = (_iOutputOffset + 7) / 8 * 8;

                                        // LRW alignment compares both offsets, so the output pass
                                        // can also move the input offset forward.
                                        if (_bMasterUseLRW && !bUseLrdLwr)
                                        {
                                            if (_iInputOffset > _iOutputOffset)
                                            {
                                                _iOutputOffset = _iInputOffset;
                                            }
                                            else
                                            {
                                                _iInputOffset = _iOutputOffset;
                                            }
                                        }
                                    }

                                    if (_bIncludeFillBitsInENI || ((IDataElement)para).VisibleName != "---" && ((IDataElement)para).VisibleName != "")
                                    {
                                        EthercatInOutput eth = new EthercatInOutput();
                                        eth.stName = data.stName + "." + ((IDataElement)para).VisibleName;
                                        if ((para is IDataElement2) && (para as IDataElement2).HasBaseType)
                                        {
                                            eth.stDataType = ((IDataElement)para).BaseType;
                                        }
                                        else if (((IDataElement)para).HasSubElements && ((IDataElement)para).SubElements.Count > 1 &&
                                                    (((IDataElement)para).SubElements[0] is IDataElement2) && (((IDataElement)para).SubElements[0] as IDataElement2).HasBaseType)
                                        {
                                            eth.stDataType = String.Format("ARRAY [0..{0}] OF {1}",
                                                                            ((IDataElement)para).SubElements.Count - 1,
                                                                            ((IDataElement)para).SubElements[0].BaseType);
                                        }

                                        eth.iBitSize = iSize;
                                        eth.iBitOffs = _iOutputOffset + iNumberOfOutputBits;
                                        iNumberOfOutputBits += iSize;
                                        data.Outputs.Add(eth);
                                    }
                                    else
                                    {
                                        iNumberOfOutputBits += iSize;
                                    }
                                }
                            }
                            iNextOutputOffset = _iOutputOffset + iNumberOfOutputBits;
                            data.iOutputBitSize = iNumberOfOutputBits;
                        }
                    }
                }
                // In auto configuration a slave with product code 0 is uncounted and dropped. The
                // others get physical address 1000 plus the count and auto-increment minus (count
                // - 1): the first slave gets 1001 and 0, the third 1003 and -2.
                if (_bAutoConfig)
                {
                    if (data.iProductCode == 0)
                    {
                        _iNumerOfSlaves--;
                        return;
                    }
                    data.iPhysAddr = ((1000 + _iNumerOfSlaves));
                    data.iAutoIncAddr = -(_iNumerOfSlaves - 1);
                }
                if (slave.Disable == true)
                {
                    _arrSlaveData.Add(data);
                    return;
                }

                // RX PDOs fill Send (outputs) and TX PDOs fill Recv (inputs); process data exists
                // only if at least one such PDO is present.
                bool bHaveTX = false;
                bool bHaveRX = false;
                foreach (PDOITEM item in pdoitems)
                {
                    if (item.Type == PDOTYPE.RX)
                    {
                        bHaveRX = true;
                    }
                    if (item.Type == PDOTYPE.TX)
                    {
                        bHaveTX = true;
                    }
                }
                if (bHaveRX || bHaveTX)
                {
                    data.processdata = new EtherCATConfig.EtherCATConfigConfigSlaveProcessData();
                }
                if (bHaveRX)
                {
                    data.processdata.Send = new EtherCATConfig.EtherCATConfigConfigSlaveProcessDataSend[1];
                    data.processdata.Send[0] = new EtherCATConfig.EtherCATConfigConfigSlaveProcessDataSend();
                    // BitStart uses the shared offsets after any alignment done while this slave's
                    // variables were placed.
                    data.processdata.Send[0].BitLength = (object)data.iOutputBitSize;
                    data.processdata.Send[0].BitStart = _iOutputOffset + PROCESS_IMAGE_FIRST_BIT_OFFSET;
                }
                if (bHaveTX)
                {
                    data.processdata.Recv = new EtherCATConfig.EtherCATConfigConfigSlaveProcessDataRecv[1];
                    data.processdata.Recv[0] = new EtherCATConfig.EtherCATConfigConfigSlaveProcessDataRecv();
                    data.processdata.Recv[0].BitLength = (object)data.iInputBitSize;
                    data.processdata.Recv[0].BitStart = _iInputOffset + PROCESS_IMAGE_FIRST_BIT_OFFSET;
                }

                // iSMCount counts every sync manager in order, disabled ones included, so it
                // matches the sync manager number stored on PDO items.
                int iSMCount = 0;
                // Sync commands
                if (collSyncChannel != null)
                {
                    foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                    {
                        bool bNeedSync = false;
                        EtherCATConfig.SyncManagerSettings setting = new EtherCATConfig.SyncManagerSettings();

                        // Only enabled input and output channels get settings.
                        if (sChTmp.byFlagCtrl > 0)
                        {
                            // inputs
                            if (sChTmp.byType == (int)MailboxTypes.SMT_INPUT)
                            {
                                bNeedSync = true;
                                setting.Type = EtherCATConfig.SyncManagerSettingsType.Inputs;
                            }
                            if (sChTmp.byType == (int)MailboxTypes.SMT_OUTPUT)
                            {
                                bNeedSync = true;
                                setting.Type = EtherCATConfig.SyncManagerSettingsType.Outputs;
                            }
                        }

                        if (bNeedSync)
                        {
                            setting.Enable = true;
                            ArrayList aIndex = new ArrayList();
                            // Indices of the PDOs assigned to this sync manager number, in PDO
                            // list order.
                            foreach (PDOITEM item in pdoitems)
                            {
                                if (item.iSm == iSMCount)
                                {
                                    aIndex.Add((int)item.uiIndex);
                                }
                            }

                            int[] arrIndex = new int[aIndex.Count];
                            for (int i = 0; i < aIndex.Count; i++)
                            {
                                arrIndex[i] = (int)aIndex[i];
                            }
                            setting.Pdo = arrIndex;
                            setting.StartAddress = (int)sChTmp.uiPhysStartAdr;
                            setting.ControlByte = sChTmp.byFlagTypeDir;
                            // Virtual is emitted only when set; the Export overrides ignore Enable
                            // and Virtual in any case.
                            setting.VirtualSpecified = (sChTmp.byVirtual == 1);
                            setting.Virtual = (sChTmp.byVirtual == 1);
                            if (sChTmp.uiLength > 0)
                            {
                                setting.DefaultSize = (int)sChTmp.uiLength;
                                setting.DefaultSizeSpecified = true;
                            }

                            if (data.processdata != null)
                            {
                                // Only sync managers 0 to 3 have a slot in the process data;
                                // higher numbers are dropped.
                                switch (iSMCount)
                                {
                                    case 0:
                                        data.processdata.Sm0 = setting;
                                        break;
                                    case 1:
                                        data.processdata.Sm1 = setting;
                                        break;
                                    case 2:
                                        data.processdata.Sm2 = setting;
                                        break;
                                    case 3:
                                        data.processdata.Sm3 = setting;
                                        break;
                                }
                            }
                        }
                        iSMCount++;
                    }
                }

                // add pdo items to file
                if (data.processdata != null)
                {
                    // Both arrays are sized for all PDOs, but PDOs without sync manager (-1) are
                    // skipped, so the filled entries are packed from the front.
                    data.processdata.Items = new EtherCATConfig.PdoType[pdoitems.Count];
                    data.processdata.ItemsElementName = new EtherCATConfig.ItemsChoiceType1[pdoitems.Count];
                    EtherCATConfig.NameType[] ntPdo = new EtherCATConfig.NameType[pdoitems.Count];
                    int iPdoI = 0;
                    foreach (PDOITEM item in pdoitems)
                    {
                        if (item.iSm != -1)
                        {
                            EtherCATConfig.PdoType pdo = new EtherCATConfig.PdoType();
                            data.processdata.Items[iPdoI] = pdo;
                            // The element name defaults to RxPdo and then follows the PDO type,
                            // since Items and ItemsElementName must match at each index.
                            data.processdata.ItemsElementName[iPdoI] = EtherCATConfig.ItemsChoiceType1.RxPdo;
                            if (item.Type == PDOTYPE.RX)
                            {
                                data.processdata.ItemsElementName[iPdoI] = EtherCATConfig.ItemsChoiceType1.RxPdo;
                            }
                            if (item.Type == PDOTYPE.TX)
                            {
                                data.processdata.ItemsElementName[iPdoI] = EtherCATConfig.ItemsChoiceType1.TxPdo;
                            }

                            ntPdo[iPdoI] = new EtherCATConfig.NameType();
                            ntPdo[iPdoI].Value = item.sName;
                            pdo.Name = new EtherCATConfig.NameType[1] { ntPdo[iPdoI] };
                            EtherCATConfig.PdoTypeIndex indexPdo = new EtherCATConfig.PdoTypeIndex();
                            // The index is written as "#x" plus lowercase hex, e.g. 0x1A00 gives
                            // "#x1a00".
                            indexPdo.Value = "#x" + item.uiIndex.ToString("x");
                            pdo.Index = indexPdo;
                            pdo.Fixed = item.bFixed;
                            pdo.FixedSpecified = item.bFixed;
                            pdo.Mandatory = item.bMandatory;
                            pdo.MandatorySpecified = item.bMandatory;
                            pdo.Virtual = item.bVirtual;
                            pdo.VirtualSpecified = item.bVirtual;
                            pdo.Sm = item.iSm;
                            pdo.SmSpecified = true;

                            // Excluded PDO indices are written as decimal strings.
                            if (item.Exclude.Count > 0)
                            {
                                pdo.Exclude = new EtherCATConfig.PdoTypeExclude[item.Exclude.Count];
                                int cc = 0;
                                foreach (UInt32 exc in item.Exclude)
                                {
                                    pdo.Exclude[cc] = new EtherCATConfig.PdoTypeExclude();
                                    pdo.Exclude[cc].Value = exc.ToString();
                                    cc++;
                                }
                            }

                            int iIndex = 0;
                            pdo.Entry = new EtherCATConfig.PdoTypeEntry[item.Entry.Count];
                            EtherCATConfig.NameType[] ntEntry = new EtherCATConfig.NameType[item.Entry.Count];
                            foreach (PDOITEMENTRY entry in item.Entry)
                            {
                                EtherCATConfig.PdoTypeEntry pdoEntry = new EtherCATConfig.PdoTypeEntry();
                                pdo.Entry[iIndex] = pdoEntry;
                                ntEntry[iIndex] = new EtherCATConfig.NameType();
                                ntEntry[iIndex].Value = entry.sName;
                                EtherCATConfig.EntryTypeDataType dataType = new EtherCATConfig.EntryTypeDataType();
                                dataType.Value = entry.sDataType;
                                pdoEntry.Name = new EtherCATConfig.NameType[1] { ntEntry[iIndex] };
                                pdoEntry.BitLen = (int)entry.uiSize;
                                pdoEntry.Index = new EtherCATConfig.EntryTypeIndex();
                                pdoEntry.Index.Value = "#x" + entry.uiIndex.ToString("x");
                                pdoEntry.SubIndex = entry.usSubIndex.ToString();
                                pdoEntry.DataType = dataType;

                                iIndex++;
                            }

                            iPdoI++;
                        }
                    }
                }

                // mailboxes
                bool bHaveMailboxState = false;
                // do we have an status mailbox
                if (collMmuChannel != null)
                {
                    // A slave with an FMMU mapped into 0x800..0x8FF has a mailbox-state bit; its
                    // receive mailbox is then signalled by that status bit instead of polling.
                    foreach (ETCStructMMUChannel ch in collMmuChannel)
                    {
                        // not the outputs or inputs
                        if (0x800 <= ch.uiPhysStartAdr && ch.uiPhysStartAdr < 0x900)
                        {
                            bHaveMailboxState = true;
                        }
                    }
                }

                iSMCount = 0;
                // Sync commands
                if (collSyncChannel != null)
                {
                    foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                    {
                        // The master-write sync manager becomes the slave's receive mailbox and
                        // the master-read one its send mailbox; length and start come straight
                        // from the channel.
                        if (sChTmp.byType == (int)MailboxTypes.SMT_MBXWRITE)
                        {
                            if (data.mailbox == null)
                            {
                                data.mailbox = new EtherCATConfig.EtherCATConfigConfigSlaveMailbox();
                            }
                            data.mailbox.Recv = new EtherCATConfig.MailboxRecvInfoType();
                            data.mailbox.Recv.Length = (int)sChTmp.uiLength;
                            data.mailbox.Recv.Start = (int)sChTmp.uiPhysStartAdr;
                            if (!bHaveMailboxState)
                            {
                                // Without a state bit, a poll time of 50 is used. Otherwise the
                                // current mailbox offset is used, which is where the FMMU section
                                // below places this slave's state bit.
                                data.mailbox.Recv.PollTime = 50;
                                data.mailbox.Recv.PollTimeSpecified = true;
                            }
                            else
                            {
                                data.mailbox.Recv.StatusBitAddr = _iMailboxOffset;
                                data.mailbox.Recv.StatusBitAddrSpecified = true;
                            }
                        }
                        if (sChTmp.byType == (int)MailboxTypes.SMT_MBXREAD)
                        {
                            if (data.mailbox == null)
                            {
                                data.mailbox = new EtherCATConfig.EtherCATConfigConfigSlaveMailbox();
                            }
                            data.mailbox.Send = new EtherCATConfig.MailboxSendInfoType();
                            data.mailbox.Send.Length = (int)sChTmp.uiLength;
                            data.mailbox.Send.Start = (int)sChTmp.uiPhysStartAdr;
                        }
                    }
                }

                if (data.mailbox != null)
                {
                    if (data.byEEprom != null)
                    {
                        // Bootstrap areas come from the EEPROM bytes read as little-endian 16-bit
                        // values: bytes 0-3 give send start and length, bytes 4-7 receive start
                        // and length. For example, 00 10 80 00 gives start 0x1000 and length 128.
                        if (data.byEEprom.Length >= 8)
                        {
                            data.mailbox.BootStrap = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxBootStrap();
                            data.mailbox.BootStrap.Send = new EtherCATConfig.MailboxSendInfoType();
                            data.mailbox.BootStrap.Send.Start = data.byEEprom[0] + data.byEEprom[1] * 256;
                            data.mailbox.BootStrap.Send.Length = data.byEEprom[2] + data.byEEprom[3] * 256;
                            data.mailbox.BootStrap.Recv = new EtherCATConfig.MailboxRecvInfoType();
                            data.mailbox.BootStrap.Recv.Start = data.byEEprom[4] + data.byEEprom[5] * 256;
                            data.mailbox.BootStrap.Recv.Length = data.byEEprom[6] + data.byEEprom[7] * 256;
                        }
                    }
                }





                // handle physics of slaves
                XMLFileHelper xfh = new XMLFileHelper(slave);
                // XMLFileHelper reads device-description data for this slave; the physics string
                // is used later to find the previous port.
                if (xfh != null)
                {
                    string stPhysics = xfh.DevicePhysics;
                    data.stPhysics = stPhysics;
                }

                // CanOpen? Yes
                if (xfh.HasCanOpen() && data.mailbox != null)
                {
                    // get canopen values
                    xfh.LoadSDOFromConfig();
                    // CoE init commands are built only when the slave has a mailbox.
                    ArrayList sdoList = xfh.GetSDOList;

                    ArrayList alInitSDOs = new ArrayList();

                    iSMCount = 0;

                    // count slave syncs
                    if ((bPdoAssign || bPdoConfig) && collSyncChannel != null)
                    {
                        // Each process sync manager with nonzero length gets its commands in this
                        // order: clear the assign count, rewrite each PDO's mapping where allowed,
                        // write each PDO index into the assign list, then write the final count.
                        // The assign object is 0x1C10 plus the sync manager number, e.g. 0x1C12
                        // for sync manager 2.
                        foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                        {
                            bool bNeedSync = false;
                            PDOTYPE pdoType = PDOTYPE.RX;
                            // input
                            if (sChTmp.byType == (int)MailboxTypes.SMT_INPUT && sChTmp.uiLength > 0)
                            {
                                bNeedSync = true;
                                pdoType = PDOTYPE.TX;
                            }
                            // output
                            if (sChTmp.byType == (int)MailboxTypes.SMT_OUTPUT && sChTmp.uiLength > 0)
                            {
                                bNeedSync = true;
                                pdoType = PDOTYPE.RX;
                            }

                            if (bNeedSync)
                            {
                                string stComment = String.Empty;
                                EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd cmd;
                                int iSyncIndex = 0x1C10 + iSMCount;
                                if (bPdoAssign)
                                {
                                    stComment = String.Format("clear sm pdos (0x{0})", iSyncIndex.ToString("x"));
                                    cmd = AddSDOCmd(iSyncIndex, 0x00, 8, stComment, "0", "USINT", iTimeout, String.Empty, false);
                                    alInitSDOs.Add(cmd);
                                }
                                int iCount = 0;

                                foreach (PDOITEM item in pdoitems)
                                {
                                    // Only PDOs of the matching direction that belong to this sync
                                    // manager are used.
                                    if (pdoType == item.Type && item.iSm > -1 && iSMCount == item.iSm)
                                    {
                                        iCount++;
                                        // Fixed PDOs keep their mapping; the others are cleared,
                                        // filled entry by entry and given their entry count.
                                        if (!item.bFixed && bPdoConfig)
                                        {
                                            stComment = String.Format("clear pdo mapping (0x{0})", item.uiIndex.ToString("x"));
                                            cmd = AddSDOCmd((int)item.uiIndex, 0x00, 8, stComment, "0", "USINT", iTimeout, String.Empty, false);
                                            alInitSDOs.Add(cmd);

                                            int iPMap = 0;
                                            foreach (PDOITEMENTRY entry in item.Entry)
                                            {
                                                iPMap++;
                                                stComment = String.Format("download pdo mapping 0x{0}:{1}", item.uiIndex.ToString("x"), iPMap);
                                                // Each mapping entry packs index, subindex and bit
                                                // length into 32 bits; 0x6000:01 with 16 bits gives
                                                // 0x60000110, which is written in decimal.
                                                uint uiVal = entry.uiIndex << 16 | (uint)((entry.usSubIndex << 8)) | entry.uiSize;
                                                cmd = AddSDOCmd((int)item.uiIndex, iPMap, 32, stComment, uiVal.ToString(), "UDINT", iTimeout, String.Empty, false);
                                                alInitSDOs.Add(cmd);
                                            }

                                            stComment = String.Format("download pdo mapping 0x{0} count", item.uiIndex.ToString("x"));
                                            cmd = AddSDOCmd((int)item.uiIndex, 0x00, 8, stComment, iPMap.ToString(), "USINT", iTimeout, String.Empty, false);
                                            alInitSDOs.Add(cmd);
                                        }

                                        if (bPdoAssign)
                                        {
                                            stComment = String.Format("download pdo 0x{0}:{1} index", iSyncIndex.ToString("x"), iCount);
                                            // Assign entries are numbered from 1 in PDO list
                                            // order, and the PDO index is written in decimal.
                                            cmd = AddSDOCmd(iSyncIndex, iCount, 16, stComment, item.uiIndex.ToString(), "UINT", iTimeout, String.Empty, false);
                                            alInitSDOs.Add(cmd);
                                        }
                                    }
                                }
                                if (bPdoAssign)
                                {
                                    stComment = String.Format("download pdo 0x{0} count", iSyncIndex.ToString("x"));
                                    cmd = AddSDOCmd(iSyncIndex, 0x00, 8, stComment, iCount.ToString(), "USINT", iTimeout, String.Empty, false);
                                    alInitSDOs.Add(cmd);
                                }
                            }
                            iSMCount++;
                        }
                    }

                    // SDOs configured on the device follow the generated commands, each keeping
                    // its own transition and complete-access setting.
                    foreach (SDOITEM sdo in sdoList)
                    {
                        EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd cmd = AddSDOCmd((int)sdo.uiIndex,
                                                                                                    sdo.usSubIndex, (int)sdo.uiSize,
                                                                                                    sdo.sName, sdo.sValue,
                                                                                                    sdo.sDataType,
                                                                                                    iTimeout,
                                                                                                    sdo.sTransition,
                                                                                                    sdo.bCompleteAccess);
                        alInitSDOs.Add(cmd);

                    }
                    // CoE is listed as a protocol even when no init command was produced.
                    data.liProtocols.Add(EtherCATConfig.EtherCATConfigConfigSlaveMailboxProtocol.CoE);
                    if (alInitSDOs.Count > 0)
                    {
                        EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoE canOpen = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoE();
                        data.mailbox.CoE = canOpen;
                        canOpen.InitCmds = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd[alInitSDOs.Count];
                        for (int iCmd = 0; iCmd < alInitSDOs.Count; iCmd++)
                        {
                            canOpen.InitCmds[iCmd] = (EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd)alInitSDOs[iCmd];
                        }
                    }
                }
                // Mailbox type Sercos ?
                if (xfh.HasSercos() && data.mailbox != null)
                {
                    // if sercos load values
                    xfh.LoadIDNFromConfig();
                    ArrayList idnList = xfh.GetIDNList;
                    ArrayList alInitIDNs = new ArrayList();

                    iSMCount = 0;
                    // One flag per parameter set, so the telegram type (IDN 15, value 7) is
                    // written once for each set.
                    bool[] bHaveParamSet = new bool[8] { false, false, false, false, false, false, false, false };
                    EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmd cmd;
                    // Sync commands
                    if (bPdoConfig && collSyncChannel != null)
                    {
                        foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                        {
                            bool bNeedSync = false;
                            PDOTYPE pdoType = PDOTYPE.RX;
                            if (sChTmp.byType == (int)MailboxTypes.SMT_INPUT && sChTmp.uiLength > 0)
                            {
                                bNeedSync = true;
                                pdoType = PDOTYPE.TX;
                            }
                            if (sChTmp.byType == (int)MailboxTypes.SMT_OUTPUT && sChTmp.uiLength > 0)
                            {
                                bNeedSync = true;
                                pdoType = PDOTYPE.RX;
                            }

                            if (bNeedSync)
                            {
                                string stComment = string.Empty;
                                foreach (PDOITEM item in pdoitems)
                                {
                                    // For each PDO of the direction, every entry index other than
                                    // 0x86 and 0x87 is added to a comma list as a low byte
                                    // followed by a high byte.
                                    StringBuilder sbBuilder = new StringBuilder();
                                    int iCount = 0;
                                    if (pdoType == item.Type && item.iSm > -1)
                                    {
                                        foreach (PDOITEMENTRY entry in item.Entry)
                                        {
                                            if (entry.uiIndex != 0x0087 && entry.uiIndex != 0x86)
                                            {
                                                iCount++;
                                                if (sbBuilder.Length > 0)
                                                {
                                                    sbBuilder.Append(",");
                                                }
                                                sbBuilder.Append(Convert.ToString(entry.uiIndex & 0xFF));
                                                sbBuilder.Append(",");
                                                sbBuilder.Append(Convert.ToString(entry.uiIndex >> 8 & 0xFF));
                                            }
                                        }
                                    }
                                    if (sbBuilder.Length > 0)
                                    {
                                        byte byLBit = (byte)((iCount * 2) & 0xFF);
                                        byte byHBit = (byte)((iCount * 2) >> 8 & 0xFF);
                                        // List value: the byte length twice, each time as low and
                                        // high byte, then the entries. Two entries give
                                        // "4,0,4,0,..." and a size of (4 + 2*2)*8 = 64 bits.
                                        string stValue = String.Format("{0},{1},{0},{1},{2}", byLBit, byHBit, sbBuilder.ToString());
                                        IDN idn = new IDN();
                                        // The PDO index is stored in IDN.Bin, and uiIDN and
                                        // usParamSet are then read back from it.
                                        idn.Bin = (ushort)item.uiIndex;

                                        if (!bHaveParamSet[idn.usParamSet])
                                        {
                                            bHaveParamSet[idn.usParamSet] = true;
                                            cmd = AddIdnCmd(15, idn.usParamSet, 16, "Telegram type", "7", iTimeout, String.Empty, false);
                                            alInitIDNs.Add(cmd);
                                        }

                                        if (pdoType == PDOTYPE.RX)
                                        {
                                            stComment = "MDT list";
                                        }

                                        if (pdoType == PDOTYPE.TX)
                                        {
                                            stComment = "AT list";
                                        }

                                        int iSize = (4 + iCount * 2) * 8;
                                        cmd = AddIdnCmd(idn.uiIDN, idn.usParamSet, iSize, stComment, stValue, iTimeout, String.Empty, true);
                                        alInitIDNs.Add(cmd);
                                    }
                                }
                            }
                            iSMCount++;
                        }
                    }

                    // IDNs configured on the device follow, addressed by their sercos channel as
                    // drive number.
                    foreach (SDOITEM sdo in idnList)
                    {
                        cmd = AddIdnCmd((int)sdo.uiIndex, sdo.iSercosChannel, (int)sdo.uiSize,
                                            sdo.sName, sdo.sValue,
                                            iTimeout, sdo.sTransition,false);
                        alInitIDNs.Add(cmd);

                    }
                    data.liProtocols.Add(EtherCATConfig.EtherCATConfigConfigSlaveMailboxProtocol.SoE);
                    if (alInitIDNs.Count > 0)
                    {
                        EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoE soe = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoE();
                        data.mailbox.SoE = soe;
                        soe.InitCmds = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmd[alInitIDNs.Count];
                        for (int iCmd = 0; iCmd < alInitIDNs.Count; iCmd++)
                        {
                            soe.InitCmds[iCmd] = (EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmd)alInitIDNs[iCmd];
                        }
                    }
                }
                // Mailbox type FoE ?
                if (xfh.HasFoE())
                {
                    data.liProtocols.Add(EtherCATConfig.EtherCATConfigConfigSlaveMailboxProtocol.FoE);
                }
                // Mailbox type EoE ?
                if (xfh.HasEoE())
                {
                    data.liProtocols.Add(EtherCATConfig.EtherCATConfigConfigSlaveMailboxProtocol.EoE);
                }
                // Supported mailbox protocols
                if (data.liProtocols.Count > 0)
                {
                    // Protocols are copied in the order they were added: CoE, SoE, FoE, EoE.
                    data.mailbox.Protocol = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxProtocol[data.liProtocols.Count];
                    data.liProtocols.CopyTo(data.mailbox.Protocol);
                }

                // Transition sets used by the init commands below.
                List<EtherCATConfig.TransitionType> liOrders3 = new List<EtherCATConfig.TransitionType>();
                liOrders3.Add(EtherCATConfig.TransitionType.PI);
                liOrders3.Add(EtherCATConfig.TransitionType.BI);
                liOrders3.Add(EtherCATConfig.TransitionType.SI);
                liOrders3.Add(EtherCATConfig.TransitionType.OI);

                List<EtherCATConfig.TransitionType> liOrders4 = new List<EtherCATConfig.TransitionType>();
                liOrders4.Add(EtherCATConfig.TransitionType.PI);
                liOrders4.Add(EtherCATConfig.TransitionType.SI);
                liOrders4.Add(EtherCATConfig.TransitionType.OI);

                List<EtherCATConfig.TransitionType> liOrders5 = new List<EtherCATConfig.TransitionType>();
                liOrders5.Add(EtherCATConfig.TransitionType.IP);
                liOrders5.Add(EtherCATConfig.TransitionType.IB);
                liOrders5.Add(EtherCATConfig.TransitionType.PI);
                liOrders5.Add(EtherCATConfig.TransitionType.SI);
                liOrders5.Add(EtherCATConfig.TransitionType.OI);

                List<EtherCATConfig.TransitionType> liOrders6 = new List<EtherCATConfig.TransitionType>();
                liOrders6.Add(EtherCATConfig.TransitionType.BI);
                List<EtherCATConfig.TransitionType> liOrders7 = new List<EtherCATConfig.TransitionType>();
                liOrders7.Add(EtherCATConfig.TransitionType.IP);
                liOrders7.Add(EtherCATConfig.TransitionType.IB);
                List<EtherCATConfig.TransitionType> liOrders8 = new List<EtherCATConfig.TransitionType>();
                liOrders8.Add(EtherCATConfig.TransitionType.IP);

                // Init
                data.initcommands.Clear();
                int iRetries = 3;
                // Commands sent before the physical address is set use auto-increment addressing.
                // Negative positions become 16-bit two's complement, e.g. -2 gives 0xFFFE.
                int iAdr = data.iAutoIncAddr;
                if (iAdr < 0)
                {
                    iAdr = 0x10000 + iAdr;
                }
                // set INIT
                byte[] byDataSend = new byte[2] { 0x11, 0x00 };
                // 0x11 requests INIT with the error-acknowledge bit set; it is sent on transitions
                // back to INIT.
                EtherCATConfig.ECatCmdType cmdSlave = FillEcatCmd(liOrders3, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0120/*288*/, byDataSend, "set device state to INIT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                data.initcommands.Add(cmdSlave);

                byte[] byDataReceive = new byte[2] { 0x00, 0x00 };
                byte[] byValidate = new byte[2] { 0x01, 0x00 };
                // The state is validated under mask 0x0F against 1 (INIT) with the back-to-INIT
                // timeout; the BI variant that follows waits twice as long.
                byte[] byValidateMask = new byte[2] { 0x0F, 0x00 };
                // check state is INIT
                cmdSlave = FillEcatCmd(liOrders4, EtherCATExportXML.ECatCommands.CMD_APRD, iAdr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutBackToInit, "check device state for INIT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                data.initcommands.Add(cmdSlave);

                // Wait
                cmdSlave = FillEcatCmd(liOrders6, EtherCATExportXML.ECatCommands.CMD_APRD, iAdr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutBackToInit * 2, "check device state for INIT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                data.initcommands.Add(cmdSlave);
                // ethercat init echo

                // set INIT
                byDataSend = new byte[2] { 0x11, 0x00 };
                // On IP and IB the state is set and checked again with Cnt 1, using the
                // INIT-to-PREOP timeout.
                cmdSlave = FillEcatCmd(liOrders7, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0120/*288*/, byDataSend, "set device state to INIT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                byDataReceive = new byte[2] { 0x00, 0x00 };
                cmdSlave = FillEcatCmd(liOrders7, EtherCATExportXML.ECatCommands.CMD_APRD, iAdr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutInitToPreOp, "check device state for INIT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                // PDI control
                byte[] byZaro = new byte[1] { 0x00 };
                // Register 0x0500 set to 0 gives the EEPROM to EtherCAT, so the identity checks
                // can read it.
                cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0500/*1280*/, byZaro, "assign EEPROM to ECAT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);


                // vendor id
                if (bCheckVendorId)
                {
                    byte[] byAddress = new byte[6] { 0x00, 0x01, 0x08, 0x00, 0x00, 0x00 };
                    // Identity check as a pair: a six-byte write to 0x0502, then a read of 0x0508
                    // validated against the expected id as four little-endian bytes, with a fixed
                    // timeout of 100 and no mask.
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x00000502/*1282*/, byAddress, "check vendor id", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);

                    byte[] byCheck = new byte[4];
                    byte[] byVal = new byte[4];
                    byCheck = new byte[] { 0x00, 0x00, 0x00, 0x00 };
                    byVal[0] = (byte)(data.iVendorID & 0xFF);
                    byVal[1] = (byte)((data.iVendorID >> 0x08) & 0xFF);
                    byVal[2] = (byte)((data.iVendorID >> 0x10) & 0xFF);
                    byVal[3] = ((byte)((data.iVendorID >> 0x18) & 0xFF));

                    byValidateMask = null;
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_APRD, iAdr, 0x00000508/*1288*/, byCheck, byVal, byValidateMask, 100, "check vendor id", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);
                }

                // products id
                if (bCheckProductId)
                {
                    byte[] byAddress = new byte[6] { 0x00, 0x01, 0x0A, 0x00, 0x00, 0x00 };
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0502, byAddress, "check product code", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);

                    byte[] byCheck = new byte[4];
                    byte[] byVal = new byte[4];
                    byCheck = new byte[] { 0x00, 0x00, 0x00, 0x00 };
                    byVal[0] = (byte)(data.iProductCode & 0xFF);
                    byVal[1] = (byte)((data.iProductCode >> 0x08) & 0xFF);
                    byVal[2] = (byte)((data.iProductCode >> 0x10) & 0xFF);
                    byVal[3] = (byte)((data.iProductCode >> 0x18) & 0xFF);
                    byValidateMask = null;
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_APRD, iAdr, 0x00000508/*1288*/, byCheck, byVal, byValidateMask, 100, "check product id", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);
                }

                // Physical Address
                byte[] byPhysicalAddress = new byte[2] { 0x00, 0x00 };
                // The configured address is written low byte first (1001 gives E9 03); later
                // commands use configured-address commands with it.
                byPhysicalAddress[0] = (byte)(data.iPhysAddr & 0xFF);
                byPhysicalAddress[1] = (byte)((data.iPhysAddr >> 0x08) & 0xFF);
                cmdSlave = FillEcatCmd(liOrders7, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0010/*16*/, byPhysicalAddress, "set physical address", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                // PS transitions, and SP/OP transitions, used by the DC, state and sync manager
                // commands.
                List<EtherCATConfig.TransitionType> liOrders = new List<EtherCATConfig.TransitionType>();
                List<EtherCATConfig.TransitionType> liOrders2 = new List<EtherCATConfig.TransitionType>();

                liOrders.Add(EtherCATConfig.TransitionType.PS);
                liOrders2.Add(EtherCATConfig.TransitionType.SP);
                liOrders2.Add(EtherCATConfig.TransitionType.OP);

                //DC activation
                if (data.bDCEnable)
                {
                    // DC activation is cleared when leaving SAFEOP or OP towards INIT, and again
                    // on SP and OP.
                    List<EtherCATConfig.TransitionType> liOrdersDeactivation = new List<EtherCATConfig.TransitionType>();
                    liOrdersDeactivation.Add(EtherCATConfig.TransitionType.SI);
                    liOrdersDeactivation.Add(EtherCATConfig.TransitionType.OI);
                    byte[] byDeactivateData = new byte[2] { 0x00, 0x00 };
                    cmdSlave = FillEcatCmd(liOrdersDeactivation, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0980/*2432*/, byDeactivateData, "clear DC activation", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                    data.initcommands.Add(cmdSlave);
                    cmdSlave = FillEcatCmd(liOrders2, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0980/*2432*/, byDeactivateData, "clear DC activation", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                    data.initcommands.Add(cmdSlave);

                    // Calculate Cycletime and Shifttime
                    uint uiCycleTime = 0;
                    uint uiShiftTime = 0;
                    try
                    {
                        // Values are scaled by 1000. The sync1 shift is (sync1 / sync0 - 1) sync0
                        // cycles plus the sync1 shift modulo the cycle: sync0 1000, sync1 2000 and
                        // shift 100 give a cycle of 1000000 and a shift of 1100000. Integer
                        // division truncates, so 1500/1000 counts as 1. A sync0 cycle of 0 throws
                        // in the division, and the empty catch leaves both values at 0.
                        uiCycleTime = (uint)((data.iSync0CycleTime) * 1000);
                        uiShiftTime = (uint)(((data.iSync1CycleTime / data.iSync0CycleTime) - 1) * uiCycleTime);
                        uiShiftTime += (uint)(data.iSync1ShiftTime * 1000 % uiCycleTime);
                        data.iCalculatedSync1CycleTime = (int)uiShiftTime;
                    }
                    catch
                    {
                    }

                    // Cycle and shift are written as two little-endian 32-bit values.
                    byDataSend = new byte[8];
                    byDataSend[0] = ((byte)(uiCycleTime & 0xFF));
                    byDataSend[1] = ((byte)((uiCycleTime >> 0x08) & 0xFF));
                    byDataSend[2] = ((byte)((uiCycleTime >> 0x10) & 0xFF));
                    byDataSend[3] = ((byte)((uiCycleTime >> 0x18) & 0xFF));
                    byDataSend[4] = ((byte)(uiShiftTime & 0xFF));
                    byDataSend[5] = ((byte)((uiShiftTime >> 0x08) & 0xFF));
                    byDataSend[6] = ((byte)((uiShiftTime >> 0x10) & 0xFF));
                    byDataSend[7] = ((byte)((uiShiftTime >> 0x18) & 0xFF));
                    cmdSlave = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x9A0/*2464*/, byDataSend, "set DC cycle time", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);

                    byDataSend = new byte[8];     //0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                    // The start time is the sync0 shift scaled by 1000; only the low four of the
                    // eight bytes are filled.
                    uint uiStartTime = (uint)(data.iSync0ShiftTime * 1000);
                    byDataSend[0] = ((byte)(uiStartTime & 0xFF));
                    byDataSend[1] = ((byte)((uiStartTime >> 0x08) & 0xFF));
                    byDataSend[2] = ((byte)((uiStartTime >> 0x10) & 0xFF));
                    byDataSend[3] = ((byte)((uiStartTime >> 0x18) & 0xFF));
                    cmdSlave = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x990/*2448*/, byDataSend, "set DC start time", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);

                    // Byte 0 is the cyclic unit control. Byte 1 starts at 0x01 and adds 0x02 for
                    // sync0 and 0x04 for sync1, so both enabled give 0x07.
                    byDataSend = new byte[2] { 0x00, 0x01 };
                    byDataSend[0] = data.byCyclicUnitControl;
                    if (data.bSync0Enable)
                    {
                        byDataSend[1] |= 0x02;
                    }
                    if (data.bSync1Enable)
                    {
                        byDataSend[1] |= 0x04;
                    }
                    cmdSlave = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x980/*2432*/, byDataSend, "set DC activation", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);

                    byDataSend = new byte[] { 0x00, 0x00 };
                    cmdSlave = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x9A8/*2472*/, byDataSend, "set DC latch cfg", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);
                }

                // preop
                byDataSend = new byte[2] { 0x02, 0x00 };
                // PREOP is requested on SP and OP with 300 retries.
                cmdSlave = FillEcatCmd(liOrders2, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0120/*288*/, byDataSend, "set device state to preop", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 300);
                data.initcommands.Add(cmdSlave);

                // sync manager configuration
                if (collSyncChannel != null)
                {
                    // Sync manager registers are 8 bytes each from 0x0800, so sync manager n uses
                    // 0x0800 + 8n.
                    iSMCount = 0;
                    List<EtherCATConfig.TransitionType> liOrdersSm = null;
                    foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                    {
                        bool bSetSm = false;
                        bool bIsMailbox = false;
                        string stSmType = String.Empty;
                        // Mailbox sync managers are set on IP and IB; process and unknown types
                        // are set on PS. Every type is set, unknown ones included.
                        switch (sChTmp.byType)
                        {
                            case (int)MailboxTypes.SMT_MBXWRITE:
                                bSetSm = true;
                                bIsMailbox = true;
                                stSmType = "mailbox in";
                                liOrdersSm = liOrders8;
                                break;
                            case (int)MailboxTypes.SMT_MBXREAD:
                                bSetSm = true;
                                bIsMailbox = true;
                                stSmType = "mailbox out";
                                liOrdersSm = liOrders8;
                                break;
                            case (int)MailboxTypes.SMT_INPUT:
                                bSetSm = true;
                                stSmType = "inputs";
                                liOrdersSm = liOrders;
                                break;
                            case (int)MailboxTypes.SMT_OUTPUT:
                                bSetSm = true;
                                stSmType = "outputs";
                                liOrdersSm = liOrders;
                                break;
                            default:
                                bSetSm = true;
                                stSmType = "unknown";
                                liOrdersSm = liOrders;
                                break;
                        }

                        // Mailbox channels are zeroed on IP, IB and returns to INIT, and also by
                        // auto-increment address on BI.
                        if (bIsMailbox)
                        {
                            byDataSend = new byte[8];
                            string stClearComment = String.Format("clear sm {0} ({1})", iSMCount, stSmType);
                            cmdSlave = FillEcatCmd(liOrders5, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0800 + iSMCount * 8, byDataSend, stClearComment, EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                            data.initcommands.Add(cmdSlave);
                            cmdSlave = FillEcatCmd(liOrders6, EtherCATExportXML.ECatCommands.CMD_APWR, iAdr, 0x0800 + iSMCount * 8, byDataSend, stClearComment, EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                            data.initcommands.Add(cmdSlave);
                        }
                        else if (sChTmp.byVirtual == 0)
                        {
                            // Non-virtual process channels are zeroed on IP, SP, SI, OP and OI.
                            List<EtherCATConfig.TransitionType> liOrdersClear = new List<EtherCATConfig.TransitionType>();
                            liOrdersClear.Add(EtherCATConfig.TransitionType.IP);
                            liOrdersClear.Add(EtherCATConfig.TransitionType.SP);
                            liOrdersClear.Add(EtherCATConfig.TransitionType.SI);
                            liOrdersClear.Add(EtherCATConfig.TransitionType.OP);
                            liOrdersClear.Add(EtherCATConfig.TransitionType.OI);
                            byDataSend = new byte[8];
                            string stClearComment = String.Format("clear sm {0} ({1})", iSMCount, stSmType);
                            cmdSlave = FillEcatCmd(liOrdersClear, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0800 + iSMCount * 8, byDataSend, stClearComment, EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                            data.initcommands.Add(cmdSlave);
                        }

                        // Register image: start address, length, control byte, event flags,
                        // activation (0 when the length is 0) and a zero byte. Virtual channels
                        // are never written.
                        if (bSetSm && sChTmp.byVirtual == 0)
                        {
                            byDataSend = new byte[8];
                            byDataSend[0] = (byte)(sChTmp.uiPhysStartAdr & 0xFF);
                            byDataSend[1] = (byte)((sChTmp.uiPhysStartAdr >> 8) & 0xFF);
                            byDataSend[2] = (byte)(sChTmp.uiLength & 0xFF);
                            byDataSend[3] = (byte)((sChTmp.uiLength >> 8) & 0xFF);
                            byDataSend[4] = sChTmp.byFlagTypeDir;
                            byDataSend[5] = sChTmp.byFlagEvent;
                            if (sChTmp.uiLength > 0)
                            {
                                byDataSend[6] = sChTmp.byFlagCtrl;
                            }
                            else
                            {
                                byDataSend[6] = 0;
                            }
                            byDataSend[7] = 0;
                            string stSetComment = String.Format("set sm {0} ({1})", iSMCount, stSmType);
                            // This set command has no requires attribute.
                            cmdSlave = FillEcatCmd(liOrdersSm, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0800 + iSMCount * 8, byDataSend, stSetComment, false, 1, iRetries);
                            data.initcommands.Add(cmdSlave);
                        }
                        iSMCount++;
                    }
                }

                // fmmu configuration
                bool bOutputFmmuSet = false;
                bool bInputFmmuSet = false;
                if (collMmuChannel != null)
                {
                    // Counts output (access 2) and input (access 1) FMMUs first. With only one
                    // FMMU for a direction, it covers the slave's whole bit count instead of its
                    // own configured length.
                    int iFmmu = 0;
                    uint uiInputFmmus = 0;
                    uint uiOutputFmmus = 0;
                    foreach (ETCStructMMUChannel mmuCh in collMmuChannel)
                    {
                        if (mmuCh.byAccess == 2)
                        {
                            uiOutputFmmus++;
                        }
                        if (mmuCh.byAccess == 1)
                        {
                            uiInputFmmus++;
                        }
                    }

                    foreach (ETCStructMMUChannel mmuCh in collMmuChannel)
                    {
                        string stComment = String.Empty;
                        bool bSetFmmu = false;
                        uint uiLogOffset = 0;
                        uint uiGlobStartAdr = mmuCh.dwGlobStartAdr;
                        byte byStartBit = mmuCh.byStartBit;
                        byte byEndBit = mmuCh.byEndBit;
                        uint uiLength = mmuCh.uiLength;
                        List<EtherCATConfig.TransitionType> liOrdersFmmu = null;
                        int iStartOffset = 0;
                        int iEndOffset = 0;

                        // Process FMMUs have a configured bit span of (length - 1) * 8 + end -
                        // start + 1; length 2 with bits 0..7 gives 16.
                        if (mmuCh.uiPhysStartAdr >= 0x900 || mmuCh.uiPhysStartAdr < 0x800)
                        {
                            uint uiBitLength = (uint)((mmuCh.uiLength - 1) * 8 + (mmuCh.byEndBit - mmuCh.byStartBit + 1));
                            if (mmuCh.byAccess == 2)
                            {
                                bOutputFmmuSet = true;
                                stComment = String.Format("set fmmu {0 }(outputs)", iFmmu);
                                // Logical byte offset relative to the first output ever placed; in
                                // auto mode it is added to the global start address before
                                // writing.
                                uiLogOffset = (uint)(_iOutputOffset - _iOutputStartOffset) / 8;
                                bSetFmmu = true;
                                // Auto configuration recomputes the FMMU: start bit from the
                                // offset modulo 8, end bit from the end of the span, length from
                                // the bit count. If the start bit exceeds the end bit, the span
                                // crosses one more byte: a relative offset of 5 with 6 bits gives
                                // start 5, end 2 and length 2.
                                if (_bAutoConfig)
                                {
                                    // Outputs use the input image base under shared LRW and the
                                    // output base otherwise.
                                    if (_bMasterUseLRW && !bUseLrdLwr)
                                    {
                                        uiGlobStartAdr = _uiImageInStartAddress;
                                    }
                                    else
                                    {
                                        uiGlobStartAdr = _uiImageOutStartAddress;
                                    }
                                    byStartBit = (byte)((_iOutputOffset - _iOutputStartOffset) % 8);
                                    if (uiOutputFmmus == 1)
                                    {
                                        byEndBit = (byte)((_iOutputOffset - _iOutputStartOffset + iNumberOfOutputBits - 1) % 8);
                                        uiLength = (uint)(iNumberOfOutputBits + 7) / 8;
                                    }
                                    else
                                    {
                                        byEndBit = (byte)((_iOutputOffset - _iOutputStartOffset + uiBitLength - 1) % 8);
                                    }
                                    if (byStartBit > byEndBit)
                                    {
                                        uiLength++;
                                    }
                                }
                                liOrdersFmmu = liOrders;
                                // iStartOffset and iEndOffset mark this FMMU's bits for the cyclic
                                // entry below; the shared offset then moves past it.
                                iStartOffset = _iOutputOffset;
                                if (uiOutputFmmus == 1)
                                {
                                    _iOutputOffset += iNumberOfOutputBits;
                                }
                                else
                                {
                                    _iOutputOffset += (int)uiBitLength;
                                }
                                iEndOffset = _iOutputOffset;
                            }
                            // Inputs follow the same rules with the input offsets, and always use
                            // the input image base.
                            if (mmuCh.byAccess == 1)
                            {
                                bInputFmmuSet = true;
                                stComment = String.Format("set fmmu {0 }(inputs)", iFmmu);
                                uiLogOffset = (uint)(_iInputOffset - _iInputStartOffset) / 8;
                                bSetFmmu = true;
                                if (_bAutoConfig)
                                {
                                    uiGlobStartAdr = _uiImageInStartAddress;
                                    byStartBit = (byte)((_iInputOffset - _iInputStartOffset) % 8);
                                    if (uiInputFmmus == 1)
                                    {
                                        byEndBit = (byte)((_iInputOffset - _iInputStartOffset + iNumberOfInputBits - 1) % 8);
                                        uiLength = (uint)(iNumberOfInputBits + 7) / 8;
                                    }
                                    else
                                    {
                                        byEndBit = (byte)((_iInputOffset - _iInputStartOffset + uiBitLength - 1) % 8);
                                    }
                                    if (byStartBit > byEndBit)
                                    {
                                        uiLength++;
                                    }
                                }
                                liOrdersFmmu = liOrders;
                                iStartOffset = _iInputOffset;
                                if (uiInputFmmus == 1)
                                {
                                    _iInputOffset += iNumberOfInputBits;
                                }
                                else
                                {
                                    _iInputOffset += (int)uiBitLength;
                                }
                                iEndOffset = _iInputOffset;
                            }
                        }
                        else if (mmuCh.byAccess == 1)
                        {
                            // Mailbox-state FMMU: one state bit per slave at the next free mailbox
                            // bit. Start and end bit both equal the offset modulo 8, and the byte
                            // offset is added to the mailbox image base in auto mode. In manual
                            // mode the first one found sets the mailbox image start.
                            stComment = String.Format("set fmmu {0 }(mailbox state)", iFmmu);
                            uiLogOffset = (uint)_iMailboxOffset;
                            uiLogOffset /= 8;
                            bSetFmmu = true;
                            if (_bAutoConfig)
                            {
                                uiGlobStartAdr = _uiImageMailboxStartAddress;
                            }
                            else if (_iNumberMailboxFMMUSlaves == 0)
                            {
                                _uiImageMailboxStartAddress = mmuCh.dwGlobStartAdr;
                            }
                            byStartBit = (byte)(_iMailboxOffset % 8);
                            byEndBit = (byte)(_iMailboxOffset % 8);
                            // Advances by the configured bit span of this FMMU.
                            _iMailboxOffset += mmuCh.byEndBit - mmuCh.byStartBit + 1;
                            _iNumberMailboxFMMUSlaves++;
                            liOrdersFmmu = liOrders7;
                        }

                        // FMMUs that are neither process FMMUs nor readable mailbox-state FMMUs
                        // are not written.
                        if (bSetFmmu && liOrdersFmmu != null)
                        {
                            // 16-byte FMMU register image at 0x0600 + 16n: logical address,
                            // length, start and end bit, physical address, physical start bit,
                            // access type and four flag bytes, all little-endian.
                            byDataSend = new byte[16];
                            if (_bAutoConfig)
                            {
                                uiGlobStartAdr += uiLogOffset;
                            }
                            byDataSend[0] = (byte)(uiGlobStartAdr & 0xFF);
                            byDataSend[1] = (byte)((uiGlobStartAdr >> 8) & 0xFF);
                            byDataSend[2] = (byte)((uiGlobStartAdr >> 16) & 0xFF);
                            byDataSend[3] = (byte)((uiGlobStartAdr >> 24) & 0xFF);
                            byDataSend[4] = (byte)(uiLength & 0xFF);
                            byDataSend[5] = (byte)((uiLength >> 8) & 0xFF);
                            byDataSend[6] = byStartBit;
                            byDataSend[7] = byEndBit;
                            byDataSend[8] = (byte)(mmuCh.uiPhysStartAdr & 0xFF);
                            byDataSend[9] = (byte)((mmuCh.uiPhysStartAdr >> 8) & 0xFF);
                            byDataSend[10] = mmuCh.byLogicalStartBit;
                            byDataSend[11] = mmuCh.byAccess;
                            byDataSend[12] = (byte)(mmuCh.dwFlags & 0xFF);
                            byDataSend[13] = (byte)((mmuCh.dwFlags >> 8) & 0xFF);
                            byDataSend[14] = (byte)((mmuCh.dwFlags >> 16) & 0xFF);
                            byDataSend[15] = (byte)((mmuCh.dwFlags >> 24) & 0xFF);
                            cmdSlave = FillEcatCmd(liOrdersFmmu, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0600 + iFmmu * 16, byDataSend, stComment, false, 1, iRetries);
                            data.initcommands.Add(cmdSlave);

                            if (mmuCh.uiPhysStartAdr >= 0x900 || mmuCh.uiPhysStartAdr < 0x800)
                            {
                                if (mmuCh.uiLength > 0)
                                {
                                    CyclicDataCmdType cmdType;
                                    // LRD is used for inputs and LWR for outputs, unless the
                                    // master uses LRW and the slave does not ask for LRD/LWR.
                                    if (!_bMasterUseLRW || bUseLrdLwr)
                                    {
                                        if (mmuCh.byAccess == 2)
                                        {
                                            cmdType = CyclicDataCmdType.CmdTypeLWR;
                                        }
                                        else
                                        {
                                            cmdType = CyclicDataCmdType.CmdTypeLRD;
                                        }
                                    }
                                    else
                                    {
                                        cmdType = CyclicDataCmdType.CmdTypeLRW;
                                    }

                                    // One cyclic entry per command type per slave. The first FMMU
                                    // of a type sets its start byte (rounded up from bits), its
                                    // logical address and its start bit.
                                    EthercatCyclicData cyclicData = null;
                                    foreach (EthercatCyclicData cyclicTmp in data.liCyclicCmds)
                                    {
                                        if (cyclicTmp.cmdType == cmdType)
                                        {
                                            cyclicData = cyclicTmp;
                                        }
                                    }
                                    if (cyclicData == null)
                                    {
                                        cyclicData = new EthercatCyclicData();
                                        cyclicData.cmdType = cmdType;
                                        cyclicData.uiStartOffset = (uint)(iStartOffset + 7) / 8;
                                        cyclicData.uiStartAddress = uiGlobStartAdr;
                                        cyclicData.uiStartBit = byStartBit;
                                        data.liCyclicCmds.Add(cyclicData);
                                    }

                                    // An FMMU on a sync manager of type 5 leaves the end offset
                                    // and direction flags unset.
                                    bool bSkipOffset = false;
                                    if (collSyncChannel != null)
                                    {
                                        foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                                        {
                                            if (sChTmp.uiPhysStartAdr == mmuCh.uiPhysStartAdr && sChTmp.byType == 5)
                                            {
                                                bSkipOffset = true;
                                            }
                                        }
                                    }
                                    if (!bSkipOffset)
                                    {
                                        // End byte, rounded up from the end bit offset;
                                        // ExportAllSlaves uses its difference to the start byte as
                                        // the frame size.
                                        cyclicData.uiOffset = (uint)(iEndOffset + 7) / 8;
                                        if (mmuCh.byAccess == 2)
                                        {
                                            cyclicData.bHasOutputs = true;
                                        }
                                        else
                                        {
                                            cyclicData.bHasInputs = true;
                                        }
                                    }
                                }
                            }
                        }
                        iFmmu++;
                    }
                }

                // cyclic commands for process data without fmmu
                if (collSyncChannel != null)
                {
                    // Slaves that have input or output sync managers but no matching FMMU get
                    // NPRD/NPWR cyclic commands on the sync manager address with Cnt 1, placed at
                    // byte offsets counted from the current shared offsets.
                    int iInputOffs = _iInputOffset;
                    int iOutputOffs = _iOutputOffset;
                    foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                    {
                        if (sChTmp.byType == (int)MailboxTypes.SMT_INPUT && !bInputFmmuSet)
                        {
                            List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState>();
                            states.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.OP);
                            states.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.SAFEOP);
                            int iByteOffs = iInputOffs / 8;
                            iInputOffs += (int)sChTmp.uiLength * 8;
                            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cyclicCmd = FillCycleFrameCmd(states, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, (int)sChTmp.uiPhysStartAdr, (int)sChTmp.uiLength, "cyclic cmd", 1, iByteOffs, iByteOffs);
                            data.liAdditionalCyclicCmds.Add(cyclicCmd);
                        }
                        if (sChTmp.byType == (int)MailboxTypes.SMT_OUTPUT && !bOutputFmmuSet)
                        {
                            List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState>();
                            states.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.OP);
                            states.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.SAFEOP);
                            int iByteOffs = iOutputOffs / 8;
                            iOutputOffs += (int)sChTmp.uiLength * 8;
                            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cyclicCmd = FillCycleFrameCmd(states, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, (int)sChTmp.uiPhysStartAdr, (int)sChTmp.uiLength, "cyclic cmd", 1, iByteOffs, iByteOffs);
                            data.liAdditionalCyclicCmds.Add(cyclicCmd);
                        }
                    }
                }

                // watchdog settings
                if (bSetPdiDivider)
                {
                    // Watchdog registers are written on IP as 16-bit little-endian values.
                    byDataSend = new byte[2];
                    byDataSend[0] = (byte)(iPdiDivider & 0xFF);
                    byDataSend[1] = (byte)((iPdiDivider >> 8) & 0xFF);
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0400/*1024*/, byDataSend, "set PDI divider", false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);
                }
                if (bSetPdiWatchdog)
                {
                    byDataSend = new byte[2];
                    byDataSend[0] = (byte)(iPdiWatchdog & 0xFF);
                    byDataSend[1] = (byte)((iPdiWatchdog >> 8) & 0xFF);
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0410/*1040*/, byDataSend, "set PDI watchdog", false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);
                }
                if (bSetSmWatchdog)
                {
                    byDataSend = new byte[2];
                    byDataSend[0] = (byte)(iSmWatchdog & 0xFF);
                    byDataSend[1] = (byte)((iSmWatchdog >> 8) & 0xFF);
                    cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0420/*1056*/, byDataSend, "set SM watchdog", false, 1, iRetries);
                    data.initcommands.Add(cmdSlave);
                }

                // bootstrap sync managers
                if (data.mailbox != null && data.byEEprom != null && data.byEEprom.Length >= 8)
                {
                    // Boot-mode sync managers are set only on IB and reuse the EEPROM bootstrap
                    // bytes as start and length. The master-write channel gets bytes 4-7 and the
                    // master-read one bytes 0-3, matching the bootstrap mailbox assignment above.
                    List<EtherCATConfig.TransitionType> liOrdersBoot = new List<EtherCATConfig.TransitionType>();
                    liOrdersBoot.Add(EtherCATConfig.TransitionType.IB);
                    string stBootComment = String.Empty;
                    if (collSyncChannel != null)
                    {
                        iSMCount = 0;
                        foreach (ETCStructSyncChannel sChTmp in collSyncChannel)
                        {
                            bool bSetBootSm = false;
                            switch (sChTmp.byType)
                            {
                                case (int)MailboxTypes.SMT_MBXWRITE:
                                    bSetBootSm = true;
                                    stBootComment = String.Format("set sm {0} (bootstrap in)", iSMCount);
                                    byDataSend = new byte[8];
                                    byDataSend[0] = data.byEEprom[4];
                                    byDataSend[1] = data.byEEprom[5];
                                    byDataSend[2] = data.byEEprom[6];
                                    byDataSend[3] = data.byEEprom[7];
                                    byDataSend[4] = sChTmp.byFlagTypeDir;
                                    byDataSend[5] = sChTmp.byFlagEvent;
                                    if (sChTmp.uiLength > 0)
                                    {
                                        byDataSend[6] = sChTmp.byFlagCtrl;
                                    }
                                    else
                                    {
                                        byDataSend[6] = 0;
                                    }
                                    byDataSend[7] = 0;
                                    break;
                                case (int)MailboxTypes.SMT_MBXREAD:
                                    bSetBootSm = true;
                                    stBootComment = String.Format("set sm {0} (bootstrap out)", iSMCount);
                                    byDataSend = new byte[8];
                                    byDataSend[0] = data.byEEprom[0];
                                    byDataSend[1] = data.byEEprom[1];
                                    byDataSend[2] = data.byEEprom[2];
                                    byDataSend[3] = data.byEEprom[3];
                                    byDataSend[4] = sChTmp.byFlagTypeDir;
                                    byDataSend[5] = sChTmp.byFlagEvent;
                                    if (sChTmp.uiLength > 0)
                                    {
                                        byDataSend[6] = sChTmp.byFlagCtrl;
                                    }
                                    else
                                    {
                                        byDataSend[6] = 0;
                                    }
                                    byDataSend[7] = 0;
                                    break;
                            }
                            if (bSetBootSm)
                            {
                                cmdSlave = FillEcatCmd(liOrdersBoot, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0800 + iSMCount * 8, byDataSend, stBootComment, false, 1, iRetries);
                                data.initcommands.Add(cmdSlave);
                            }
                            iSMCount++;
                        }
                    }
                }

                // assign EEPROM to PDI
                byZaro = new byte[1] { 0x01 };
                // Gives the EEPROM to the slave's PDI with value 1 on IP and IB.
                cmdSlave = FillEcatCmd(liOrders7, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0500/*1280*/, byZaro, "assign EEProm to PDI", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, 3);
                data.initcommands.Add(cmdSlave);

                // When the device description asks for it, the EEPROM goes back to EtherCAT on
                // transitions back to INIT.
                if (xfh.AssignToPdi())
                {
                    List<EtherCATConfig.TransitionType> liOrders9 = new List<EtherCATConfig.TransitionType>();
                    liOrders9.Add(EtherCATConfig.TransitionType.PI);
                    liOrders9.Add(EtherCATConfig.TransitionType.SI);
                    liOrders9.Add(EtherCATConfig.TransitionType.OI);
                    byZaro = new byte[1] { 0x00 };
                    cmdSlave = FillEcatCmd(liOrders9, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0500/*1280*/, byZaro, "assign EEPROM back to ECAT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, 3);
                    data.initcommands.Add(cmdSlave);
                }

                byZaro = new byte[1] { 0x00 };
                List<EtherCATConfig.TransitionType> liOrdersInit = new List<EtherCATConfig.TransitionType>();
                liOrdersInit.Add(EtherCATConfig.TransitionType.II);
                // This command uses the raw auto-increment address instead of the converted iAdr
                // and has no Cnt.
                cmdSlave = FillEcatCmd(liOrdersInit, EtherCATExportXML.ECatCommands.CMD_APWR, data.iAutoIncAddr, 0x0500/*1280*/, byZaro, "assign EEPROM back to ECAT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 3);
                data.initcommands.Add(cmdSlave);

                byDataSend = new byte[2] { 0x02, 0x00 };
                // PREOP is requested again on IP, with 300 retries.
                cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0120/*288*/, byDataSend, "set device state to preop", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, 300);
                data.initcommands.Add(cmdSlave);

                // LookForDeviceState
                byDataReceive = new byte[6] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byValidate = new byte[6] { 0x02, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byValidateMask = new byte[6] { 0x0F, 0x00, 0x00, 0x00, 0x00, 0x00 };
                // PREOP (2) is checked with mask 0x0F on SP and OP. The IP check that follows uses
                // mask 0x1F, which also covers the error indication bit, so a slave reporting an
                // error fails that validation.
                cmdSlave = FillEcatCmd(liOrders2, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutInitToPreOp, "check device state for preop", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                data.initcommands.Add(cmdSlave);

                // ethercat preop echo
                byValidateMask = new byte[] { 0x1f, 0x00, 0x00, 0x00, 0x00, 0x00 };

                cmdSlave = FillEcatCmd(liOrders8, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutInitToPreOp, "check device state for preop", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                data.initcommands.Add(cmdSlave);

                // Bootstrap get from PDI
                if (!xfh.AssignToPdi())
                {
                    // Without PDI assignment, the EEPROM is returned to EtherCAT on IP and BI.
                    byZaro = new byte[1] { 0x00 };
                    List<EtherCATConfig.TransitionType> liOrders9 = new List<EtherCATConfig.TransitionType>();
                    liOrders9.Add(EtherCATConfig.TransitionType.IP);
                    liOrders9.Add(EtherCATConfig.TransitionType.BI);
                    cmdSlave = FillEcatCmd(liOrders9, EtherCATExportXML.ECatCommands.CMD_APWR, data.iAutoIncAddr, 0x0500/*1280*/, byZaro, "assign EEPROM back to ECAT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                    data.initcommands.Add(cmdSlave);
                }

                // start bootstrap
                List<EtherCATConfig.TransitionType> liOrders10 = new List<EtherCATConfig.TransitionType>();
                liOrders10.Add(EtherCATConfig.TransitionType.IB);

                byDataSend = new byte[2] { 0x13, 0x00 };
                // BOOT is state 3; it is requested and checked on IB only.
                cmdSlave = FillEcatCmd(liOrders10, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0120/*288*/, byDataSend, "set device state to BOOT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                byDataReceive = new byte[6] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byValidate = new byte[6] { 0x03, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byValidateMask = new byte[6] { 0x1F, 0x00, 0x00, 0x00, 0x00, 0x00 };

                cmdSlave = FillEcatCmd(liOrders10, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutInitToPreOp, "check device state to BOOT", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                // SafeOp
                List<EtherCATConfig.TransitionType> liOrders11 = new List<EtherCATConfig.TransitionType>();
                liOrders11.Add(EtherCATConfig.TransitionType.OS);

                byDataSend = new byte[2] { 0x04, 0x00 };
                // SAFEOP is requested on OS and PS. The PS check uses the PREOP-to-OP timeout and
                // the OS check the back-to-SAFEOP timeout.
                cmdSlave = FillEcatCmd(liOrders11, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0120/*288*/, byDataSend, "set device state to SAFEOP", EtherCATConfig.ECatCmdTypeRequires.cycle, false , iRetries);
                data.initcommands.Add(cmdSlave);
                // ethercat safeop echo
                cmdSlave = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0120/*288*/, byDataSend, "set device state to SAFEOP", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                byDataReceive = new byte[6] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byValidate = new byte[6] { 0x04, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byValidateMask = new byte[6] { 0x1F, 0x00, 0x00, 0x00, 0x00, 0x00 };
                cmdSlave = FillEcatCmd(liOrders, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutPreOpToOp, "check device state for SAFEOP", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);
                cmdSlave = FillEcatCmd(liOrders11, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, 0x130/*304*/, byDataReceive, byValidate, byValidateMask, iTimeoutBackToSafeOp, "check device state for SAFEOP", EtherCATConfig.ECatCmdTypeRequires.cycle, false, iRetries);
                data.initcommands.Add(cmdSlave);

                // OP
                List<EtherCATConfig.TransitionType> liOrders12 = new List<EtherCATConfig.TransitionType>();
                liOrders12.Add(EtherCATConfig.TransitionType.SO);

                Byte[] bytDataSend = new byte[] { 0x08, 0x00 };
                // OP is requested and checked on SO.
                cmdSlave = FillEcatCmd(liOrders12, EtherCATExportXML.ECatCommands.CMD_NPWR, data.iPhysAddr, 0x0120/*288*/, bytDataSend, "set device state to OP", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                Byte[] bytDataReceive = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                Byte[] byteValidate = new byte[] { 0x08, 0x00, 0x00, 0x00, 0x00, 0x00 };
                Byte[] byteValidateMask = new byte[] { 0x1F, 0x00, 0x00, 0x00, 0x00, 0x00 };

                cmdSlave = FillEcatCmd(liOrders12, EtherCATExportXML.ECatCommands.CMD_NPRD, data.iPhysAddr, 0x130/*304*/, bytDataReceive, byteValidate, byteValidateMask, iTimeoutPreOpToOp, "check device state to OP", EtherCATConfig.ECatCmdTypeRequires.cycle, false, 1, iRetries);
                data.initcommands.Add(cmdSlave);

                // The shared offsets are set to just after this slave's counted bits, which
                // replaces the FMMU section's advances. With a shared LRW image, both are then
                // raised to the larger value.
                _iInputOffset = iNextInputOffset;
                _iOutputOffset = iNextOutputOffset;

                if (_bAutoConfig && _bMasterUseLRW && !bUseLrdLwr)
                {
                    if (_iInputOffset > _iOutputOffset)
                    {
                        _iOutputOffset = _iInputOffset;
                    }
                    else
                    {
                        _iInputOffset = _iOutputOffset;
                    }
                }

                // Only fully processed slaves reach this point, so the new entry's index is
                // _iNumerOfSlaves - 1.
                _arrSlaveData.Add(data);
            }
        }

        /// <summary>
        /// Function for creating a SoE init command.
        /// </summary>
        /// <param name="iIdn">IDN of the parameter</param>
        /// <param name="iDrvNo">drive number</param>
        /// <param name="iSize">size in bits</param>
        /// <param name="stName">Comment</param>
        /// <param name="stValue">value or comma separated list of byte values</param>
        /// <param name="iTimeout">timeout</param>
        /// <param name="stTransition">transition of the command</param>
        /// <param name="bIsList">true, if the value is a list of bytes</param>
        /// <returns>created command</returns>
        private EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmd AddIdnCmd(int iIdn, int iDrvNo, int iSize, string stName, string stValue, int iTimeout, string stTransition, bool bIsList)
        {
            // Every call builds a SoE write command with opcode 3, elements 64 and attribute 0.
            EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmd tmpSdotmp = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmd();
            tmpSdotmp.IDN = iIdn;
            tmpSdotmp.Comment = stName;
            tmpSdotmp.Timeout = iTimeout;
            tmpSdotmp.OpCode = 3;
            tmpSdotmp.DriveNo = iDrvNo;
            tmpSdotmp.Elements = 64;
            tmpSdotmp.Attribute = 0;


            // Data buffer of iSize / 8 bytes. List values are converted item by item into
            // consecutive bytes. Scalar values are written little-endian and cut to the buffer
            // size, e.g. "7" with 16 bits gives 07 00. Text that does not parse as ulong leaves
            // all bytes at 0.
            int iMax = iSize / 8;
            byte[] byData = new byte[iMax];

            if (bIsList)
            {
                IConverterFromIEC ifec = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

                char[] charSeparator = new char[] { ',', };
                string[] result = stValue.Split(charSeparator);
                for (int i = 0; i < result.Length; i++)
                {
                    ConvertHelper.ConvertToByte(ifec, result[i], out byData[i]);
                }

            }
            else
            {
                if (ulong.TryParse(stValue, out ulong uiVal))
                {
                    for (int z = 0; z < iMax; z++)
                    {
                        byData[z] = (byte)(uiVal & 0xFF);
                        uiVal = uiVal >> 8;
                    }
                }
            }
            tmpSdotmp.Data = byData;

            // The transition text maps to SO, SP, OP or OS; anything else, including an empty
            // string, becomes PS.
            var transitions  = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition[]
            {
                stTransition == "SO"  ? EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition.SO :
                stTransition == "SP"  ? EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition.SP :
                stTransition == "OP"  ? EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition.OP :
                stTransition == "OS"  ? EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition.OS :
                                        EtherCATConfig.EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition.PS
            };
            tmpSdotmp.Transition = transitions;

            return tmpSdotmp;
        }

        /// <summary>
        /// Gets all settings of all slaves.
        /// </summary>
        /// <param name="master">The used Ethercat master.</param>
        /// <param name="iLastSlave">The last slave.</param>
        private void GetAllSlaveSettings(IDeviceObject master, int iLastSlave)
        {
            // Uses the last parent-role connector of the master; without one, no slaves are
            // collected.
            IConnector connMaster = null;

            // get first connector...
            foreach (IConnector conn in master.Connectors)
            {
                if (conn.ConnectorRole == ConnectorRole.Parent)
                {
                    connMaster = conn;
                }
            }

            // no device available
            if (connMaster == null)
            {
                return;
            }

            IIoModuleIterator moduleIt = (connMaster as IConnector5).CreateModuleIterator();

            // Depth-first walk over the module tree, with depth starting at 1 in an array of 100
            // levels. iLast holds, for each depth, the index of the last slave found on the
            // current path, and a child level starts with its parent's value. So each slave's
            // predecessor is the previous slave on the same branch, or for the first slave below a
            // node, the last slave above it.
            if (moduleIt.MoveToFirstChild())
            {
                // find map entry for length first module must be master
                int iPos = 1;
                int[] iLast = new int[100];
                iLast[iPos] = -1;
                int iLastSlavePort = -1;
                do
                {
                    if (moduleIt.Current.IsConnector)
                    {
                        // get current connector
                        IConnector connCur = moduleIt.Current.CreateEditorHelper().GetConnector(false);

                        // found a slave with an product ID != 0?
                        if (connCur.ModuleType.Equals(ETCConstants.SLAVE_TYPE) &&
                            connCur.HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE) &&
                            connCur.HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value != "0")
                        {
                            // Only slave-type connectors with a product code other than "0" are
                            // processed; afterwards the current level points at the newest slave.
                            // If GetSlaveSettings skipped the slave, _iNumerOfSlaves - 1 still
                            // names the previous one.
                            GetSlaveSettings(connCur.GetDeviceObject(), iLast[iPos], iLastSlavePort);
                            iLast[iPos] = _iNumerOfSlaves - 1;
                            iLastSlavePort = -1;        // Setting the port back to unknown
                        }

                        // Parent-module connectors carry the port number through which the next
                        // slave is attached; the port is reset to -1 after each slave.
                        if (connCur.ModuleType.Equals(ETCConstants.MODULE_TYPE_PARENT))
                        {
                            if (connCur.HostParameterSet.Contains(ETCConstants.ETC_PORTNUMBER))
                            {
                                string stVal = connCur.HostParameterSet.GetParameter(ETCConstants.ETC_PORTNUMBER).Value;
                                if (!String.IsNullOrEmpty(stVal))
                                {
                                    Int32.TryParse(stVal, out iLastSlavePort);
                                }
                            }
                        }
                    }

                    // try to get first child, if any
                    if (moduleIt.MoveToFirstChild())
                    {
                        iPos++;
                        iLast[iPos] = iLast[iPos - 1];
                    }
                    else
                    {
                        // Climbs up until a sibling exists; reaching depth 0 ends the loop.
                        while (!moduleIt.MoveToNextSibling() && iPos > 0)
                        {
                            moduleIt.MoveToParent();
                            iPos--;
                        }
                    }
                } while (iPos > 0);
            }
        }

        /// <summary>
        /// Exports all slaves.
        /// </summary>
        /// <param name="config">The configuration element.</param>
        private void ExportAllSlaves(EtherCATConfig.EtherCATConfigConfig config)
        {
            // Turns the collected slave data into slave entries, the process image and cyclic
            // frames, reading _arrSlaveData and the offsets and flags left by GetSlaveSettings and
            // GenerateFSoECopyInfos.
            config.Slave = new EtherCATConfig.EtherCATConfigConfigSlave[_iNumerOfSlaves];

            int iProcImInStart = 0;
            int iProcImIn = 0;
            int iProcImInBit = 0;
            int iProcImOutStart = 0;
            int iProcImOut = 0;
            int iProcImOutBit = 0;
            int i, j;

            // Totals the variables, so the process image arrays can be sized before they are
            // filled in slave order.
            for (int iS = 0; iS < _iNumerOfSlaves; iS++)
            {
                EthercatSlaveData ecd = (EthercatSlaveData)_arrSlaveData[iS];
                iProcImIn += ecd.Inputs.Count;
                iProcImOut += ecd.Outputs.Count;
            }

            // After collection the shared offsets point past the last slave, so they give the used
            // image size in bits.
            int iInputOffset = _iInputOffset;
            iProcImOutStart = _iOutputOffset;


            // Frame overhead of 20 bytes plus CYC_FRM_OFFSET, and 8 more bytes with DC.
            int iFrameOffset = CYC_FRM_OFFSET + 20;

            if (_bDCEnable)
            {
                iFrameOffset += 8;
            }

            int imagebytesize = 0;
            int imagebytecalc;
            // The image byte size is the larger of the input and output bit ends, rounded up to
            // bytes, plus the overhead: 100 input bits and 40 output bits give 13 + 20 = 33. Input
            // and output images both get this size.
            imagebytecalc = (iInputOffset + iProcImInBit + iProcImInStart + 7) / 8 + iFrameOffset;
            if (imagebytecalc > imagebytesize)
            {
                imagebytesize = imagebytecalc;
            }

            imagebytecalc = (iProcImOutStart + iProcImOutBit + 7) / 8 + iFrameOffset;
            if (imagebytecalc > imagebytesize)
            {
                imagebytesize = imagebytecalc;
            }

            int foffbitsize = 0;
            // Sizing pass: in manual mode, the lengths of logical areas shared between slaves are
            // added to the image size.
            ConfigCC(false, null, ref foffbitsize, ref imagebytesize);

            if (_iNumerOfSlaves > 0)
            {
                EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd normalCmd;
                int iImageOff = CYC_FRM_OFFSET;

                List<EtherCATConfig.EtherCATConfigConfigCyclicFrame> frames = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrame>();

                config.Cyclic = new EtherCATConfig.EtherCATConfigConfigCyclic[1];
                config.Cyclic[0] = new EtherCATConfig.EtherCATConfigConfigCyclic();

                List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> orderStates = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState>();
                orderStates.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.OP);
                orderStates.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.SAFEOP);

                List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> orderStates2;

                // The process image and logical frames are built only when at least one variable
                // exists.
                bool bPIMUsed = (iProcImIn > 0 || iProcImOut > 0);

                if (bPIMUsed)
                {
                    config.ProcessImage = new EtherCATConfig.EtherCATConfigConfigProcessImage();

                    if (iProcImIn > 0)
                    {
                        config.ProcessImage.Inputs = new EtherCATConfig.EtherCATConfigConfigProcessImageInputs();
                        config.ProcessImage.Inputs.Variable = new EtherCATConfig.VariableType[iProcImIn];
                        config.ProcessImage.Inputs.ByteSize = imagebytesize;
                    }
                    else
                    {
                        config.ProcessImage.Inputs = new EtherCATConfig.EtherCATConfigConfigProcessImageInputs();
                        config.ProcessImage.Inputs.ByteSize = 0;
                    }
                    if (iProcImOut > 0)
                    {
                        config.ProcessImage.Outputs = new EtherCATConfig.EtherCATConfigConfigProcessImageOutputs();
                        config.ProcessImage.Outputs.Variable = new EtherCATConfig.VariableType[iProcImOut];
                        config.ProcessImage.Outputs.ByteSize = imagebytesize;
                    }
                    else
                    {
                        config.ProcessImage.Outputs = new EtherCATConfig.EtherCATConfigConfigProcessImageOutputs();
                        config.ProcessImage.Outputs.ByteSize = 0;
                    }

                    // Groups each slave's cyclic entries by command type. A frame starts at the
                    // first entry's logical address and start byte, and its size grows to the
                    // latest entry's end byte. A new frame of the same type starts when the span
                    // exceeds ECAT_MAX_PACKET_SIZE or the next logical address lies more than one
                    // byte past the frame end. The search keeps the last matching frame, so
                    // entries always extend the newest frame of their type.
                    List<EthercatCyclicFrame> mainFrames = new List<EthercatCyclicFrame>();
                    for (i = 0; i < _iNumerOfSlaves; i++)
                    {
                        foreach (EthercatCyclicData cuCmd in ((EthercatSlaveData)_arrSlaveData[i]).liCyclicCmds)
                        {
                            EthercatCyclicFrame frame = null;
                            foreach (EthercatCyclicFrame optimizedFrame in mainFrames)
                            {
                                if (optimizedFrame.cmdType == cuCmd.cmdType)
                                {
                                    frame = optimizedFrame;
                                }
                            }

                            if (frame == null)
                            {
                                frame = new EthercatCyclicFrame();
                                frame.cmdType = cuCmd.cmdType;
                                mainFrames.Add(frame);
                            }

                            if (frame.uiStartAddress == 0)
                            {
                                frame.uiStartAddress = cuCmd.uiStartAddress;
                                frame.uiOffset = cuCmd.uiStartOffset;
                            }

                            uint uiEndAddress = frame.uiStartAddress + frame.uiByteSize;
                            uint uiSize = cuCmd.uiOffset - frame.uiOffset;
                            if ((uiSize > ECAT_MAX_PACKET_SIZE) || (uiEndAddress + 1 < cuCmd.uiStartAddress))
                            {
                                frame = new EthercatCyclicFrame();
                                frame.cmdType = cuCmd.cmdType;
                                mainFrames.Add(frame);
                                frame.uiStartAddress = cuCmd.uiStartAddress;
                                frame.uiOffset = cuCmd.uiStartOffset;
                                frame.uiByteSize = 1;
                            }
                            else
                            {
                                frame.uiByteSize = uiSize;
                            }
                            // Expected working counter: under LRW, 2 for a writing and 1 for a
                            // reading slave, so a slave with both adds 3; LRD and LWR add 1 per
                            // entry.
                            if (frame.cmdType == CyclicDataCmdType.CmdTypeLRW)
                            {
                                if (cuCmd.bHasOutputs)
                                {
                                    frame.uiExpectedWorkingCounter += 2;
                                }
                                if (cuCmd.bHasInputs)
                                {
                                    frame.uiExpectedWorkingCounter += 1;
                                }
                            }
                            else
                            {
                                frame.uiExpectedWorkingCounter += 1;
                            }

                            // Copy infos merge into the frame. One that continues an existing
                            // entry on both sides extends it: destination 10 and source 40 with 16
                            // bits end at 12 and 42, so an entry at 12/42 with 8 bits turns it
                            // into 24 bits. All others are added as copies.
                            if(cuCmd.liCopyInfos.Count > 0)
                            {
                                foreach(EthercatCopyInfo info in cuCmd.liCopyInfos)
                                {
                                    bool bFound = false;
                                    foreach(EthercatCopyInfo infoTmp in frame.liCopyInfos)
                                    {
                                        uint uiInfoDstEnd = infoTmp.uiDstOffset + (infoTmp.uiBitSize / 8);
                                        uint uiInfoSrcEnd = infoTmp.uiSrcOffset + (infoTmp.uiBitSize / 8);

                                        if(info.uiDstOffset == uiInfoDstEnd && info.uiSrcOffset == uiInfoSrcEnd)
                                        {
                                            infoTmp.uiBitSize += info.uiBitSize;
                                            bFound = true;
                                        }
                                    }

                                    if(!bFound)
                                    {
                                        // Add to stack
                                        EthercatCopyInfo newInfo = new EthercatCopyInfo();
                                        newInfo.uiBitSize = info.uiBitSize;
                                        newInfo.uiDstOffset = info.uiDstOffset;
                                        newInfo.uiSrcOffset = info.uiSrcOffset;
                                        frame.liCopyInfos.Add(newInfo);
                                    }
                                }
                            }
                        }
                    }

                    // Each logical frame becomes a cyclic command at image offset iImageOff plus
                    // its start byte; iImageOff then moves past the furthest end.
                    int iFinalOffset = 0;
                    foreach (EthercatCyclicFrame frame in mainFrames)
                    {
                        EtherCATExportXML.ECatCommands eCmd = EtherCATExportXML.ECatCommands.CMD_NOP;
                        switch (frame.cmdType)
                        {
                            case CyclicDataCmdType.CmdTypeLRD:
                                eCmd = EtherCATExportXML.ECatCommands.CMD_LRD;
                                break;
                            case CyclicDataCmdType.CmdTypeLRW:
                                eCmd = EtherCATExportXML.ECatCommands.CMD_LRW;
                                break;
                            case CyclicDataCmdType.CmdTypeLWR:
                                eCmd = EtherCATExportXML.ECatCommands.CMD_LWR;
                                break;
                            default:
                                break;
                        }

                        int iOffset = iImageOff + (int)frame.uiOffset;
                        normalCmd = FillCycleFrameCmd(orderStates, eCmd, frame.uiStartAddress, (int)frame.uiByteSize, "cyclic cmd", (int)frame.uiExpectedWorkingCounter, iOffset, iOffset, frame.liCopyInfos);
                        AddCyclicCmd(normalCmd, frames);
                        if ((iOffset + frame.uiByteSize) > iFinalOffset)
                        {
                            iFinalOffset = (int)(iOffset + frame.uiByteSize);
                        }
                    }
                    iImageOff += iFinalOffset;
                }



                //Add Slave Cyclic commands
                for (int iS = 0; iS < _iNumerOfSlaves; iS++)
                {
                    // Per-slave commands for sync managers without FMMU are packed after the
                    // logical commands.
                    EthercatSlaveData ecd = (EthercatSlaveData)_arrSlaveData[iS];
                    if (ecd.liAdditionalCyclicCmds.Count > 0)
                    {
                        foreach (EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd cmd in ecd.liAdditionalCyclicCmds)
                        {
                            AddCyclicCmd(cmd, frames);
                        }
                    }
                }

                // Filling pass for the shared logical areas, which advances iImageOff by their
                // lengths.
                ConfigCC(true, frames, ref iImageOff, ref foffbitsize);

                orderStates2 = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState>();
                orderStates2.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.OP);
                orderStates2.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.SAFEOP);
                orderStates2.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.PREOP);

                // Broadcast state read of 2 bytes whose working counter equals the slave count; it
                // is also active in PREOP.
                normalCmd = FillCycleFrameCmd(orderStates2, EtherCATExportXML.ECatCommands.CMD_BRD, 0x0000, 0x0130/*304*/, 2, "cyclic cmd", _iNumerOfSlaves, iImageOff, iImageOff);
                AddCyclicCmd(normalCmd, frames);
                iImageOff += 2;

                if (_bDCEnable)
                {
                    // With DC: a 4-byte NOP on 0x0900 and an 8-byte ARMW of system time on the
                    // first DC slave's auto-increment address, or 0 if no slave matched.
                    normalCmd = FillCycleFrameCmd(orderStates2, EtherCATExportXML.ECatCommands.CMD_NOP, 0x0000, 0x0900/*2304*/, 4, "cyclic cmd", iImageOff, iImageOff);
                    AddCyclicCmd(normalCmd, frames);
                    iImageOff += 4;

                    int iAutoIncAddr = 0;
                    for (int iS = 0; iS < _iNumerOfSlaves; iS++)
                    {
                        EthercatSlaveData ecd = (EthercatSlaveData)_arrSlaveData[iS];
                        if (ecd.bDCEnable)
                        {
                            iAutoIncAddr = ecd.iAutoIncAddr;
                            if (iAutoIncAddr < 0)
                            {
                                iAutoIncAddr = 0x10000 + iAutoIncAddr;
                            }
                            break;
                        }
                    }

                    normalCmd = FillCycleFrameCmd(orderStates2, EtherCATExportXML.ECatCommands.CMD_ARMW, iAutoIncAddr, 0x0910/*2320*/, 8, "cyclic cmd", iImageOff, iImageOff);
                    AddCyclicCmd(normalCmd, frames);
                    iImageOff += 8;
                }

                if (_iMailboxOffset > 0)
                {
                    // The mailbox-state LRD reads all state bits rounded up to bytes (10 bits give
                    // 2 bytes), with one working counter per mailbox-state slave.
                    normalCmd = FillCycleFrameCmd(orderStates2, EtherCATExportXML.ECatCommands.CMD_LRD, _uiImageMailboxStartAddress, (_iMailboxOffset + 7) / 8, "cyclic cmd", _iNumberMailboxFMMUSlaves, iImageOff, iImageOff, null);
                    AddCyclicCmd(normalCmd, frames);
                    iImageOff += (_iMailboxOffset + 7) / 8;
                }

                if(_uiSyncWindowMonitoring > 0)
                {
                    
                    // Sync window monitoring: a 4-byte broadcast read in OP and SAFEOP only.
                    normalCmd = FillCycleFrameCmd(orderStates, EtherCATExportXML.ECatCommands.CMD_BRD, 0x0000, 0x092C/*2348*/, 4, "cyclic cmd", iImageOff, iImageOff);
                    AddCyclicCmd(normalCmd, frames);
                    iImageOff += 4;
                }

                config.Cyclic[0].Frame = new EtherCATConfig.EtherCATConfigConfigCyclicFrame[frames.Count];
                for (int iFrame = 0; iFrame < frames.Count; iFrame++)
                {
                    config.Cyclic[0].Frame[iFrame] = frames[iFrame];
                }
            }

            // Second pass: writes slave entries and process image variables in collected order;
            // iInputs and iOutputs index into the arrays sized by the totals above.
            int iInputs = 0;
            int iOutputs = 0;
            int iOutputImageOffset = 0;
            for (int iSlave = 0; iSlave < _iNumerOfSlaves; iSlave++)
            {
                EthercatSlaveData ecd = (EthercatSlaveData)_arrSlaveData[iSlave];
                config.Slave[iSlave] = new EtherCATConfig.EtherCATConfigConfigSlave();
                EtherCATConfig.EtherCATConfigConfigSlave slaveCurrent = config.Slave[iSlave];
                slaveCurrent.Info = new EtherCATConfig.EtherCATConfigConfigSlaveInfo();
                slaveCurrent.Info.Name = ecd.stName;                    // The name
                slaveCurrent.Info.VendorId = ecd.iVendorID;             // The Vendor Id
                slaveCurrent.Info.ProductCode = ecd.iProductCode;       // The Product Code
                slaveCurrent.Info.RevisionNo = ecd.iRevisionNo;         // The revision number
                slaveCurrent.Info.SerialNo = ecd.iSerialNo;             // The serial number
                slaveCurrent.Info.PhysAddr = ecd.iPhysAddr;             // The physical address

                // The auto-increment address is written as unsigned 16-bit, so -1 becomes 65535.
                int autoInc = ecd.iAutoIncAddr;
                if (autoInc < 0)
                {
                    autoInc = 65536 + autoInc;
                }
                slaveCurrent.Info.AutoIncAddr = autoInc;
                slaveCurrent.Info.Physics = ecd.stPhysics;              // physic

                if (ecd.processdata != null)
                {
                    slaveCurrent.ProcessData = ecd.processdata;

                    // offset to slave specific part
                    if (ecd.processdata.Send != null)
                        ecd.processdata.Send[0].BitStart += iOutputImageOffset;
                }

                if (ecd.mailbox != null)
                {
                    slaveCurrent.Mailbox = ecd.mailbox;
                }

                // Variables are written only for slaves that produced entries, and in that case
                // the process image was created above.
                if (ecd.Inputs.Count > 0)
                {
                    for (int k = 0; k < ecd.Inputs.Count; k++)
                    {
                        config.ProcessImage.Inputs.Variable[iInputs] = new EtherCATConfig.VariableType();
                        config.ProcessImage.Inputs.Variable[iInputs].Name = ecd.Inputs[k].stName;
                        config.ProcessImage.Inputs.Variable[iInputs].DataType = ecd.Inputs[k].stDataType;
                        config.ProcessImage.Inputs.Variable[iInputs].BitOffs = ecd.Inputs[k].iBitOffs + PROCESS_IMAGE_FIRST_BIT_OFFSET;
                        config.ProcessImage.Inputs.Variable[iInputs].BitSize = ecd.Inputs[k].iBitSize;
                        iInputs++;
                    }
                }
                if (ecd.Outputs.Count > 0)
                {
                    for (int k = 0; k < ecd.Outputs.Count; k++)
                    {
                        config.ProcessImage.Outputs.Variable[iOutputs] = new EtherCATConfig.VariableType();
                        config.ProcessImage.Outputs.Variable[iOutputs].Name = ecd.Outputs[k].stName;
                        config.ProcessImage.Outputs.Variable[iOutputs].DataType = ecd.Outputs[k].stDataType;
                        config.ProcessImage.Outputs.Variable[iOutputs].BitOffs = ecd.Outputs[k].iBitOffs + iOutputImageOffset + PROCESS_IMAGE_FIRST_BIT_OFFSET;
                        config.ProcessImage.Outputs.Variable[iOutputs].BitSize = ecd.Outputs[k].iBitSize;
                        iOutputs++;
                    }
                }

                if (ecd.initcommands.Count > 0)
                {
                    slaveCurrent.InitCmds = new EtherCATConfig.ECatCmdType[ecd.initcommands.Count];
                    for (j = 0; j < ecd.initcommands.Count; j++)
                    {
                        slaveCurrent.InitCmds[j] = ecd.initcommands[j];
                    }
                }

                // DC values are scaled by 1000 as in the init commands; only the first DC slave in
                // order becomes reference clock.
                if (ecd.bDCEnable)
                {
                    slaveCurrent.DC = new EtherCATConfig.EtherCATConfigConfigSlaveDC();
                    slaveCurrent.DC.CycleTime0 = ecd.iSync0CycleTime * 1000;
                    slaveCurrent.DC.CycleTime1 = ecd.iCalculatedSync1CycleTime;
                    slaveCurrent.DC.ShiftTime = ecd.iSync0ShiftTime * 1000;
                    if (!_bReferenceClockSet)
                    {
                        _bReferenceClockSet = true;
                        slaveCurrent.DC.ReferenceClock = true;
                    }
                }

                // The first slave has no previous port. Every other slave takes the predecessor
                // recorded during the tree walk; a known port 2, 3 or 4 maps to B, C or D, and any
                // other value keeps B.
                if (iSlave > 0)
                {
                    int iPhysAddr = -1;
                    EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.B;
                    string stPort = ecd.stPhysics.Substring(0, 1);

                    if (ecd.iLastSlave >= 0 && ecd.iLastSlave < _arrSlaveData.Count)
                    {
                        EthercatSlaveData ecdLatestSlaveFound = (EthercatSlaveData)_arrSlaveData[ecd.iLastSlave];
                        iPhysAddr = ecdLatestSlaveFound.iPhysAddr;

                        if (ecd.iLastSlavePort >= 0)
                        {
                            switch (ecd.iLastSlavePort)
                            {
                                case 2:
                                    iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.B;
                                    break;
                                case 3:
                                    iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.C;
                                    break;
                                case 4:
                                    iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.D;
                                    break;
                            }
                        }
                        else
                        {
                            // try to find actual port number
                            string stLatestSlaveFoundPhysics = ecdLatestSlaveFound.stPhysics;
                            // Without a port number, the predecessor's physics string is searched
                            // from position 1 for this slave's first physics letter; positions 1,
                            // 2 and 3 map to B, C and D. If nothing matches, port B is kept with
                            // the predecessor's address.
                            for (int iTmp = 1; iTmp < stLatestSlaveFoundPhysics.Length; iTmp++)
                            {
                                if (stLatestSlaveFoundPhysics.Substring(iTmp, 1) == stPort)
                                {
                                    iPhysAddr = ecdLatestSlaveFound.iPhysAddr;
                                    switch (iTmp)
                                    {
                                        case 1:
                                            iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.B;
                                            break;
                                        case 2:
                                            iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.C;
                                            break;
                                        case 3:
                                            iPort = EtherCATConfig.EtherCATConfigConfigSlavePreviousPortPort.D;
                                            break;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // PreviousPort is written, marked as selected, whenever a predecessor exists.
                    if (iPhysAddr != -1)
                    {
                        slaveCurrent.PreviousPort = new EtherCATConfig.EtherCATConfigConfigSlavePreviousPort[1];
                        slaveCurrent.PreviousPort[0] = new EtherCATConfig.EtherCATConfigConfigSlavePreviousPort();
                        slaveCurrent.PreviousPort[0].Port = iPort;
                        slaveCurrent.PreviousPort[0].Selected = "1";
                        slaveCurrent.PreviousPort[0].PhysAddr = iPhysAddr;
                        slaveCurrent.PreviousPort[0].PhysAddrSpecified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Configures the scyclic configuration.
        /// </summary>
        /// <param name="bFillCyclicCmd">A value indication, if the cyclic command rge offset and size should be set.</param>
        /// <param name="frames">The frame configuration.</param>
        /// <param name="iOffset">The offset.</param>
        /// <param name="iByteSize">Ths even byte size.</param>
        private void ConfigCC(bool bFillCyclicCmd, List<EtherCATConfig.EtherCATConfigConfigCyclicFrame> frames, ref int iOffset, ref int iByteSize)
        {
            // Runs only in manual configuration. Each pair of slaves where an earlier slave's
            // input FMMU and a later slave's output FMMU use the same logical address and length
            // forms a shared area. In fill mode each area gets an LRW command at the running
            // offset, which then advances by the length; otherwise only the length is added to the
            // byte size. uiLastAddress skips an area whose address equals the one just handled.
            if (!_bAutoConfig)
            {
                uint uiLastAddress = 0;
                for (int iSrc = 0; iSrc < _iNumerOfSlaves; iSrc++)
                {
                    EthercatSlaveData ecdSrc = (EthercatSlaveData)_arrSlaveData[iSrc];
                    for (int iDst = iSrc + 1; iDst < _iNumerOfSlaves; iDst++)
                    {
                        EthercatSlaveData ecdDst = (EthercatSlaveData)_arrSlaveData[iDst];
                        foreach (ETCStructMMUChannel mmuSrc in ecdSrc.liFMMUS)
                        {
                            foreach (ETCStructMMUChannel mmuDst in ecdDst.liFMMUS)
                            {
                                if (mmuSrc.dwGlobStartAdr == mmuDst.dwGlobStartAdr && mmuSrc.uiLength == mmuDst.uiLength &&
                                    mmuSrc.dwGlobStartAdr != uiLastAddress)
                                {
                                    if (mmuSrc.byAccess == 1 && mmuDst.byAccess == 2)
                                    {
                                        if (bFillCyclicCmd)
                                        {
                                            List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState> states1 = new List<EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState>();
                                            states1.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.OP);
                                            states1.Add(EtherCATConfig.EtherCATConfigConfigCyclicFrameCmdState.SAFEOP);
                                            EtherCATConfig.EtherCATConfigConfigCyclicFrameCmd normalCmd = FillCycleFrameCmd(states1, EtherCATExportXML.ECatCommands.CMD_LRW, mmuSrc.dwGlobStartAdr, (int)mmuSrc.uiLength, "cyclic cmd", iOffset, iOffset);
                                            AddCyclicCmd(normalCmd, frames);
                                            iOffset += (int)mmuSrc.uiLength;
                                            uiLastAddress = mmuSrc.dwGlobStartAdr;
                                        }
                                        else
                                        {
                                            iByteSize += (int)mmuSrc.uiLength;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


        }
    }
}
