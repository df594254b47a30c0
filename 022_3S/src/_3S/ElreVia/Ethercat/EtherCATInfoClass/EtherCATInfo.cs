/*
 * Declares the XmlSerializer object model for reading an EtherCAT slave information document and a
 * dictionary document it may point to. EtherCATInfo is the root for the main file: it holds the
 * vendor, a Devices list under Descriptions, and any InfoReference entries, and each device nests
 * its identity, PDOs, mailbox, distributed-clock modes, slots and EEPROM data. EtherCATDict is a
 * second root for a separate dictionary file, with the same DictionaryType that a device profile
 * can also carry inline. Optional value-type attributes come with a bool ...Specified field that
 * the serializer sets only when the attribute is present. Elements that are a choice between
 * several names go into object arrays, paired with an ItemsElementName array wherever the item
 * types alone cannot tell them apart.
 */
using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATInfoClass
{
    // Serializer classes of the EtherCAT slave information (ESI) file: the members the plug-in
    // reads. Element and attribute names are those of the ESI file.

    [XmlRoot("EtherCATInfo", Namespace = "", IsNullable = false)]
    public class EtherCATInfo
    {
        /// <summary>
        /// Filled from the Vendor child element; it stays null when the document has none.
        /// </summary>
        public EtherCATInfoVendor Vendor;

        public EtherCATInfoDescriptions Descriptions;

        /// <summary>
        /// Each InfoReference element becomes one array item directly, with no wrapper element; the
        /// array stays null when there are none.
        /// </summary>
        [XmlElement("InfoReference")]
        public string[] InfoReference;
    }

    public class EtherCATInfoVendor
    {
        public string Id;

        /// <summary>
        /// Repeated Name elements are kept in document order, each with its own LcId, so one
        /// language's text is found by LcId rather than by position.
        /// </summary>
        [XmlElement("Name")]
        public NameType[] Name;
    }

    public class EtherCATInfoDescriptions
    {
        /// <summary>
        /// XmlArrayItem makes the serializer read a wrapper element named Devices whose Device
        /// children fill the array; Device elements placed directly under Descriptions are not read
        /// into it.
        /// </summary>
        [XmlArrayItem("Device", IsNullable = false)]
        public EtherCATInfoDescriptionsDevice[] Devices;
    }

    /// <summary>The dictionary file that an ESI file may reference.</summary>
    [XmlRoot("EtherCATDict", Namespace = "", IsNullable = false)]
    public class EtherCATDict
    {
        /// <summary>
        /// The single Dictionary element of a dictionary file, with the same shape as a dictionary
        /// given inline in a device profile.
        /// </summary>
        public DictionaryType Dictionary;
    }

    public class NameType
    {
        /// <summary>
        /// The language id is held as the attribute text, so comparing two ids compares strings
        /// unless the text is parsed first.
        /// </summary>
        [XmlAttribute(DataType = "integer")]
        public string LcId;

        /// <summary>
        /// The element's own text, that is, the name in that language.
        /// </summary>
        [XmlText]
        public string Value;
    }

    public class EtherCATInfoDescriptionsDevice
    {
        /// <summary>
        /// Raw attribute text, not parsed; null when the attribute is absent.
        /// </summary>
        [XmlAttribute]
        public string Physics;

        public DeviceTypeType Type;

        [XmlElement("HideType")]
        public DeviceTypeHideType[] HideType;

        [XmlElement("Name")]
        public NameType[] Name;

        public InfoType Info;

        [XmlElement("Profile")]
        public DeviceTypeProfile[] Profile;

        [XmlElement("RxPdo")]
        public PdoType[] RxPdo;

        [XmlElement("TxPdo")]
        public PdoType[] TxPdo;

        public DeviceTypeMailbox Mailbox;

        public DeviceTypeDC Dc;

        public DeviceTypeSlots Slots;

        public DeviceTypeEeprom Eeprom;
    }

    public class DeviceTypeType
    {
        /// <summary>
        /// Product code and revision are kept as text, so hex notations such as a #x prefix are
        /// read without a numeric conversion that could fail.
        /// </summary>
        [XmlAttribute]
        public string ProductCode;

        [XmlAttribute]
        public string RevisionNo;

        [XmlText]
        public string Value;
    }

    public class DeviceTypeHideType
    {
        [XmlAttribute]
        public string ProductCode;

        [XmlAttribute]
        public string RevisionNo;
    }

    public class InfoType
    {
        public InfoTypeStationAliasSupported StationAliasSupported;

        /// <summary>
        /// Set only when the StationAliasSupported element is present; when false,
        /// StationAliasSupported was not read from the file.
        /// </summary>
        [XmlIgnore]
        public bool StationAliasSupportedSpecified;
    }

    public class DeviceTypeProfile
    {
        /// <summary>
        /// The two XmlElement attributes make Item a choice: a DictionaryFile element gives a
        /// string file name and a Dictionary element gives an inline DictionaryType, so readers
        /// tell them apart by runtime type.
        /// </summary>
        [XmlElement("DictionaryFile", typeof(string))]
        [XmlElement("Dictionary", typeof(DictionaryType))]
        public object Item;
    }

    public class DeviceTypeMailbox
    {
        /// <summary>
        /// Each mailbox protocol element is declared as object, so its content stays untyped; a
        /// null field means the protocol element is absent.
        /// </summary>
        public object AoE;

        public object EoE;

        public object CoE;

        public object FoE;

        public object SoE;
    }

    public class DeviceTypeDC
    {
        [XmlElement("OpMode")]
        public DeviceTypeDCOpMode[] OpMode;
    }

    public class DeviceTypeDCOpMode
    {
        public string Name;

        public string Desc;

        public string AssignActivate;

        /// <summary>
        /// Sync0 and Sync1 each have an optional cycle time and shift time element; absent elements
        /// stay null.
        /// </summary>
        public DeviceTypeDCOpModeCycleTime CycleTimeSync0;

        public DeviceTypeDCOpModeShiftTime ShiftTimeSync0;

        public DeviceTypeDCOpModeCycleTime CycleTimeSync1;

        public DeviceTypeDCOpModeShiftTime ShiftTimeSync1;

        [XmlElement("Sm")]
        public DeviceTypeDCOpModeSM[] Sm;
    }

    public class DeviceTypeDCOpModeCycleTime
    {
        /// <summary>
        /// FactorSpecified tells an absent Factor attribute from an explicit 0.
        /// </summary>
        [XmlAttribute]
        public int Factor;

        [XmlIgnore]
        public bool FactorSpecified;

        /// <summary>
        /// The element text is read as int; text that is not a valid integer makes deserialization
        /// fail.
        /// </summary>
        [XmlText]
        public int Value;
    }

    public class DeviceTypeDCOpModeShiftTime
    {
        [XmlAttribute]
        public int Factor;

        [XmlIgnore]
        public bool FactorSpecified;

        [XmlText]
        public int Value;
    }

    public class DeviceTypeDCOpModeSM
    {
        [XmlAttribute]
        public int No;

        [XmlElement("Pdo")]
        public DeviceTypeDCOpModeSMPdo[] Pdo;
    }

    public class DeviceTypeDCOpModeSMPdo
    {
        [XmlAttribute]
        public int OSFac;

        [XmlIgnore]
        public bool OSFacSpecified;

        [XmlText]
        public string Value;
    }

    public class DeviceTypeSlots
    {
        [XmlElement("ModulePdoGroup")]
        public DeviceTypeSlotsModulePdoGroup[] ModulePdoGroup;
    }

    public class DeviceTypeSlotsModulePdoGroup
    {
        [XmlAttribute]
        public string Alignment;

        [XmlAttribute]
        public string RxPdo;

        [XmlAttribute]
        public string TxPdo;
    }

    public class DeviceTypeEeprom
    {
        /// <summary>
        /// ByteSize, ConfigData and BootStrap elements land in this array in document order, all as
        /// strings; the element each came from is in ItemsElementName at the same index, so the two
        /// arrays are read together.
        /// </summary>
        [XmlElement("ByteSize", typeof(string))]
        [XmlElement("ConfigData", typeof(string))]
        [XmlElement("BootStrap", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        /// <summary>
        /// XmlIgnore keeps this array out of the XML itself; the serializer fills it only because
        /// XmlChoiceIdentifier names it.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName;

        [XmlAttribute]
        public bool AssignToPdi;

        [XmlIgnore]
        public bool AssignToPdiSpecified;
    }

    public class PdoType
    {
        public IndexType Index;

        [XmlElement("Name")]
        public NameType[] Name;

        [XmlElement("Entry")]
        public PdoTypeEntry[] Entry;

        [XmlElement("Exclude")]
        public string[] Exclude;

        /// <summary>
        /// Fixed, Mandatory and Virtual read false when their attribute is absent; the matching
        /// Specified flag tells absence from an explicit false.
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
        /// Sync manager number; SmSpecified false means the attribute is missing, not manager 0.
        /// </summary>
        [XmlAttribute]
        public int Sm;

        [XmlIgnore]
        public bool SmSpecified;

        [XmlAttribute]
        public int Su;

        [XmlIgnore]
        public bool SuSpecified;

        [XmlAttribute]
        public int OSMin;

        [XmlIgnore]
        public bool OSMinSpecified;

        [XmlAttribute]
        public int OSMax;

        [XmlIgnore]
        public bool OSMaxSpecified;
    }

    public class IndexType
    {
        /// <summary>
        /// The index is kept as text so any notation used in the file survives unparsed.
        /// </summary>
        [XmlText]
        public string Value;
    }

    public class PdoTypeEntry
    {
        public IndexType Index;

        public string SubIndex;

        /// <summary>
        /// Parsed as int; a missing BitLen element leaves 0.
        /// </summary>
        public int BitLen;

        [XmlElement("Name")]
        public NameType[] Name;

        public DataTypeNameType DataType;

        public string Comment;
    }

    public class DataTypeNameType
    {
        [XmlText]
        public string Value;
    }

    public class DictionaryType
    {
        /// <summary>
        /// DataType children of a DataTypes wrapper fill this array, and Object children of an
        /// Objects wrapper fill Objects below.
        /// </summary>
        [XmlArrayItem("DataType", IsNullable = false)]
        public DataTypeType[] DataTypes;

        [XmlArrayItem("Object", IsNullable = false)]
        public ObjectType[] Objects;
    }

    public class DataTypeType
    {
        public string Name;

        public string BaseType;

        public int BitSize;

        /// <summary>
        /// ArrayInfo, EnumInfo and SubItem children share one array in document order; each has its
        /// own class, so the item's runtime type tells them apart and no choice identifier is
        /// needed.
        /// </summary>
        [XmlElement("ArrayInfo", typeof(ArrayInfoType))]
        [XmlElement("EnumInfo", typeof(EnumInfoType))]
        [XmlElement("SubItem", typeof(SubItemType))]
        public object[] Items;
    }

    public class ArrayInfoType
    {
        public string LBound;

        public string Elements;
    }

    public class EnumInfoType
    {
        [XmlElement("Text")]
        public NameType[] Text;

        public string Enum;
    }

    public class SubItemType
    {
        public string SubIdx;

        public string Name;

        public string Type;

        public int BitSize;

        public int BitOffs;

        /// <summary>
        /// DefaultValue, MinValue and MaxValue all map to string, so only ItemsElementName at the
        /// same index tells them apart; DefaultData is decoded from hexBinary into a byte array.
        /// </summary>
        [XmlElement("DefaultValue", typeof(string))]
        [XmlElement("MinValue", typeof(string))]
        [XmlElement("MaxValue", typeof(string))]
        [XmlElement("DefaultData", typeof(byte[]), DataType = "hexBinary")]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName;

        public SubItemTypeFlags Flags;
    }

    public class SubItemTypeFlags
    {
        public string Access;

        public SubItemTypeFlagsPdoMapping PdoMapping;
    }

    /// <summary>
    /// XmlSerializer maps enum values by member name, so the PdoMapping text has to match one of
    /// these names exactly, including case; any other text makes deserialization fail.
    /// </summary>
    public enum SubItemTypeFlagsPdoMapping
    {
        T,
        R,
        TR,
        RT,
        t,
        r,
        tr,
        rt,
    }

    public class ObjectType
    {
        public IndexType Index;

        [XmlElement("Name")]
        public NameType[] Name;

        public string Type;

        public int BitSize;

        public ObjectInfoType Info;

        public ObjectTypeFlags Flags;
    }

    public class ObjectInfoType
    {
        /// <summary>
        /// SubItem elements share this array with the value elements; ItemsChoiceType1 has an extra
        /// SubItem member for them.
        /// </summary>
        [XmlElement("DefaultValue", typeof(string))]
        [XmlElement("MinValue", typeof(string))]
        [XmlElement("MaxValue", typeof(string))]
        [XmlElement("DefaultData", typeof(byte[]), DataType = "hexBinary")]
        [XmlElement("SubItem", typeof(ObjectInfoTypeSubItem))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName;
    }

    public class ObjectInfoTypeSubItem
    {
        public string Name;

        public SubItemInfoType Info;
    }

    public class SubItemInfoType
    {
        [XmlElement("DefaultValue", typeof(string))]
        [XmlElement("MinValue", typeof(string))]
        [XmlElement("MaxValue", typeof(string))]
        [XmlElement("DefaultData", typeof(byte[]), DataType = "hexBinary")]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName;
    }

    public class ObjectTypeFlags
    {
        public string Access;

        public string PdoMapping;

        public string Attribute;
    }

    /// <summary>
    /// Member names must equal the element names listed on the choice arrays, because the
    /// serializer matches them by name.
    /// </summary>
    public enum ItemsChoiceType
    {
        DefaultValue,
        MinValue,
        MaxValue,
        DefaultData,
    }

    /// <summary>
    /// Same rule as ItemsChoiceType, with SubItem added for ObjectInfoType.
    /// </summary>
    public enum ItemsChoiceType1
    {
        DefaultValue,
        MinValue,
        MaxValue,
        DefaultData,
        SubItem,
    }

    /// <summary>
    /// Names the three EEPROM element kinds recorded in DeviceTypeEeprom.ItemsElementName.
    /// </summary>
    public enum ItemsChoiceType2
    {
        ByteSize,
        ConfigData,
        BootStrap,
    }
}
