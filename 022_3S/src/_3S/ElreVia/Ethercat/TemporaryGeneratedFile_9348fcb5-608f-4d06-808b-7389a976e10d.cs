/*
 * Declares four enums with implicit numbering from 0, so each member's stored value is its
 * position, and reordering or inserting members changes those values.
 */
namespace _3S.ElreVia.Ethercat {
    
    
    public enum CyclicDataCmdType {
        
        CmdTypeLRD,
        
        CmdTypeLWR,
        
        CmdTypeLRW,
        
        /// <summary>
        /// Value 3, following LRD, LWR and LRW at 0 to 2.
        /// </summary>
        ECAT_CMD_UNKNOWN,
    }
    
    public enum PDOTYPE {
        
        RX,
        
        TX,
    }
    
    public enum MyGenericCellDataType {
        
        Undefined,
        
        Range32,
        
        FixedChoice,
        
        Real,
    }
    
    internal enum EndCompoundType {
        
        MasterChange,
        
        ModularChange,
        
        LogicalDeviceChange,
    }
}
