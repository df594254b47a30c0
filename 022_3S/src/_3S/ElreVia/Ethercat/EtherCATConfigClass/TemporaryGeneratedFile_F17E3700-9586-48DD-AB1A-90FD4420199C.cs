namespace _3S.ElreVia.Ethercat.EtherCATConfigClass {
    
    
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
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum EtherCATConfigConfigSlaveMailboxSoEInitCmdTransition {
        
        PS,
        
        SO,
        
        SP,
        
        OP,
        
        OS,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum EtherCATConfigConfigCyclicFrameCmdState {
        
        INIT,
        
        PREOP,
        
        SAFEOP,
        
        OP,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum EtherCATConfigConfigSlavePreviousPortPort {
        
        B,
        
        C,
        
        D,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemsChoiceType2 {
        
        Addr,
        
        Ado,
        
        Adp,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemsChoiceType {
        
        Addr,
        
        Ado,
        
        Adp,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ItemsChoiceType1 {
        
        RxPdo,
        
        TxPdo,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum ECatCmdTypeRequires {
        
        frame,
        
        cycle,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum SyncManagerSettingsType {
        
        MBoxOut,
        
        MBoxIn,
        
        Outputs,
        
        Inputs,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    public enum EtherCATConfigConfigSlaveMailboxProtocol {
        
        AoE,
        
        EoE,
        
        CoE,
        
        SoE,
        
        FoE,
        
        VoE,
    }
}
