namespace Evsatro.Devices
{
    // The parameters of an Ethernet channel connector that the controller data reads by name;
    // the older NX3030Data copy reads them by these numbers.

    /// <summary>
    /// The parameters of an Ethernet interface.
    /// </summary>
    public enum EthernetParameters_ChanInfo : long
    {
        HAS_REDUNDANCY = 0x00000001,
    }

    /// <summary>
    /// The service settings of an Ethernet channel.
    /// </summary>
    public enum EthernetChannelData_ChanInfo : long
    {
        ETH_IP_SRV_SOE_STATUS = 0x00000006,
    }
}
