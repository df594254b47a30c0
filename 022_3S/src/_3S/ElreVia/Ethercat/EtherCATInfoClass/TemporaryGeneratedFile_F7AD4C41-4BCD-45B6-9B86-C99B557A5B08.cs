namespace _3S.ElreVia.Ethercat.EtherCATInfoClass {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeTypeCheckSerialNo {
        
        NONE,
        
        EQ,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum EntryTypeDataTypeDScale {
        
        [System.Xml.Serialization.XmlEnumAttribute("+/-10")]
        Item10,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-10")]
        Item010,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-20")]
        Item020,
        
        [System.Xml.Serialization.XmlEnumAttribute("4-20")]
        Item420,
        
        [System.Xml.Serialization.XmlEnumAttribute("0.1°")]
        Item01,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-10(16)")]
        Item01016,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-20(16)")]
        Item02016,
        
        [System.Xml.Serialization.XmlEnumAttribute("4-20(16)")]
        Item42016,
        
        [System.Xml.Serialization.XmlEnumAttribute("0.01°")]
        Item001,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-5")]
        Item05,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-30")]
        Item030,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-50")]
        Item050,
        
        [System.Xml.Serialization.XmlEnumAttribute("+/-5")]
        Item5,
        
        [System.Xml.Serialization.XmlEnumAttribute("+/-2.5")]
        Item25,
        
        [System.Xml.Serialization.XmlEnumAttribute("+/-100")]
        Item100,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-5(16)")]
        Item0516,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-30(16)")]
        Item03016,
        
        [System.Xml.Serialization.XmlEnumAttribute("0-50(16)")]
        Item05016,
        
        [System.Xml.Serialization.XmlEnumAttribute("+/-75mV")]
        Item75mV,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum InfoTypeErrorHandlingSupport {
        
        PDOSTATE_SUPPORTED,
        
        STATECHANGE_SUPPORTED,
        
        VENDORSTATE_SUPPORTED,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeMailboxEoEInitCmdTransition {
        
        PS,
        
        SO,
        
        SP,
        
        OP,
        
        OS,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeTypeCheckProductCode {
        
        NONE,
        
        EQ,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum InfoTypePortType {
        
        MII,
        
        EBUS,
        
        NONE,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeSlotsIdentifyModuleBy {
        
        ModuleIdent,
        
        IdentityObjekt,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeMailboxCoEInitCmdTransition {
        
        PS,
        
        SO,
        
        SP,
        
        OP,
        
        OS,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeMailboxAoEInitCmdTransition {
        
        PS,
        
        SO,
        
        SP,
        
        OP,
        
        OS,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemChoiceType {
        
        Image16x14,
        
        ImageData16x14,
        
        ImageFile16x14,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum InfoTypeBackupParameterSupport {
        
        NO_SUPPORT,
        
        AUTOMATIC_STORAGE,
        
        MANUAL_STORAGE,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeTypeCheckRevisionNo {
        
        NONE,
        
        EQ,
        
        EQ_OR_G,
        
        LW_EQ,
        
        LW_EQ_HW_EQ_OR_G,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemChoiceType5 {
        
        Image16x14,
        
        ImageData16x14,
        
        ImageFile16x14,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum InfoTypeStationAliasSupported {
        
        NO_SUPPORT,
        
        REGISTER_SUPPORT,
        
        PROCESSDATA_SUPPORT,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemChoiceType2 {
        
        Image16x14,
        
        ImageData16x14,
        
        ImageFile16x14,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemChoiceType3 {
        
        Data,
        
        DataString,
        
        DataUDINT,
        
        DataUINT,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemChoiceType1 {
        
        Image16x14,
        
        ImageData16x14,
        
        ImageFile16x14,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemChoiceType4 {
        
        Image16x14,
        
        ImageData16x14,
        
        ImageFile16x14,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum InfoTypeExecutionUnitType {
        
        PRIMARY,
        
        SECONDARY,
        
        NONE,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum DeviceTypeMailboxSoEInitCmdTransition {
        
        PS,
        
        SO,
        
        SP,
        
        OP,
        
        OS,
    }
}
