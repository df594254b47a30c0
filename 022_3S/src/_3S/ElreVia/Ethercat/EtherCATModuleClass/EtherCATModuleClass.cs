using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATModuleClass
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class EtherCATModule
    {

        private EtherCATModuleVendor vendorField;

        private ModuleType[] modulesField;

        private string versionField;

        public EtherCATModuleVendor Vendor
        {
            get
            {
                return this.vendorField;
            }
            set
            {
                this.vendorField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Module", IsNullable = false)]
        public ModuleType[] Modules
        {
            get
            {
                return this.modulesField;
            }
            set
            {
                this.modulesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class EtherCATModuleVendor : VendorType
    {

        private string fileVersionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileVersion
        {
            get
            {
                return this.fileVersionField;
            }
            set
            {
                this.fileVersionField = value;
            }
        }
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VendorType
    {

        private string idField;

        private NameType[] nameField;

        private NameType[] commentField;

        private NameType[] uRLField;

        private string descriptionURLField;

        private object itemField;

        private ItemChoiceType itemElementNameField;

        private VendorSpecificType vendorSpecificField;

        private string uniqueNameField;

        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Name")]
        public NameType[] Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Comment")]
        public NameType[] Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("URL")]
        public NameType[] URL
        {
            get
            {
                return this.uRLField;
            }
            set
            {
                this.uRLField = value;
            }
        }

        public string DescriptionURL
        {
            get
            {
                return this.descriptionURLField;
            }
            set
            {
                this.descriptionURLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Image16x14", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ImageData16x14", typeof(byte[]), DataType = "hexBinary")]
        [System.Xml.Serialization.XmlElementAttribute("ImageFile16x14", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName
        {
            get
            {
                return this.itemElementNameField;
            }
            set
            {
                this.itemElementNameField = value;
            }
        }

        public VendorSpecificType VendorSpecific
        {
            get
            {
                return this.vendorSpecificField;
            }
            set
            {
                this.vendorSpecificField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UniqueName
        {
            get
            {
                return this.uniqueNameField;
            }
            set
            {
                this.uniqueNameField = value;
            }
        }
    }



    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NameType
    {
        public NameType()
        {
            this.lcIdField = "1033";
        }

        private string lcIdField;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        [System.ComponentModel.DefaultValueAttribute("1033")]
        public string LcId
        {
            get
            {
                return this.lcIdField;
            }
            set
            {
                this.lcIdField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ObjectInfoTypeSubItem
    {

        private string nameField;

        private ObjectInfoType infoField;

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public ObjectInfoType Info
        {
            get
            {
                return this.infoField;
            }
            set
            {
                this.infoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ObjectType
    {

        private ObjectTypeIndex indexField;

        private NameType[] nameField;

        private NameType[] commentField;

        private string typeField;

        private int bitSizeField;

        private ObjectInfoType infoField;

        private ObjectTypeFlags flagsField;

        private PropertyType[] propertiesField;

        private ObjectTypeXml xmlField;

        public ObjectTypeIndex Index
        {
            get
            {
                return this.indexField;
            }
            set
            {
                this.indexField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Name")]
        public NameType[] Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Comment")]
        public NameType[] Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public int BitSize
        {
            get
            {
                return this.bitSizeField;
            }
            set
            {
                this.bitSizeField = value;
            }
        }

        public ObjectInfoType Info
        {
            get
            {
                return this.infoField;
            }
            set
            {
                this.infoField = value;
            }
        }

        public ObjectTypeFlags Flags
        {
            get
            {
                return this.flagsField;
            }
            set
            {
                this.flagsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable = false)]
        public PropertyType[] Properties
        {
            get
            {
                return this.propertiesField;
            }
            set
            {
                this.propertiesField = value;
            }
        }

        public ObjectTypeXml Xml
        {
            get
            {
                return this.xmlField;
            }
            set
            {
                this.xmlField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ObjectTypeIndex
    {

        private bool dependOnSlotField;

        private bool dependOnSlotFieldSpecified;

        private bool dependOnSlotGroupField;

        private bool dependOnSlotGroupFieldSpecified;

        private bool overwrittenByModuleField;

        private bool overwrittenByModuleFieldSpecified;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DependOnSlot
        {
            get
            {
                return this.dependOnSlotField;
            }
            set
            {
                this.dependOnSlotField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DependOnSlotSpecified
        {
            get
            {
                return this.dependOnSlotFieldSpecified;
            }
            set
            {
                this.dependOnSlotFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DependOnSlotGroup
        {
            get
            {
                return this.dependOnSlotGroupField;
            }
            set
            {
                this.dependOnSlotGroupField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DependOnSlotGroupSpecified
        {
            get
            {
                return this.dependOnSlotGroupFieldSpecified;
            }
            set
            {
                this.dependOnSlotGroupFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OverwrittenByModule
        {
            get
            {
                return this.overwrittenByModuleField;
            }
            set
            {
                this.overwrittenByModuleField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverwrittenByModuleSpecified
        {
            get
            {
                return this.overwrittenByModuleFieldSpecified;
            }
            set
            {
                this.overwrittenByModuleFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
