/*
 * Declares the XmlSerializer classes for reading module descriptions: a module carries its
 * identifying Type attributes, its names and its RxPdo and TxPdo lists, whose PDOs and entries
 * mirror the device-level PDO classes but live in their own namespace. Optional numeric and bool
 * attributes come with ...Specified flags that are set only when the attribute is present, and the
 * XmlAnyElement members keep unlisted child elements as raw XML nodes.
 */
using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATModuleClass
{
    // Serializer classes of the module description file (EtherCATModule): the members the
    // plug-in reads. Element and attribute names are those of the file.

    public class ModuleType
    {
        public ModuleTypeType Type;

        [XmlElement("Name")]
        public NameType[] Name;

        [XmlElement("RxPdo")]
        public PdoType[] RxPdo;

        [XmlElement("TxPdo")]
        public PdoType[] TxPdo;
    }

    public class ModuleTypeType
    {
        /// <summary>
        /// Module identity and class are kept as attribute text, unparsed, so hex notations
        /// survive.
        /// </summary>
        [XmlAttribute]
        public string ModuleIdent;

        [XmlAttribute]
        public string ModuleClass;

        /// <summary>
        /// Read together with ModulePdoGroupSpecified; a false flag means the group attribute is
        /// absent, not group 0.
        /// </summary>
        [XmlAttribute]
        public int ModulePdoGroup;

        [XmlIgnore]
        public bool ModulePdoGroupSpecified;

        [XmlText]
        public string Value;
    }

    public class PdoType
    {
        public PdoTypeIndex Index;

        [XmlElement("Name")]
        public NameType[] Name;

        [XmlElement("Exclude")]
        public string[] Exclude;

        [XmlElement("Entry")]
        public PdoTypeEntry[] Entry;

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

        [XmlAttribute]
        public int Sm;

        [XmlIgnore]
        public bool SmSpecified;

        [XmlAttribute]
        public int Su;

        [XmlIgnore]
        public bool SuSpecified;
    }

    public class PdoTypeIndex
    {
        [XmlText]
        public string Value;
    }

    public class PdoTypeEntry
    {
        public PdoTypeIndex Index;

        public string SubIndex;

        public int BitLen;

        [XmlElement("Name")]
        public NameType[] Name;

        public PdoTypeEntryDataType DataType;

        public string Comment;
    }

    public class PdoTypeEntryDataType
    {
        [XmlText]
        public string Value;
    }

    public class ObjectInfoType
    {
        public string DefaultValue;

        public string MinValue;

        public string MaxValue;
    }

    public class ObjectTypeFlags
    {
        public string Access;

        public string PdoMapping;
    }

    public class PropertyType
    {
        public string Name;

        public string Value;
    }

    public class ObjectTypeXml
    {
        /// <summary>
        /// Collects every child element that no other member maps, as raw XmlElement nodes, so
        /// content without a declared schema is still kept.
        /// </summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any;
    }

    public class VendorSpecificType
    {
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any;
    }

    public enum ItemChoiceType
    {
        Image16x14,
        ImageData16x14,
        ImageFile16x14,
    }
}
