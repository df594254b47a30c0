namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Identifier for the Ethernet Channels (A, B or 1 - 6)
    /// </summary>
    public enum EthernetChannelId : int
    {
        /// <summary>Invalid Ethernet Channel</summary>
        InvalidChannel             = 0x00,
        /// <summary>Channel A - IHM channel</summary>
        ChannelA    = 0x02,
        /// <summary>Channel B - Network request channel</summary>
        ChannelB    = 0x03,
        /// <summary>Channel 1</summary>
        Channel1                   = 0x04,
        /// <summary>Channel 2</summary>
        Channel2                   = 0x05,
        /// <summary>Channel 3</summary>
        Channel3                   = 0x06,
        /// <summary>Channel 4</summary>
        Channel4                   = 0x07,
        /// <summary>Channel 5</summary>
        Channel5                   = 0x08,
        /// <summary>Channel 6</summary>
        Channel6                   = 0x09
    }

    /// <summary>
    /// Identifier for the Ethernet Fields
    /// </summary>
    public enum EthernetFieldsEnum : int
    {
        /// <summary>Subnet Mask field</summary>
        SubnetMask = 0x00,
        
        /// <summary>Gateway field</summary>
        Gateway = 0x01,
        
        /// <summary>IP A Active field</summary>
        IpAActive = 0x02,

        /// <summary>IP A Non active field</summary>
        IpANonActive = 0x03,
        
        /// <summary>IP B Active field</summary>
        IpBActive = 0x04,

        /// <summary>IP B Non active field</summary>
        IpBNonActive = 0x05,

        /// <summary>
        /// Determines whether the module should obtain the ip automatically or not
        /// </summary>
        ObtainIpAutomatic = 0x06
    }

    /// <summary>
    /// Identifier for the Fixed IP method
    /// </summary>
    public enum IpMethodEnum : int
    {
        /// <summary>Fixed IP method</summary>
        FixedIP        = 0x00,
        /// <summary>Exchange IP method</summary>
        ExchangeIp     = 0x01,
        /// <summary>Active IP method</summary>
        ActiveIP       = 0x02,
        /// <summary>Multiple IP method</summary>
        MultipleIp     = 0x03,
        /// <summary>Simultaneous IP method</summary>
        SimultaneousIp = 0x04
    }
}
