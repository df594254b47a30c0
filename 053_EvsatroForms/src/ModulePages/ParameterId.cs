using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Forms.ModulePages
{
    /// <summary>
    /// The ids of the connector parameters the device-editor pages and their dialogs read and write,
    /// under the names the pages give them (the numbers are ParameterHelper's).
    /// </summary>
    internal static class ParameterId
    {
        /// <summary>NIC teaming of an Ethernet connector (its redundant communication).</summary>
        public const long EnableCluster = ParameterHelper.ParameterEnableRedundancyComm;

        /// <summary>Switch mode of an Ethernet connector.</summary>
        public const long EnableClusterRedundancy = ParameterHelper.ParameterEnableSwitchMode;

        public const long RstpTestPeriod = ParameterHelper.ParameterRedundancyPeriodTest;

        public const long RstpTestRetries = ParameterHelper.ParameterRedundancyRetriesTest;

        public const long RstpSwitchingPeriod = ParameterHelper.ParameterSwitchingTest;

        public const long EnableSwitchOverOnFailure = ParameterHelper.ParameterEnableSwitchoverOnFailure;

        public const long RstpLoopProtection = ParameterHelper.ParameterLoopProtectionModes;

        public const long RstpBridgePriority = ParameterHelper.ParameterRstpBridgePriority;

        public const long RstpMaxAge = ParameterHelper.ParameterRstpMaxAge;

        public const long RstpHelloTime = ParameterHelper.ParameterRstpHelloTime;

        public const long RstpForwardDelay = ParameterHelper.ParameterRstpForwardDelay;

        public const long RstpTxHoldCount = ParameterHelper.ParameterRstpTxHoldCount;

        public const long RstpPortsPathCost = ParameterHelper.ParameterRstpPathCost;

        public const long RstpAutoPortsPathCost = ParameterHelper.ParameterRstpAutoPathCost;
    }
}
