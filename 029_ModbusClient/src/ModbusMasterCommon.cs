namespace Modbus.Client
{
    /// <summary>
    /// Represents the specific constants.
    /// </summary>
    public static class ModbusMasterCommon
    {
        /// <summary>
        /// The device identifier.
        /// </summary>
        public const string DeviceId = "1026 F014";

        /// <summary>
        /// The Fieldbus connector name.
        /// </summary>
        public const string ConnectorName = "Nexto.MB_MASTER";

        /// <summary>
        /// The help file.
        /// </summary>
        public const string HelpFile = "Veltebex.Hadron.Modbus.Master.chm";

        /// <summary>
        /// The Cpu module id.
        /// </summary>
        public const string DeviceModuleId = "0";

        /// <summary>
        /// The parameter identifier of the send delay.
        /// </summary>
        public const long SendDelayParameterId = 4;

        /// <summary>
        /// The parameter identifier of the minimum interframe.
        /// </summary>
        public const long MinimumInterframeParameterId = 5;

        /// <summary>
        /// The slave device's address parameter Id.
        /// </summary>
        public const long SlaveAddressParameterId = 0;

        /// <summary>
        /// The retry count for modbus operations parameter Id.
        /// </summary>
        public const long MaximumNumberOfRetriesParameterId = 3;
    }
}
