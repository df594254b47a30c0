/*
 * Declares the enums used to configure Ethernet ports: IP method choices, field identifiers,
 * combinable validation flags and channel identifiers. Channels start at 2, and 0 marks an invalid
 * channel.
 */
using System;

namespace Evsatro.Devices.Configurations.Helpers
{
    public enum IpMethodEnum
    {
        FixedIP = 0,
        ExchangeIp = 1,
        ActiveIP = 2,
        MultipleIp = 3,
        SimultaneousIp = 4
    }

    public enum EthernetFieldsEnum
    {
        SubnetMask = 0,
        Gateway = 1,
        IpAActive = 2,
        IpANonActive = 3,
        IpBActive = 4,
        IpBNonActive = 5,
        ObtainIpAutomatic = 6
    }

    [Flags]
    public enum EthernetValidationOptions
    {
        None = 0,
        /// <summary>
        /// Flag bits sit four positions apart, so options combine with bitwise OR; for example
        /// SupportDhcp | SupportIpMethod is 16 + 256 = 272.
        /// </summary>
        SupportEmptyGateway = 1 << 0,
        SupportDhcp = 1 << 4,
        SupportIpMethod = 1 << 8,
        SupportSwitchoverOnFail = 1 << 12,
        SupportSameSubnet = 1 << 16,
        IsNX5000 = 1 << 20,
        AlwaysEnabled = 1 << 24
    }

    public enum EthernetChannelId
    {
        InvalidChannel = 0,
        // Assigning the enum values according to their packet (left and right) index for better readability
        ChannelA = 2,
        ChannelB = 3,
        Channel1 = 4,
        Channel2 = 5,
        Channel3 = 6,
        Channel4 = 7,
        Channel5 = 8,
        Channel6 = 9
    }
}
