using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATConfigClass
{
    public class EtherCATConfigConfigSlaveProcessData
    {
    }

    public class EtherCATConfigConfigSlaveMailbox
    {
    }

    public class ECatCmdType
    {
    }

    public class EtherCATConfigConfigCyclicFrameCmd
    {
    }

    public class EtherCATConfigConfig
    {
    }

    public class EtherCATConfigConfigCyclicFrame
    {
    }

    public class EtherCATConfigConfigSlaveMailboxSoEInitCmd
    {
    }

    public class CopyInfosTypeCopyInfo
    {
    }

    public class ECatCmdTypeValidate
    {
    }

    public class EntryTypeDataType
    {
    }

    public class EntryTypeIndex
    {
    }

    public class EtherCATConfig
    {
    }

    public class EtherCATConfigConfigCyclic
    {
    }

    public class EtherCATConfigConfigMaster
    {
    }

    public class EtherCATConfigConfigMasterInfo
    {
    }

    public class EtherCATConfigConfigMasterMailboxStates
    {
    }

    public class EtherCATConfigConfigProcessImage
    {
    }

    public class EtherCATConfigConfigProcessImageInputs
    {
    }

    public class EtherCATConfigConfigProcessImageOutputs
    {
    }

    public class EtherCATConfigConfigSlave
    {
    }

    public class EtherCATConfigConfigSlaveDC
    {
    }

    public class EtherCATConfigConfigSlaveInfo
    {
    }

    public class EtherCATConfigConfigSlaveMailboxBootStrap
    {
    }

    public class EtherCATConfigConfigSlaveMailboxCoE
    {
    }

    public class EtherCATConfigConfigSlaveMailboxCoEInitCmd
    {
    }

    public class EtherCATConfigConfigSlaveMailboxSoE
    {
    }

    public class EtherCATConfigConfigSlavePreviousPort
    {
    }

    public class EtherCATConfigConfigSlaveProcessDataRecv
    {
    }

    public class EtherCATConfigConfigSlaveProcessDataSend
    {
    }

    public class MailboxRecvInfoType
    {
    }

    public class MailboxSendInfoType
    {
    }

    public class NameType
    {
    }

    public class PdoType
    {
    }

    public class PdoTypeEntry
    {
    }

    public class PdoTypeExclude
    {
    }

    public class PdoTypeIndex
    {
    }

    public class SyncManagerSettings
    {
    }

    public class VariableType
    {
    }

}
