namespace Modbus.Client
{
    /// <summary>
    /// Represents the specific constants.
    /// </summary>
    public static class ModbusClientCommon
    {
        /// <summary>
        /// The device identifier.
        /// </summary>
        public const string DeviceId = "1026 F012";

        /// <summary>
        /// The Fieldbus connector name.
        /// </summary>
        public const string ConnectorName = "Nexto.MB_CLIENT";

        /// <summary>
        /// The Cpu 5100 connector name.
        /// </summary>
        public const string NX5100ConnectorName = "Nexto.NX5100_DEVICE";

        /// <summary>
        /// The help file.
        /// </summary>
        public const string HelpFile = "Veltebex.Hadron.Modbus.Client.chm";

        /// <summary>
        /// The Cpu module id.
        /// </summary>
        public const string DeviceModuleId = "0";

        /// <summary>
        /// The NX5100 module identifier.
        /// </summary>
        public const string NX5100ModuleId = "1";

        /// <summary>
        /// The NX1001 module identifier.
        /// </summary>
        public const string NX1001ModuleId = "2";

        /// <summary>
        /// The NX2001 module identifier.
        /// </summary>
        public const string NX2001ModuleId = "3";

        /// <summary>
        /// The NX6000 module identifier.
        /// </summary>
        public const string NX6000ModuleId = "4";

        /// <summary>
        /// The NX6100 module identifier.
        /// </summary>
        public const string NX6100ModuleId = "5";

        /// <summary>
        /// The parameter identifier of the slave address.
        /// </summary>
        public const long SlaveAddressParameterId = 0;

        /// <summary>
        /// The parameter identifier of the destination ip.
        /// </summary>
        public const long DestinationIPParameterId = 3;

        /// <summary>
        /// The parameter identifier of the tcp port.
        /// </summary>
        public const long TcpPortParameterId = 4;

        /// <summary>
        /// The parameter identifier of the maximum simultaneous request.
        /// </summary>
        public const long MaximumSimultaneousRequestParameterId = 5;

        /// <summary>
        /// The parameter identifier of the inactive time.
        /// </summary>
        public const long InactiveTimeParameterId = 6;

        /// <summary>
        /// The parameter identifier of the mode.
        /// </summary>
        public const long ModeParameterId = 7;

        /// <summary>
        /// The parameter identifier of the protocol.
        /// </summary>
        public const long ProtocolParameterId = 4;

        /// <summary>
        /// The communication timeout parameter identifier.
        /// </summary>
        public const long CommunicationTimeoutParameterId = 1;

        /// <summary>
        /// The subnetWork mask parameter identifier.
        /// </summary>
        public const long SubnetworkMaskParameterId = 8;

        /// <summary>
        /// The gateway address parameter identifier.
        /// </summary>
        public const long GatewayAddressParameterId = 9;
    }
}
