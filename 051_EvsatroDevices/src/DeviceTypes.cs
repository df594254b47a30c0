namespace Evsatro.Devices
{
    /// <summary>
    /// The device types of the fieldbus devices the EtherCAT and EtherNet/IP helpers tell apart;
    /// the older helper copies use these numbers.
    /// </summary>
    public enum DeviceTypes
    {
        /// <summary>EtherCAT master.</summary>
        Master = 64,

        /// <summary>EtherCAT slave.</summary>
        Slave = 65,

        /// <summary>EtherNet/IP scanner.</summary>
        Scanner = 100,

        /// <summary>EtherNet/IP scanner submodule.</summary>
        ScannerSubmodule = 101,

        /// <summary>EtherNet/IP module below a scanner.</summary>
        EthernetScannerSubModule = 102,

        /// <summary>EtherNet/IP adapter submodule.</summary>
        AdapterSubmmodule = 102,

        /// <summary>EtherNet/IP adapter, local or remote.</summary>
        AdapterLocalRemote = 120,
    }
}
