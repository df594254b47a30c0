namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// The parameters of an Ethernet interface connector that EthernetHelper reads by name; the
    /// older EthernetHelper (EthernetHelper.2.cs) reads them by these numbers.
    /// </summary>
    public static class ParameterID
    {
        public const long IP = 1;
        public const long SubnetMask = 2;
        public const long Gateway = 3;
        public const long IpA = 4;
        public const long IpB = 5;
        public const long Redundancy = 6;
        public const long IpBActive = 13;
        public const long IpMethod = 14;
        public const long OperationModeNX3030 = 15;
        public const long EthEnableNetwork = 16;
        public const long SupportsIpEth = 19;
        public const long ObterIPAutomatic = 20;
        public const long DhcpClient = 20;
    }
}
