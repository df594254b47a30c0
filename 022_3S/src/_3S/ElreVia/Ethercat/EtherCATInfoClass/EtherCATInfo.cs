using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATInfoClass
{
    public class EtherCATInfo
    {
    }

    public class EtherCATInfoDescriptionsDevice
    {
    }

    public class EtherCATInfoVendor
    {
    }

    public class DictionaryType
    {
    }

    public class PdoType
    {
    }

    public class EtherCATDict
    {
    }

    public class DistributedClockSmPdo
    {
    }

    public class DeviceTypeSlotsModulePdoGroup
    {
    }

    public class DeviceTypeDCOpMode
    {
    }

    public enum ItemsChoiceType
    {
        DefaultValue,
        MinValue,
        MaxValue,
        DefaultData,
    }

    public enum ItemsChoiceType1
    {
        DefaultData,
        SubItem,
    }

    public enum ItemsChoiceType2
    {
        ByteSize,
        ConfigData,
        BootStrap,
    }

}
