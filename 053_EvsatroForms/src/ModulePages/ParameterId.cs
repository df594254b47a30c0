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

        /// <summary>
        /// The offset of the CPU's IEC checksum marker, whose presence hides the diagnostics markers. No
        /// file gives its number: it was chosen here, the free one among the diagnostics markers' ids.
        /// </summary>
        public const long IecChecksumMarkerOffset = 2147483731L;

        public const long DiagMarkerOffset = ParameterHelper.ParameterDiagMarkerOffset;

        public const long DiagMarkerLength = ParameterHelper.ParameterDiagMarkerLength;

        /// <summary>The length of the internal diagnostics the CPU reads (its status).</summary>
        public const long InternalDiagReadLength = ParameterHelper.ParameterDiagMarkerSize;

        /// <summary>The length of the internal diagnostics the CPU writes (its asynchronous blocks).</summary>
        public const long InternalDiagWriteLength = ParameterHelper.ParameterDiagMarkerSize2;

        public const long RetainMarkerOffset = ParameterHelper.ParameterRetainMarkerOffset;

        public const long RetainMarkerLength = ParameterHelper.ParameterRetainMarkerLength;

        public const long PersistentMarkerOffset = ParameterHelper.ParameterPersistentMarkerOffset;

        public const long PersistendMarkerLength = ParameterHelper.ParameterPersistentMarkerLength;

        /// <summary>The run mode while the PLC runs, the CPU's hot swap mode.</summary>
        public const long RunModeWhilePLCRunning = ParameterHelper.ParameterHotSwap;

        public const long StartAppAfterWatchdog = ParameterHelper.ParameterStartAppAfterWatchdog;

        public const long InitialTimeout = ParameterHelper.ParameterInitialTimeout;

        public const long AckDelay = ParameterHelper.ParameterAckDelay;

        public const long CANTermination = ParameterHelper.ParameterCANTermination;

        /// <summary>A message per task, on the CPU's bus connector.</summary>
        public const long SystemPropertiesMessagePerTask = ParameterHelper.ParameterEnableTaskMessage;
    }
}
