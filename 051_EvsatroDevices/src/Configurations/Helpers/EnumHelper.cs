using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.Configurations.Helpers
{
    public enum EthernetFieldsEnum
    {
        SubnetMask,
        Gateway,
        IpAActive,
        IpANonActive,
        IpBActive,
        IpBNonActive,
        ObtainIpAutomatic
    }

    /// <summary>
    /// Values start at 2 and 1 is unassigned, so channel numbers are not ordinal indexes.
    /// </summary>
    public enum EthernetChannelId
    {
        InvalidChannel = 0,
        ChannelA = 2,
        ChannelB = 3,
        Channel1 = 4,
        Channel2 = 5,
        Channel3 = 6,
        Channel4 = 7,
        Channel5 = 8,
        Channel6 = 9
    }

    public enum IpMethodEnum
    {
        FixedIP = 0,
        ExchangeIp = 1,
        ActiveIP = 2,
        MultipleIp = 3,
        SimultaneousIp = 4
    }

    /// <remarks>Valores precisam ser potencias do 2 para que possa combinar um com outro via bitwise</remarks>
    [System.Flags]
    public enum EthernetValidationOptions
    {
        /// <summary>
        /// Flags sit four bits apart, e.g. SupportDhcp | SupportIpMethod = 16 + 256 = 272.
        /// </summary>
        None = 0,
        SupportEmptyGateway = 1 << 0,
        SupportDhcp = 1 << 4,
        SupportIpMethod = 1 << 8,
        SupportSwitchoverOnFail = 1 << 12,
        SupportSameSubnet = 1 << 16,
        IsNX5000 = 1 << 20,
        AlwaysEnabled = 1 << 24
    }

    /// <summary>
    /// The address parameters of a NET connector that the net information command writes (the
    /// numbers its older copy writes): its address, mask and gateway, and on redundant systems the
    /// partner's address and mask.
    /// </summary>
    public enum EthernetNetConnectorParameter
    {
        Ip = 1,
        Subnet = 2,
        Gateway = 3,
        IpPartner = 4,
        SubnetPartner = 5
    }
}
