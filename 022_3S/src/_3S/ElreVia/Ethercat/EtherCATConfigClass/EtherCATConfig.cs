/*
 * An object model that XmlSerializer writes out as the configuration document. Each class is one
 * element, and each public field becomes a child element named after the field unless an attribute
 * says otherwise. An EtherCATConfig instance is the root. The export fills the tree from the root
 * down: Config holds the master, the slaves, the cyclic frames and the process image. Null
 * references and null arrays produce no element, while value-type fields are always written unless
 * a paired ...Specified flag governs them.
 */
using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATConfigClass
{
    // Serializer classes of the EtherCAT network configuration (ENI) file that the XML export
    // writes: the members the export fills. Element and attribute names are those of the file.

    [XmlRoot("EtherCATConfig", Namespace = "", IsNullable = false)]
    public class EtherCATConfig
    {
        /// <summary>
        /// Because XmlRoot sets an empty namespace, the document has no XML namespace and every
        /// element carries its bare name.
        /// </summary>
        public EtherCATConfigConfig Config;
    }

    public class EtherCATConfigConfig
    {
        public EtherCATConfigConfigMaster Master;

        /// <summary>
        /// XmlElement on an array writes one Slave element per item directly inside Config, in
        /// array order, with no wrapping element.
        /// </summary>
        [XmlElement("Slave")]
        public EtherCATConfigConfigSlave[] Slave;

        [XmlElement("Cyclic")]
        public EtherCATConfigConfigCyclic[] Cyclic;

        public EtherCATConfigConfigProcessImage ProcessImage;
    }

    public class EtherCATConfigConfigMaster
    {
        public EtherCATConfigConfigMasterInfo Info;

        public EtherCATConfigConfigMasterMailboxStates MailboxStates;

        /// <summary>
        /// XmlArrayItem works the other way: the array becomes an InitCmds element that wraps one
        /// InitCmd element per command.
        /// </summary>
        [XmlArrayItem("InitCmd", IsNullable = false)]
        public ECatCmdType[] InitCmds;
    }

    public class EtherCATConfigConfigMasterInfo
    {
        public string Name;

        /// <summary>
        /// hexBinary writes the bytes as hexadecimal text, two digits per byte, so bytes 1 and 171
        /// give "01AB".
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] Destination;

        [XmlElement(DataType = "hexBinary")]
        public byte[] Source;

        [XmlElement(DataType = "hexBinary")]
        public byte[] EtherType;
    }

    public class EtherCATConfigConfigMasterMailboxStates
    {
        public int StartAddr;

        public int Count;
    }

    public class EtherCATConfigConfigSlave
    {
        public EtherCATConfigConfigSlaveInfo Info;

        public EtherCATConfigConfigSlaveProcessData ProcessData;

        public EtherCATConfigConfigSlaveMailbox Mailbox;

        [XmlArrayItem("InitCmd", IsNullable = false)]
        public ECatCmdType[] InitCmds;

        [XmlElement("PreviousPort")]
        public EtherCATConfigConfigSlavePreviousPort[] PreviousPort;

        public EtherCATConfigConfigSlaveDC DC;
    }

    public class EtherCATConfigConfigSlaveInfo
    {
        public string Name;

        public int PhysAddr;

        public int AutoIncAddr;

        public string Physics;

        public int VendorId;

        public int ProductCode;

        public int RevisionNo;

        public int SerialNo;
    }

    public class EtherCATConfigConfigSlaveProcessData
    {
        [XmlElement("Send")]
        public EtherCATConfigConfigSlaveProcessDataSend[] Send;

        [XmlElement("Recv")]
        public EtherCATConfigConfigSlaveProcessDataRecv[] Recv;

        /// <summary>
        /// Each Sm field is its own element, Sm0 to Sm3, and a null one is left out.
        /// </summary>
        public SyncManagerSettings Sm0;

        public SyncManagerSettings Sm1;

        public SyncManagerSettings Sm2;

        public SyncManagerSettings Sm3;

        /// <summary>
        /// XmlChoiceIdentifier writes each item as RxPdo or TxPdo, following the entry at the same
        /// index in ItemsElementName. Both arrays must therefore match in length and order: Items
        /// [a, b] with names [RxPdo, TxPdo] give an RxPdo element and then a TxPdo element.
        /// </summary>
        [XmlElement("RxPdo", typeof(PdoType))]
        [XmlElement("TxPdo", typeof(PdoType))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public PdoType[] Items;

        /// <summary>
        /// Never written itself; it only names the element for each item in Items.
        /// </summary>
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName;
    }

    public class EtherCATConfigConfigSlaveProcessDataSend
    {
        public int BitStart;

        /// <summary>
        /// A field typed as object, so the serializer adds an xsi:type attribute naming the runtime
        /// type of its value.
        /// </summary>
        public object BitLength;
    }

    public class EtherCATConfigConfigSlaveProcessDataRecv
    {
        public int BitStart;

        public object BitLength;
    }

    public class SyncManagerSettings
    {
        public SyncManagerSettingsType Type;

        public int StartAddress;

        public int ControlByte;

        /// <summary>
        /// Enable has no Specified flag, so it is always written, even when false.
        /// </summary>
        public bool Enable;

        public bool Virtual;

        /// <summary>
        /// XmlSerializer writes Virtual only when VirtualSpecified is true; if the flag is false,
        /// the element is omitted whatever Virtual holds. Every other ...Specified field in this
        /// file pairs with its member the same way.
        /// </summary>
        [XmlIgnore]
        public bool VirtualSpecified;

        public int DefaultSize;

        [XmlIgnore]
        public bool DefaultSizeSpecified;

        /// <summary>
        /// Each PDO number becomes a separate Pdo element holding an integer.
        /// </summary>
        [XmlElement("Pdo")]
        public int[] Pdo;
    }

    public class PdoType
    {
        public PdoTypeIndex Index;

        [XmlElement("Name")]
        public NameType[] Name;

        [XmlElement("Exclude")]
        public PdoTypeExclude[] Exclude;

        [XmlElement("Entry")]
        public PdoTypeEntry[] Entry;

        /// <summary>
        /// Written as an attribute of the PDO element rather than as a child, and only when
        /// FixedSpecified is set.
        /// </summary>
        [XmlAttribute]
        public bool Fixed;

        [XmlIgnore]
        public bool FixedSpecified;

        [XmlAttribute]
        public bool Mandatory;

        [XmlIgnore]
        public bool MandatorySpecified;

        [XmlAttribute]
        public bool Virtual;

        [XmlIgnore]
        public bool VirtualSpecified;

        /// <summary>
        /// The flag lets a real 0 be written while an unset Sm stays absent: Sm is written only
        /// when SmSpecified is true.
        /// </summary>
        [XmlAttribute]
        public int Sm;

        [XmlIgnore]
        public bool SmSpecified;
    }

    public class PdoTypeIndex
    {
        /// <summary>
        /// XmlText writes Value as the element's own text content, with no child element.
        /// </summary>
        [XmlText]
        public string Value;
    }

    public class PdoTypeExclude
    {
        [XmlText]
        public string Value;
    }

    public class PdoTypeEntry
    {
        public EntryTypeIndex Index;

        /// <summary>
        /// A plain string, written as the text of a SubIndex element.
        /// </summary>
        public string SubIndex;

        public int BitLen;

        [XmlElement("Name")]
        public NameType[] Name;

        public EntryTypeDataType DataType;
    }

    public class EntryTypeIndex
    {
        [XmlText]
        public string Value;
    }

    public class EntryTypeDataType
    {
        [XmlText]
        public string Value;
    }

    public class NameType
    {
        [XmlText]
        public string Value;
    }

    public class EtherCATConfigConfigSlaveMailbox
    {
        public MailboxSendInfoType Send;

        public MailboxRecvInfoType Recv;

        public EtherCATConfigConfigSlaveMailboxBootStrap BootStrap;

        [XmlElement("Protocol")]
        public EtherCATConfigConfigSlaveMailboxProtocol[] Protocol;

        public EtherCATConfigConfigSlaveMailboxCoE CoE;

        public EtherCATConfigConfigSlaveMailboxSoE SoE;
    }

    public class MailboxSendInfoType
    {
        public int Start;

        public int Length;
    }

    public class MailboxRecvInfoType
    {
        public int Start;

        public int Length;

        public int PollTime;

        [XmlIgnore]
        public bool PollTimeSpecified;

        public int StatusBitAddr;

        [XmlIgnore]
        public bool StatusBitAddrSpecified;
    }

    public class EtherCATConfigConfigSlaveMailboxBootStrap
    {
        public MailboxSendInfoType Send;

        public MailboxRecvInfoType Recv;
    }

    public class EtherCATConfigConfigSlaveMailboxCoE
    {
        /// <summary>
        /// Written as an InitCmds element inside CoE, with one InitCmd element per item.
        /// </summary>
        [XmlArrayItem("InitCmd", IsNullable = false)]
        public EtherCATConfigConfigSlaveMailboxCoEInitCmd[] InitCmds;
    }

    public class EtherCATConfigConfigSlaveMailboxCoEInitCmd
    {
        [XmlElement("Transition")]
        public TransitionType[] Transition;

        public string Comment;

        public int Timeout;

        public int Ccs;

        public int Index;

        public int SubIndex;

        [XmlElement(DataType = "hexBinary")]
        public byte[] Data;

        /// <summary>
        /// An attribute of InitCmd that has no Specified flag, so it is always written.
        /// </summary>
        [XmlAttribute]
        public bool CompleteAccess;
    }

    public class EtherCATConfigConfigSlaveMailboxSoE
    {
        [XmlArrayItem("InitCmd", IsNullable = false)]
        public EtherCATConfigConfigSlaveMailboxSoEInitCmd[] InitCmds;
    }

    public class EtherCATConfigConfigSlaveMailboxSoEInitCmd
    {
        [XmlElement("Transition")]
        public EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition[] Transition;

        public string Comment;

        public int Timeout;

        public int OpCode;

        public int DriveNo;

        public int IDN;

        public int Elements;

        public int Attribute;

        [XmlElement(DataType = "hexBinary")]
        public byte[] Data;
    }

    public class EtherCATConfigConfigSlavePreviousPort
    {
        public EtherCATConfigConfigSlavePreviousPortPort Port;

        public int PhysAddr;

        [XmlIgnore]
        public bool PhysAddrSpecified;

        /// <summary>
        /// The attribute is typed as an XML Schema integer but held as a string, so the export
        /// supplies the digits itself.
        /// </summary>
        [XmlAttribute(DataType = "integer")]
        public string Selected;
    }

    public class EtherCATConfigConfigSlaveDC
    {
        public bool ReferenceClock;

        public int CycleTime0;

        public int CycleTime1;

        public int ShiftTime;
    }

    public class ECatCmdType
    {
        [XmlElement("Transition")]
        public TransitionType[] Transition;

        public bool BeforeSlave;

        [XmlIgnore]
        public bool BeforeSlaveSpecified;

        public string Comment;

        public ECatCmdTypeRequires Requires;

        [XmlIgnore]
        public bool RequiresSpecified;

        public int Cmd;

        /// <summary>
        /// Addr, Ado and Adp are chosen per item through ItemsElementName, as RxPdo and TxPdo are
        /// in PdoType. Items [4, 304] with names [Adp, Ado] give an Adp element holding 4 followed
        /// by an Ado element holding 304.
        /// </summary>
        [XmlElement("Addr", typeof(int))]
        [XmlElement("Ado", typeof(int))]
        [XmlElement("Adp", typeof(int))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public int[] Items;

        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName;

        /// <summary>
        /// The element name follows the runtime type: a byte[] becomes a Data element in
        /// hexadecimal and an int becomes DataLength. A value of any other type cannot be written.
        /// </summary>
        [XmlElement("Data", typeof(byte[]), DataType = "hexBinary")]
        [XmlElement("DataLength", typeof(int))]
        public object Item;

        /// <summary>
        /// Cnt is written only when CntSpecified is true.
        /// </summary>
        public int Cnt;

        [XmlIgnore]
        public bool CntSpecified;

        public int Retries;

        [XmlIgnore]
        public bool RetriesSpecified;

        public ECatCmdTypeValidate Validate;
    }

    public class ECatCmdTypeValidate
    {
        [XmlElement(DataType = "hexBinary")]
        public byte[] Data;

        [XmlElement(DataType = "hexBinary")]
        public byte[] DataMask;

        public int Timeout;
    }

    public class EtherCATConfigConfigCyclic
    {
        [XmlElement("Frame")]
        public EtherCATConfigConfigCyclicFrame[] Frame;
    }

    public class EtherCATConfigConfigCyclicFrame
    {
        [XmlElement("Cmd")]
        public EtherCATConfigConfigCyclicFrameCmd[] Cmd;
    }

    public class EtherCATConfigConfigCyclicFrameCmd
    {
        [XmlElement("State")]
        public EtherCATConfigConfigCyclicFrameCmdState[] State;

        public string Comment;

        public int Cmd;

        /// <summary>
        /// The same choice of address elements as in ECatCmdType, named here through
        /// ItemsChoiceType2.
        /// </summary>
        [XmlElement("Addr", typeof(int))]
        [XmlElement("Ado", typeof(int))]
        [XmlElement("Adp", typeof(int))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public int[] Items;

        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName;

        [XmlElement("Data", typeof(byte[]), DataType = "hexBinary")]
        [XmlElement("DataLength", typeof(int))]
        public object Item;

        public int Cnt;

        [XmlIgnore]
        public bool CntSpecified;

        public int InputOffs;

        public int OutputOffs;

        /// <summary>
        /// CopyInfos wraps one CopyInfo element per item.
        /// </summary>
        [XmlArrayItem("CopyInfo", IsNullable = false)]
        public CopyInfosTypeCopyInfo[] CopyInfos;
    }

    public class CopyInfosTypeCopyInfo
    {
        /// <summary>
        /// The offsets and the size are strings and are written exactly as given.
        /// </summary>
        public string SrcBitOffs;

        public string DstBitOffs;

        public string BitSize;
    }

    public class EtherCATConfigConfigProcessImage
    {
        public EtherCATConfigConfigProcessImageInputs Inputs;

        public EtherCATConfigConfigProcessImageOutputs Outputs;
    }

    public class EtherCATConfigConfigProcessImageInputs
    {
        public int ByteSize;

        /// <summary>
        /// One Variable element per process image variable, placed directly inside Inputs.
        /// </summary>
        [XmlElement("Variable")]
        public VariableType[] Variable;
    }

    public class EtherCATConfigConfigProcessImageOutputs
    {
        public int ByteSize;

        [XmlElement("Variable")]
        public VariableType[] Variable;
    }

    public class VariableType
    {
        public string Name;

        public string DataType;

        public int BitSize;

        public int BitOffs;
    }
}
