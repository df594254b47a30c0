/*
 * Defines two plain structs of unsigned address, length, bit and flag fields, and three enums
 * whose backing types are fixed as byte, ushort and int with explicit numeric codes.
 */
namespace _3S.ElreVia.Ethercat {
    
    
    public struct ETCStructMMUChannel {
        
        public uint dwGlobStartAdr;
        
        public uint uiLength;
        
        public byte byStartBit;
        
        public byte byEndBit;
        
        public uint uiPhysStartAdr;
        
        public byte byLogicalStartBit;
        
        public byte byAccess;
        
        public uint dwFlags;
    }
    
    public struct ETCStructSyncChannel {
        
        public uint uiPhysStartAdr;
        
        public uint uiLength;
        
        public byte byFlagTypeDir;
        
        public byte byFlagEvent;
        
        public byte byFlagCtrl;
        
        public byte byType;
        
        public byte byVirtual;
    }
    
    /// <summary>
    /// Codes run from 1 to 7 with no 0 member, so a default-initialised value matches no named
    /// request or response.
    /// </summary>
    internal enum ETC_SDO_INFO_REQUESTRESPONSE : byte {
        
        SDO_INFO_GET_OD_LIST_REQUEST = 1,
        
        SDO_INFO_GET_OD_LIST_RESPONSE = 2,
        
        SDO_INFO_GET_OBJECT_DESCRIPTION_REQUEST = 3,
        
        SDO_INFO_GET_OBJECT_DESCRIPTION_RESPONSE = 4,
        
        SDO_INFO_GET_ENTRY_DESCRIPTION_REQUEST = 5,
        
        SDO_INFO_GET_ENTRY_DESCRIPTION_RESPONSE = 6,
        
        SDO_INFO_GET_ERROR_REQUEST = 7,
    }
    
    /// <summary>
    /// Backed by ushort with 0 named, so a default value reads as GetNumberOfObjects.
    /// </summary>
    internal enum ETC_SDO_INFO_LIST_TYPE : ushort {
        
        GetNumberOfObjects = 0,
        
        AllObjects = 1,
        
        MappableRxPDO = 2,
        
        MappableTxPDO = 3,
        
        ReplacementObjects = 4,
        
        StartupObjects = 5,
    }
    
    /// <summary>
    /// Numbering starts at 7, and casting any other int to this type still succeeds and yields an
    /// unnamed value.
    /// </summary>
    internal enum ETC_SDO_INFO_OBJECT_CODE : int {
        
        ObjectCode_Variable = 7,
        
        ObjectCode_ARRAY = 8,
        
        ObjectCode_Record = 9,
    }
}
