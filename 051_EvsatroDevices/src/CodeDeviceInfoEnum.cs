namespace Evsatro.Devices
{
    /// <summary>
    /// The module types of the connectors a controller's device description gives.
    /// </summary>
    public static class CodeDeviceInfoEnum
    {
        /// <summary>
        /// The controller's commander module (the connector with the CPU redundancy parameter);
        /// the older RedundancyHelper names the same type NxM340ModuleTypeCode.
        /// </summary>
        public const int CH_COMMANDER_MODULE = 40065;
    }
}
