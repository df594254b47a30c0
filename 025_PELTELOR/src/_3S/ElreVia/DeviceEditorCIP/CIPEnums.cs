using System;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// The elementary data type codes of a description file's parameter lines (the "data type"
    /// field of a ParamN entry).
    /// </summary>
    public enum CIPDataType : ushort
    {
        NONE = 0x00,
        BOOL = 0xC1,
        SINT = 0xC2,
        INT = 0xC3,
        DINT = 0xC4,
        LINT = 0xC5,
        USINT = 0xC6,
        UINT = 0xC7,
        UDINT = 0xC8,
        ULINT = 0xC9,
        REAL = 0xCA,
        LREAL = 0xCB,
        STRING = 0xD0,
        BYTE = 0xD1,
        WORD = 0xD2,
        DWORD = 0xD3,
        LWORD = 0xD4,
        WSTRING = 0xD5
    }

    /// <summary>
    /// The keyword of an [Assembly] key ("Assem", "ProxyAssem", "ProxiedAssem"). Normal and
    /// StandAssem are other names of a plain assembly (Assem), neither proxy nor proxied.
    /// </summary>
    public enum AssemblyType
    {
        Assem,
        ProxyAssem,
        ProxiedAssem,
        Normal = Assem,
        StandAssem = Assem
    }

    /// <summary>The keyword of a [Params] key ("Param", "ProxyParam", "ProxiedParam").</summary>
    public enum ParameterType
    {
        Param,
        ProxyParam,
        ProxiedParam
    }

    /// <summary>The connection type of the network connection parameters (bits 13-14).</summary>
    public enum ConnectionType
    {
        NULL = 0,
        MULTICAST = 1,
        POINT2POINT = 2
    }

    /// <summary>Fixed or variable size (bit 9 of the network connection parameters).</summary>
    public enum TransmissionType
    {
        FIXED = 0,
        VARIABLE = 1
    }

    /// <summary>The priority of the network connection parameters (bits 10-11).</summary>
    public enum ConnectionPriority
    {
        LOW_PRIORITY = 0,
        HIGH_PRIORITY = 1,
        SCHEDULED = 2,
        URGENT = 3
    }

    /// <summary>The real time format of a direction (connection flags, three bits each).</summary>
    public enum RealTimeFormatType
    {
        PURE_DATA = 0,
        IDLE_WITH_ZERO_LENGTH_PACKET = 1,
        HEARTBEAT = 3,
        RUN_IDLE_32BIT = 4
    }

    /// <summary>Bit 7 of the transport class and trigger byte.</summary>
    public enum ConnectionDirection
    {
        CLIENT = 0,
        SERVER = 1
    }

    /// <summary>The production trigger of the transport class and trigger byte (bits 4-6).</summary>
    public enum TransmissionTriggerType
    {
        CYCLIC = 0,
        CHANGE_OF_STATE = 1,
        APPLICATION_OBJECT = 2
    }

    /// <summary>The application type of a connection (exclusive owner, input only, listen only, redundant owner).</summary>
    public enum ApplicationType
    {
        EXCLUSIVEOWNER,
        INPUTONLY,
        LISTENONLY,
        REDUNDANTOWNER
    }

    /// <summary>The CIP devices the editor knows, by device type.</summary>
    public enum CIPDeviceType
    {
        NONE,
        ETHERNETIPSCANNER,
        ETHERNETIPTARGET,
        ETHERNETIPMODULE,
        DEVICENETSCANNER,
        DEVICENETTARGET
    }

    /// <summary>The transport classes 0-6 a connection supports.</summary>
    public struct TransportClasses
    {
        public bool CLASS_0;
        public bool CLASS_1;
        public bool CLASS_2;
        public bool CLASS_3;
        public bool CLASS_4;
        public bool CLASS_5;
        public bool CLASS_6;
    }
}
