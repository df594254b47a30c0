namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// The EtherNet/IP devices and connectors the editor supports: the device types of scanner,
    /// remote device and module (CIPConstants), the module type of the local adapter's connector
    /// and of the local I/O modules plugged into it.
    /// </summary>
    public enum SupportedProtocol
    {
        EtherNetIP_Scanner = CIPConstants.ETHERNETIPSCANNER_TYPE,
        EtherNetIP_Device = CIPConstants.ETHERNETIPTARGET_TYPE,
        EtherNetIP_Module = CIPConstants.ETHERNETIPMODUL_TYPE,
        EtherNetIP_Adapter = CIPConstants.ETHERNETIPADAPTER_TYPE,
        Local_IO = CIPConstants.ETHERNETIPADAPTER_TYPE + 1
    }
}
