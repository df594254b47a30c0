namespace Evsatro.Devices.Configurations.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Utilities;

    /// <summary>
    /// It contains all parameter ids eventually references to configurations or other device modules,
    /// and methods utility to manipulate the parameters.
    /// </summary>
    public static class ParameterHelper
    {
        /// <summary>
        /// Connector id of the CPU parameters private section.
        /// </summary>
        public const int CpuParametersPrivateSectionConnectorId = 3;

        /// <summary>
        /// Module type of the module which holds parameters of an ethernet connection
        /// </summary>        
        public const int MediaIndependentInterfaceConnectorId = 1;

        /// <summary>
        /// Parameter id of the communication status.
        /// </summary>
        public const int ParameterCommunicationStatus = 0xA;

        /// <summary>
        /// the Addr RTU (Slave address)
        /// </summary>
        public const int ParameterDestAddrRtuMaster = 0;

        /// <summary>
        /// The destination address of the Ethernet client.
        /// </summary>
        public const int ParameterDestAddrEthClient = 0xB;

        /// <summary>
        /// Redundancy %M area offset parameter id.
        /// </summary>
        public const int ParameterRedundancyMOffset = 10;

        /// <summary>
        /// Redundancy %M area length parameter id.
        /// </summary>
        public const int ParameterRedundancyMLength = 6;

        /// <summary>
        /// Redundancy %I area offset parameter id.
        /// </summary>
        public const int ParameterRedundancyIOffset = 11;

        /// <summary>
        /// Redundancy %I area length parameter id.
        /// </summary>
        public const int ParameterRedundancyILength = 7;

        /// <summary>
        /// Redundancy %Q driver area offset parameter id.
        /// </summary>
        public const int ParameterRedundancyQOffsetDvr = 12;

        /// <summary>
        /// Redundancy %Q driver area length parameter id.
        /// </summary>
        public const int ParameterRedundancyQLengthDvr = 8;

        /// <summary>
        /// Redundancy %Q diagnostic area offset parameter id.
        /// </summary>
        public const int ParameterRedundancyQOffsetDiag = 13;

        /// <summary>
        /// Redundancy %Q diagnostic area length parameter id.
        /// </summary>
        public const int ParameterRedundancyQLengthDiag = 9;

        /// <summary>
        /// Device description parameter id.
        /// </summary>
        public const long ParameterDeviceDescription = 0x85000004;

        /// <summary>
        /// Generate error on watchdog parameter id.
        /// </summary>
        public const long ParameterGenerateErrorWatchDog = 0x85000006;

        /// <summary>
        /// Task interval configuration parameter id.
        /// </summary>
        public const long ParameterIntervalTaskConfiguration = 0x85000007;

        /// <summary>
        /// Task interval increment configuration parameter id.
        /// </summary>
        public const long ParameterIntervalTaskConfigurationIncrement = 0x85000009;

        /// <summary>
        /// Check retain and persistent areas parameter id.
        /// </summary>
        public const long ParameterCheckAreaRetainPersistent = 0x85000008;

        /// <summary>
        /// Cluster redundancy enable parameter id.
        /// </summary>
        public const long ParameterClusterRedEnable = 0x85000005;

        /// <summary>
        /// Enable expert settings parameter id.
        /// </summary>
        public const long ParameterEnableExpertSettings = 0x30000000;

        /// <summary>
        /// Distributed clock enable parameter id.
        /// </summary>
        public const long ParameterDCEnable = 0x60010000;

        /// <summary>
        /// Distributed clock Sync1 enable parameter id.
        /// </summary>
        public const long ParameterDCSync1Enable = 0x60030000;

        /// <summary>
        /// Mapping polling parameter id.
        /// </summary>
        public const int ParameterMappingPoling = 9;

        /// <summary>
        /// Mapping timeout parameter id.
        /// </summary>
        public const int ParameterMappingTimeOut = 1;

        /// <summary>
        /// Embedded files parameter id.
        /// </summary>
        public const long ParameterEmbeddedFiles = 0x80000090;

        /// <summary>
        /// MCF file parameter id.
        /// </summary>
        public const long ParameterMCFFile = 0x80000091;

        /// <summary>
        /// CPU summarized diagnostic info parameter id.
        /// </summary>
        public const long ParameterCpuSumDiagInfo = 0x80000050;

        /// <summary>
        /// Diagnostic info parameter id (second variant).
        /// </summary>
        public const long ParameterDiagInfo2 = 0x80000000;

        /// <summary>
        /// Serial interface name parameter id.
        /// </summary>
        public const long ParameterSerialInterfaceName = 0;

        /// <summary>
        /// Serial handshake parameter id.
        /// </summary>
        public const long ParameterSerialHandshake = 6;

        /// <summary>
        /// Boot mode parameter id.
        /// </summary>
        public const long ParameterBootMode = 0x80000010;

        /// <summary>
        /// Generate VF init parameter id.
        /// </summary>
        public const long ParameterVFInitGenerate = 0x8500000F;

        /// <summary>
        /// Serial type parameter id.
        /// </summary>
        public const long ParameterSerialType = 1;

        /// <summary>
        /// Hot swap parameter id.
        /// </summary>
        public const long ParameterHotSwap = 0x80000060;

        /// <summary>
        /// EtherCAT slave Sync0 cycle time parameter id.
        /// </summary>
        public const long EtcSlaveCycleTimeSync0 = 0x60005000;

        /// <summary>
        /// EtherCAT slave Sync1 cycle time parameter id.
        /// </summary>
        public const long EtcSlaveCycleTimeSync1 = 0x60025000;

        /// <summary>
        /// Serial stop bits parameter id.
        /// </summary>
        public const long ParameterSerialStopBits = 5;

        /// <summary>
        /// Diagnostic marker offset parameter id.
        /// </summary>
        public const long ParameterDiagMarkerOffset = 0x80000051;

        /// <summary>
        /// Diagnostic marker size parameter id.
        /// </summary>
        public const long ParameterDiagMarkerSize = 0x80000052;

        /// <summary>
        /// Second diagnostic marker offset parameter id.
        /// </summary>
        public const long ParameterDiagMarkerOffset2 = 0x80000054;

        /// <summary>
        /// Second diagnostic marker size parameter id.
        /// </summary>
        public const long ParameterDiagMarkerSize2 = 0x80000055;

        /// <summary>
        /// Serial parity parameter id.
        /// </summary>
        public const long ParameterSerialParity = 3;

        /// <summary>
        /// Start application after watchdog parameter id.
        /// </summary>
        public const long ParameterStartAppAfterWatchdog = 0x80000040;

        /// <summary>
        /// CAN termination parameter id.
        /// </summary>
        public const long ParameterCANTermination = 0x80000042;

        /// <summary>
        /// Serial baudrate parameter id.
        /// </summary>
        public const long ParameterSerialBaudrate = 2;

        /// <summary>
        /// Allow copy from flash parameter id.
        /// </summary>
        public const long ParameterAllowCopyFromFlash = 0x80000020;

        /// <summary>
        /// Allow copy from SD parameter id.
        /// </summary>
        public const long ParameterAllowCopyFromSD = 0x80000021;

        /// <summary>
        /// Initial timeout parameter id.
        /// </summary>
        public const long ParameterInitialTimeout = 0x80000030;

        /// <summary>
        /// Acknowledge delay parameter id.
        /// </summary>
        public const long ParameterAckDelay = 0x80000031;

        /// <summary>
        /// Diagnostic marker length parameter id.
        /// </summary>
        public const long ParameterDiagMarkerLength = 0x80000055;

        /// <summary>
        /// Diagnostic variable parameter id.
        /// </summary>
        public const long DiagnosticVariableParameterId = 0x80000016;

        /// <summary>
        /// Network interface parameter id.
        /// </summary>
        public const long ParameterNetworkInterface = 0;

        /// <summary>
        /// Enable dynamic MAC parameter id.
        /// </summary>
        public const long ParameterEnableDynamicMac = 7;

        /// <summary>
        /// Redundancy test period parameter id.
        /// </summary>
        public const long ParameterRedundancyPeriodTest = 8;

        /// <summary>
        /// Redundancy test retries parameter id.
        /// </summary>
        public const long ParameterRedundancyRetriesTest = 9;

        /// <summary>
        /// Switching test parameter id.
        /// </summary>
        public const long ParameterSwitchingTest = 10;

        /// <summary>
        /// Serial data bits parameter id.
        /// </summary>
        public const long ParameterSerialDataBits = 4;

        /// <summary>
        /// Serial mode parameter id.
        /// </summary>
        public const long ParameterSerialMode = 7;

        /// <summary>
        /// UART receive threshold parameter id.
        /// </summary>
        public const long ParameterUartRxThreshold = 9;

        /// <summary>
        /// Disable RX on TX parameter id.
        /// </summary>
        public const long ParameterDisableRXOnTX = 10;

        /// <summary>
        /// RX on DCD event parameter id.
        /// </summary>
        public const long ParameterRxDcdEvent = 12;

        /// <summary>
        /// RX on CTS event parameter id.
        /// </summary>
        public const long ParameterRxCtsEvent = 13;

        /// <summary>
        /// Enable COM termination parameter id.
        /// </summary>
        public const long ParameterEnableComTermination = 14;

        /// <summary>
        /// IO points parameter id.
        /// </summary>
        public const long ParameterIOPoints = 0x85000003;

        /// <summary>
        /// Quality variable name parameter id.
        /// </summary>
        public const long QualityVariableNameParameterId = 0x800010FF;

        /// <summary>
        /// Hot swap support parameter id.
        /// </summary>
        public const long HotSwapSupportParameterId = 0x80001100;

        /// <summary>
        /// MODBUS destination IP parameter id.
        /// </summary>
        public const long ParameterModbusDestinationIp = 3;

        /// <summary>
        /// MODBUS TCP port parameter id.
        /// </summary>
        public const long ParameterModbusTcpPort = 4;

        /// <summary>
        /// MODBUS slave address parameter id.
        /// </summary>
        public const long ParameterModbusSlaveAddress = 0;

        /// <summary>
        /// Instance id parameter id.
        /// </summary>
        public const long InstanceIdParameter = 0x80000001;

        /// <summary>
        /// CPU rack address parameter id.
        /// </summary>
        public const long ParameterCpuRackAddress = 0x80000010;

        /// <summary>
        /// EtherCAT address parameter id.
        /// </summary>
        public const long ParameterEtherCatAddress = 0x40110000;

        /// <summary>
        /// Data size parameter id.
        /// </summary>
        public const long ParameterDataSize = 3;

        /// <summary>
        /// Data start address parameter id.
        /// </summary>
        public const long ParameterDataStartAddress = 2;

        /// <summary>
        /// Start address parameter id.
        /// </summary>
        public const long ParameterStartAddress = 2;

        /// <summary>
        /// Start address of the disabling mapping parameter id.
        /// </summary>
        public const long ParameterStartAddressDisablingMapping = 10;

        /// <summary>
        /// IEC parameter id.
        /// </summary>
        public const long ParameterIec = 4;

        /// <summary>
        /// Rack type parameter id.
        /// </summary>
        public const long ParameterRackType = 0x80000071;

        /// <summary>
        /// Retain marker offset parameter id.
        /// </summary>
        public const long ParameterRetainMarkerOffset = 0x80000080;

        /// <summary>
        /// Retain marker length parameter id.
        /// </summary>
        public const long ParameterRetainMarkerLength = 0x80000081;

        /// <summary>
        /// Persistent marker offset parameter id.
        /// </summary>
        public const long ParameterPersistentMarkerOffset = 0x80000082;

        /// <summary>
        /// Persistent marker length parameter id.
        /// </summary>
        public const long ParameterPersistentMarkerLength = 0x80000083;

        /// <summary>
        /// IO module address interrupt parameter id.
        /// </summary>
        public const uint ParameterIOModuleAddressInterrupt = 0x80000075;

        /// <summary>
        /// Diagnostic info parameter id.
        /// </summary>
        public const long ParameterDiagInfo = 0x80000002;

        /// <summary>
        /// Read only parameter id.
        /// </summary>
        public const long ParameterReadOnly = 11;

        /// <summary>
        /// Maximum requests parameter id.
        /// </summary>
        public const long ParameterMaxReq = 5;

        /// <summary>
        /// Read data start address parameter id.
        /// </summary>
        public const long ParameterDataStartAddressRead = 3;

        /// <summary>
        /// Read data size parameter id.
        /// </summary>
        public const long ParameterDataSizeRead = 4;

        /// <summary>
        /// Read IEC parameter id.
        /// </summary>
        public const long ParameterIecRead = 5;

        /// <summary>
        /// Write data start address parameter id.
        /// </summary>
        public const long ParameterDataStartAddressWrite = 6;

        /// <summary>
        /// Write data size parameter id.
        /// </summary>
        public const long ParameterDataSizeWrite = 7;

        /// <summary>
        /// Write IEC parameter id.
        /// </summary>
        public const long ParameterIecWrite = 8;

        /// <summary>
        /// MODBUS function parameter id.
        /// </summary>
        public const long ParameterModbusFunction = 2;

        /// <summary>
        /// MODBUS RTU parameter id.
        /// </summary>
        public const long ParameterModbusRtu = 4;

        /// <summary>
        /// TCP port parameter id.
        /// </summary>
        public const long ParameterTcpPort = 5;

        /// <summary>
        /// Slave address parameter id.
        /// </summary>
        public const long ParameterSlaveAddress = 7;

        /// <summary>
        /// Disabling mappings parameter id.
        /// </summary>
        public const long ParameterDisablingMappings = 3;

        /// <summary>
        /// Disabling mappings of a MODBUS device parameter id.
        /// </summary>
        public const long ParameterDisablingMappingsModbusDevice = 2;

        /// <summary>
        /// Task name parameter id.
        /// </summary>
        public const long ParameterTaskName = 0;

        /// <summary>
        /// Task cycle parameter id.
        /// </summary>
        public const long ParameterTaskCycle = 1;

        /// <summary>
        /// Mapping index parameter id.
        /// </summary>
        public const long ParameterMappingIndex = 1;

        /// <summary>
        /// Current consumption parameter id.
        /// </summary>
        public const long ParameterCurrentId = 0x85000000;

        /// <summary>
        /// Maximum current consumption of the UCP parameter id.
        /// </summary>
        public const long ParameterMaxCurrentConsumptionOfUCPId = 0x8500000E;

        /// <summary>
        /// Redundant current consumption parameter id.
        /// </summary>
        public const long ParameterRedundantCurrentId = 0x85000005;

        /// <summary>
        /// Slots parameter id.
        /// </summary>
        public const long ParameterSlotsId = 0x85000001;

        /// <summary>
        /// Redundancy parameter id.
        /// </summary>
        public const long ParameterRedundancyId = 3;

        /// <summary>
        /// Minimum version parameter id.
        /// </summary>
        public const long ParameterMinVersion = 0x85000002;

        /// <summary>
        /// Maximum child count parameter id.
        /// </summary>
        public const long ParameterMaxChildCount = 8;

        /// <summary>
        /// Write filter IP parameter id.
        /// </summary>
        public const long ParameterWriteFilterIPId = 5;

        /// <summary>
        /// Write filter mask parameter id.
        /// </summary>
        public const long ParameterWriteFilterMaskId = 6;

        /// <summary>
        /// Read filter IP parameter id.
        /// </summary>
        public const long ParameterReadFilterIPId = 7;

        /// <summary>
        /// Read filter mask parameter id.
        /// </summary>
        public const long ParameterReadFilterMaskId = 8;

        /// <summary>
        /// The ID of the pulse catch elongation time.
        /// </summary>
        public const long ParameterPulseCatchElongationTime = 0x61001004;

        /// <summary>
        /// The ID of the IO events available parameter.
        /// </summary>
        public const long ParameterIOEventsAvailable = 0x8000000A;

        /// <summary>
        /// The ID of the event enable parameter.
        /// </summary>
        public const uint ParameterEventEnable = 0x8000000C;

        /// <summary>
        /// The ID of the event mask parameter.
        /// </summary>
        public const uint ParameterEventMask = 0x8000000D;

        /// <summary>
        /// The ID of the event IO start parameter.
        /// </summary>
        public const uint ParameterEventIOStart = 0x8000000E;

        /// <summary>
        /// The ID of the max size an IO event property can have.
        /// </summary>
        public const int ParameterEventIOSize = 8;

        /// <summary>
        /// The Number of Inputs parameter id.
        /// </summary>
        public const int ParameterNumberOfInputs = 0;

        /// <summary>
        /// The Number of Outputs parameter id.
        /// </summary>
        public const int ParameterNumberOfOutputs = 0x10000;

        /// <summary>
        /// The Number of Outputs limit.
        /// </summary>
        public const uint ParameterNumberOfOutputsLimit = 0x80001051;

        /// <summary>
        /// The Number of Inputs limit.
        /// </summary>
        public const uint ParameterNumberOfInputsLimit = 0x80001052;

        #region Connector with Id parameters

        /// <summary>
        /// Connector name of the Nexto CYTATRO.
        /// </summary>
        public const string ConnectorInterface = "Nexto.CYTATRO";

        /// <summary>
        /// Connector name of the Nexto NX3003.
        /// </summary>
        public const string ConnectorInterfaceNX3003 = "Nexto.NX3003";

        /// <summary>
        /// Connector name of the Nexto NX3004.
        /// </summary>
        public const string ConnectorInterfaceNX3004 = "Nexto.NX3004";

        /// <summary>
        /// Connector name of the Nexto NX3005.
        /// </summary>
        public const string ConnectorInterfaceNX3005 = "Nexto.NX3005";

        /// <summary>
        /// Connector name of the Nexto NX3010.
        /// </summary>
        public const string ConnectorInterfaceNX3010 = "Nexto.NX3010";

        /// <summary>
        /// Connector name of the Nexto NX3020.
        /// </summary>
        public const string ConnectorInterfaceNX3020 = "Nexto.NX3020";

        /// <summary>
        /// Connector name of the Nexto NX3030.
        /// </summary>
        public const string ConnectorInterfaceNX3030 = "Nexto.NX3030";

        /// <summary>
        /// Connector name of the Nexto NX5100.
        /// </summary>
        public const string ConnectorInterfaceNX5100 = "Nexto.NX5100";

        /// <summary>
        /// Connector name of the Nexto NX5101.
        /// </summary>
        public const string ConnectorInterfaceNX5101 = "Nexto.NX5101";

        /// <summary>
        /// Connector name of the Nexto XP300.
        /// </summary>
        public const string ConnectorInterfaceXP300 = "Nexto.XP300";

        /// <summary>
        /// Connector name of the Nexto XP315.
        /// </summary>
        public const string ConnectorInterfaceXP315 = "Nexto.XP315";

        /// <summary>
        /// Connector name of the Nexto XP325.
        /// </summary>
        public const string ConnectorInterfaceXP325 = "Nexto.XP325";

        /// <summary>
        /// Connector name of the Nexto XP340.
        /// </summary>
        public const string ConnectorInterfaceXP340 = "Nexto.XP340";

        /// <summary>
        /// Connector name of the Nexto MII.
        /// </summary>
        public const string ConnectorInterfaceMii = "Nexto.MII";

        /// <summary>
        /// Connector name of the Nexto ETH.
        /// </summary>
        public const string ConnectorInterfaceEth = "Nexto.ETH";

        /// <summary>
        /// Connector name of the Nexto COM.
        /// </summary>
        public const string ConnectorInterfaceCom = "Nexto.COM";

        /// <summary>
        /// Connector name of the Nexto IO.
        /// </summary>
        public const string ConnectorInterfaceIO = "Nexto.IO";

        /// <summary>
        /// Connector name of the Profibus Parameteres
        /// </summary>
        public const string ConnectorInterfaceProfibus = "Common.DP";

        /// <summary>
        /// Module type of the Profibus slave connector.
        /// </summary>
        public const int ConnectorProfibusSlaveModuleType = 36;

        /// <summary>
        /// Connector name of the Nexto Redundancy.
        /// </summary>
        public const string ConnectorInterfaceNextoRedundancy = "Nexto.Redundancy";

        /// <summary>
        /// Connector name of the MODBUS Client
        /// </summary>
        public const string ConnectorInterfaceModbusClient = "Nexto.MB_CLIENT";

        /// <summary>
        /// Parameter custom item name TCP PortsParameters
        /// </summary>
        public const string TcpParameterCustomItemName = "TCP_PortsParameters";
        #endregion

        #region Parameter Id

        /// <summary>
        /// Parameter id of the DP Parameters.
        /// Profibus Master.
        /// </summary>
        public const int ParameterDpParametersProfibus = 0x50000;

        /// <summary>
        /// Parameter id of the parameters of DP Slaves.
        /// </summary>
        public const int ParameterDpParametersProfibusSlaveModule = 0x50001;

        /// <summary>
        /// ParameterSymbolicValuesProfibusSlave
        /// </summary>
        public const int ParameterSymbolicValuesProfibusSlave = 0x80000;

        /// <summary>
        /// Parameter Start Address Slave Diagnostic
        /// </summary>
        public const long ParameterStartAddressSlaveDiagnostic = 0x80000005;

        /// <summary>
        /// Parameter Revision Number Of The Slave
        /// </summary>
        public const long ParameterRevisionNumberOfTheSlave = 0x40101803;

        /// <summary>
        /// Failure Mode
        /// </summary>
        public const long ParameterFailureMode = 0x80000007;

        /// <summary>
        /// Parameter User Specific Diagnostics To Slaves
        /// </summary>
        public const long ParameterUseSpecificDiagnosticsToSlaves = 0x80000017;

        /// <summary>
        /// Slave Max Diag Data Len
        /// </summary>
        public const long ParameterSlaveMaxDiagDataLen = 0x850000A0;

        /// <summary>
        /// Non Veltebex Slave Params
        /// </summary>
        public const long ParameterNonVeltebexSlaveParams = 0x50002;

        /// <summary>
        /// ManualUserChangeStartAddressSlaves
        /// </summary>
        public const long ManualUserChangeStartAddressSlaves = 0x8000000c;

        /// <summary>
        /// Parameter UserCommandOffSet
        /// </summary>
        public const long ParameterUserCommandOffSet = 0x80000008;

        /// <summary>
        /// Parameter FastDiagnosticOffSet
        /// </summary>
        public const long ParameterFastDiagnosticOffSet = 0x8000000B;

        /// <summary>
        /// Parameter NetworkRedundancy
        /// </summary>
        public const long ParameterNetworkRedundancy = 0x80000006;

        /// <summary>
        /// Parameter MasterIdentification
        /// </summary>
        public const long ParameterMasterIdentification = 0x80000009;

        /// <summary>
        /// Parameter NXRedundant
        /// </summary>
        public const long ParameterNXRedundant = 0x8000000A;

        /// <summary>
        /// Parameter id for the digital commands.
        /// </summary>
        public const int ParameterDigitalCommand = 0x1000002;

        /// <summary>
        /// The command input parameter id.
        /// </summary>
        public const int ParameterCommandInput = 0x2000002;

        /// <summary>
        /// Parameter offset of write digital output
        /// </summary>
        public const int ParameterStartAddOffsetDigOut = 0x3;

        /// <summary>
        /// Parameter offset of read digital input
        /// </summary>
        public const int ParameterStartAddOffsetDigIn = 0x2;

        /// <summary>
        /// Offset of the maximum redundancy overhead parameter id.
        /// </summary>
        public const long ParameterOffsetMaximumRedundancyOverhead = 0xE;

        /// <summary>
        /// Byte time of the maximum redundancy overhead parameter id.
        /// </summary>
        public const long ParameterTByteMaximumRedundancyOverhead = 0xF;

        /// <summary>
        /// Maximum size of the redundancy variables parameter id.
        /// </summary>
        public const long ParameterRedundancyVariableMaximumSize = 0x10;

        /// <summary>
        /// The ID of the configuration parameter SNTP service for CPU family.
        /// </summary>
        public const long ParameterCPUSNTPService = 0x80000501;

        /// <summary>
        /// This parameter specifies the Time Zone for the SNTP protocol.
        /// </summary>
        public const long ParameterTimeZone = 0x8001DA32;

        /// <summary>
        /// The XML element all potenial nodes of the SNTP service enablebit disable parameter.
        /// </summary>
        public const string SntpServiceEnableElementName = "SNTP_SERVICE_ENABLE_DISABLE";

        /// <summary>
        /// The XML element all potenial nodes of the SNTP period for synchronization parameter.
        /// </summary>
        public const string SntpSynchronizationPeriodElementName = "PERIOD_FOR_SNTP_SYNCHRONIZATION";

        /// <summary>
        /// The XML element all potenial nodes of the significant error before Clock update parameter.
        /// </summary>
        public const string SntpMinErrorBeforeClockUpdateElementName = "MIN_ERROR_BEFORE_CLOCK_UPDATE";

        /// <summary>
        /// The XML element all potenial nodes of the SNTP Timezone parameter.
        /// </summary>
        public const string SntpTimeZoneElementName = "TIMEZONE";

        /// <summary>
        /// The XML element all potenial nodes of the The IP address of the first SNTP server parameter.
        /// </summary>
        public const string SntpFirstSntpServerIpElementName = "IP_ADD_OF_FIRST_SNTP_SERVER";

        /// <summary>
        /// The XML element all potenial nodes of the The IP address of the second SNTP server parameter.
        /// </summary>
        public const string SntpSecondSntpServerIpElementName = "IP_ADD_OF_SECOND_SNTP_SERVER";

        /// <summary>
        /// Rack number of battery backed variable parameter.
        /// </summary>
        public const long ParameterRackNumber = 0x61001000;

        /// <summary>
        /// Cable type parameter
        /// </summary>
        public const long ParameterCabletype = 0x61001001;

        /// <summary>
        /// Connection Type parameter
        /// </summary>
        public const long ParameterConnectionType = 0x61001002;

        /// <summary>
        /// Multirack structure parameter.
        /// </summary>
        public const long ParameterMultiRackStruct = 0x80000073;

        /// <summary>
        /// CPU slot number in rack parameter.
        /// </summary>
        public const long ParameterCpuSlotNumber = 0x80000074;

        /// <summary>
        /// Parameter that contains the maximum rack number that a system supports.
        /// </summary>
        public const long ParameterMaxNumberOfRacks = 0x80000072;

        /// <summary>
        /// Task interval must be multiple of.
        /// </summary>
        public const long ParameterIntervalTaskConfigurationDefault = 0x30005000;

        /// <summary>
        /// Enable Task Message Parameter
        /// </summary>
        public const long ParameterEnableTaskMessage = 0x30025200;
        #endregion

        #region Intel CPU:

        /// <summary>
        /// IP for Nexto Redundancy Communication
        /// </summary>
        public const long ParameterIP = 1;

        /// <summary>
        /// Netmask for Nexto Redundancy Communication
        /// </summary>
        public const long ParameterNetmask = 2;

        /// <summary>
        /// Gateway for Nexto Redundancy Communication
        /// </summary>
        public const long ParameterGateway = 3;

        /// <summary>
        /// Redundancy IP from PLC A the Non-active one.
        /// </summary>
        public const long ParameterIPPlcANonActive = 4;

        /// <summary>
        /// Redundancy IP from PLC B the Non-active one.
        /// </summary>
        public const long ParameterIpPlcBNonActive = 5;

        /// <summary>
        /// Enable Nexto Redundancy Communication
        /// </summary>
        public const long ParameterEnableRedundancyComm = 6;

        /// <summary>
        /// Redundancy IP from PLC B the Active one.
        /// </summary>
        public const long ParameterIpPlcBActive = 13;

        /// <summary>
        /// Ip Method of Ipv4
        /// </summary>
        public const long ParameterIpMethod = 14;

        /// <summary>
        /// Enable Switch Mode
        /// </summary>
        public const long ParameterEnableSwitchMode = 15;

        /// <summary>
        /// Enable Connector
        /// </summary>
        public const long ParameterEnableConnector = 16;

        /// <summary>
        /// Enable Switchover On Failure
        /// </summary>
        public const long ParameterEnableSwitchoverOnFailure = 17;

        /// <summary>
        /// Enable Eth Name
        /// </summary>
        public const long ParameterEnableEthNameOfConnector = 18;

        /// <summary>
        /// Enable CPSupportsEterCatMaster
        /// </summary>
        public const long ParameterEnableCPSupportsEterCatMaster = 19;

        /// <summary>
        /// Obtain ip address automatic
        /// </summary>
        public const long ParameterObtainIpAutomatic = 20;

        /// <summary>
        /// Paramter to enable the CPU redundancy function
        /// </summary>
        public const long ParameterEnableCpuRedundancy = 0x8500000B;

        /// <summary>
        /// Parameter to store the ID of the main CPU
        /// </summary>
        public const long ParameterPrimaryCpuGuid = 0x8500000C;

        /// <summary>
        /// Number of changes on the MCF file generation
        /// </summary>
        public const long ParameterCounterChangesMCF = 0x8500000A;

        /// <summary>
        /// ParameterIDCycleTimeClockDistributedValueEthertCAT
        /// </summary>
        public const long CycleTimeClockDistributedValueEthertCAT = 0x30005000;
        #endregion

        #region Nexto Rack Slots:

        /// <summary>
        /// Version of MT8500 Software
        /// </summary>
        public const long ParameterVersionMT8500Software = 0x8500000D;
        #endregion
        #region EtherCat Slave Config.
        /// <summary>
        /// Parameter of vendor id
        /// </summary>
        public const long ParameterOfVendorId = 0x40101801;

        /// <summary>
        /// Extended Input Parameters Header
        /// </summary>
        public const long ParameterExtendedInputParametersHeader = 0x80001000;

        /// <summary>
        /// The Machine Profile Parameter 
        /// </summary>
        public const long ParameterMachineProfile = 0x80000004;

        /// <summary>
        /// The complete machine profile
        /// </summary>
        public const long MachineProfileCompleteAccess = 0x8001DA33;

        /// <summary>
        /// Field containing a string of the project machine profile set on the device after the project download.
        /// </summary>
        public const long CurrentProjectProfileParameter = 0x8001DA37;

        /// <summary>
        /// The maximum rack size of a given family.
        /// </summary>
        public const long ParameterRackSize = 0x80000076;

        /// <summary>
        /// Parameter id of the modules information, serialized like (ID;Family;Path).
        /// </summary>
        public const long ParameterModulesInfo = 0x80001010;

        /// <summary>
        /// The maximum number of IO modules.
        /// </summary>
        public const long ParameterIoModulesLimit = 0x8002EBA0;

        /// <summary>
        /// LED PWM or hours meter
        /// </summary>
        public const long ParameterLedPwmEnable = 0x800000A0;

        /// <summary>
        /// Parameter to enable/disable redundancy without panel.
        /// </summary>
        public const long ParameterRedundancyWithoutPanel = 0x80000504;
        #endregion
        #region Profibus Ponto:

        /// <summary>
        /// Parameter that defines if the Profibus Expansion Cable will be used in the
        /// Ponto system
        /// </summary>
        public const long ParameterProfibusPontoExpansionCable = 0x8500007A;

        /// <summary>
        /// Parameter that defines if the Ponto Connection Module will be used in the
        /// Ponto system
        /// </summary>
        public const long ParameterProfibusPontoConnectionModule = 0x8500007B;

        /// <summary>
        /// Parameter that defines the Base Module of the Ponto System
        /// </summary>
        public const long ParameterProfibusPontoModuleBase = 0x85000084;

        /// <summary>
        /// ParameterPontoBaseNames
        /// </summary>
        public const long ProfibusBaseNames = 0x85000085;

        /// <summary>
        /// MaximumProfibusModulesInProject
        /// </summary>
        public const long MaximumProfibusModulesInProject = 0x8500004D;

        /// <summary>
        /// Maximum number of segments of the Ponto system
        /// </summary>
        public const long ParameterPontoMaxNumberOfSegments = 0x85000048;

        /// <summary>
        /// Maximum number of modules of the Ponto system
        /// </summary>
        public const long ParameterPontoMaxNumberOfModules = 0x85000049;

        /// <summary>
        /// Maximum number of modules without power supply of the Ponto system
        /// </summary>
        public const long ParameterPontoMaxNumberOfModulesWithoutPowerSupply = 0x8500004A;

        /// <summary>
        /// Maximum number of segments without power supply of the Ponto system
        /// </summary>
        public const long ParameterPontoMaxNumberOfSegmentsWithoutPowerSupply = 0x8500004B;

        /// <summary>
        /// Maximum number of modules per segment of the Ponto system
        /// </summary>
        public const long ParameterPontoMaxNumberOfModulesPerSegment = 0x8500004C;
        #endregion

        #region EthercatMaster configuration Parameters

        /// <summary>
        /// The Network Name parameter for EtherCat master.
        /// </summary>
        public const long ParameterNetworkNameEthercatMaster = 0x30025000;

        /// <summary>
        /// Dest Address FirstWord Ethercat Master 
        /// </summary>
        public const long ParameterDestAddressFirstWordEthercatMaster = 0x40000007;

        /// <summary>
        /// Dest Address SecondWord Ethercat Master
        /// </summary>
        public const long ParameterDestAddressSecondWordEthercatMaster = 0x40000008;

        /// <summary>
        /// Source Address FirstWord Ethercat Master
        /// </summary>
        public const long ParameterSrcAddressFirstWordEthercatMaster = 0x40000005;

        /// <summary>
        /// Source Address SecondWord Ethercat Master
        /// </summary>
        public const long ParameterSrcAddressSecondWordEthercatMaster = 0x40000006;

        /// <summary>
        /// Number devices read per cycle
        /// </summary>
        public const long NumberDevicesReadPerCycle = 0x80000429;

        /// <summary>
        /// Minimum image out address
        /// </summary>
        public const long MinImageOutAddress = 0x8000042A;

        /// <summary>
        /// Maximum image out address
        /// </summary>
        public const long MaxImageOutAddress = 0x8000042B;

        /// <summary>
        /// Minimum cycle time on Ethercat Master Connector
        /// </summary>
        public const long MinimumCycleTime = 0x8000042C;
        #endregion

        #region Remote profibus slave Parameters
        /// <summary>
        /// Sub-element name of the Profibus user parameter data.
        /// </summary>
        public const string ProfibusUserParameterDataSubelementName = "userPrmData";

        /// <summary>
        /// Sub-element name of the Profibus user parameter.
        /// </summary>
        public const string ProfibusUserParameterSubelementName = "userParameter";

        /// <summary>
        /// Sub-element name of the Profibus minimum Tsdr.
        /// </summary>
        public const string ProfibusMinimumTsdrSubelementName = "minTsdr";

        /// <summary>
        /// Sub-element name of the Profibus station status.
        /// </summary>
        public const string ProfibusStationStatusSubelementName = "stationStatus";

        /// <summary>
        /// Sub-element name of the Profibus watchdog factor 1.
        /// </summary>
        public const string ProfibusWatchdogFactor1SubelementName = "wdFact1";

        /// <summary>
        /// Sub-element name of the Profibus watchdog factor 2.
        /// </summary>
        public const string ProfibusWatchdogFactor2SubelementName = "wdFact2";

        /// <summary>
        /// Sub-element name of the Profibus group.
        /// </summary>
        public const string ProfibusGroupSubelementName = "group";
        #endregion

        #region Parameters SDOs

        /// <summary>
        /// Element name with a section of SDO.
        /// </summary>
        public const string SDOsParametersSectionName = "SDOs";

        /// <summary>
        /// Sub-element index name
        /// </summary>
        public const string SubelementItemIdIndex = "Index";

        /// <summary>
        /// Sub-element subIndex name
        /// </summary>
        public const string SubelementItemIdSubIndex = "Subindex";

        /// <summary>
        /// Sub-element value name
        /// </summary>
        public const string SubelementItemIdValue = "Value";

        /// <summary>
        /// Sub-element size name
        /// </summary>
        public const string SubelementItemIdSize = "Size";

        /// <summary>
        /// Sub-element abortIfError name
        /// </summary>
        public const string SubelementItemIdAbortIfError = "AbortIfError";

        /// <summary>
        /// Sub-element jumpToLine name
        /// </summary>
        public const string SubelementItemIdJumpToLine = "JumpToLine";

        /// <summary>
        /// Sub-element line name
        /// </summary>
        public const string SubelementItemIdLine = "Line";

        /// <summary>
        /// Sub-element transition name
        /// </summary>
        public const string SubelementItemIdTransition = "Transition";

        /// <summary>
        /// Sub-element completeAccess name
        /// </summary>
        public const string SubelementItemIdCompleteAccess = "CompleteAccess";
        #endregion

        /// <summary>
        /// Sub-element value of current Consumption name
        /// </summary>        
        public const string SubelementConsumptionIdentifier = "CurrentConsumption";

        /// <summary>
        /// Sub-element value of consumption Slot Size
        /// </summary>        
        public const string SubelementSlotSizeIdentifier = "SlotSize";


        #region SOE 

        /// <summary>
        /// The ID of the SOE service
        /// </summary>
        public const long ParameterSoeService = 0x80000502;

        /// <summary>
        /// The ID of the parameter that refers to the variable name of SOE
        /// </summary>
        public const long ParameterSoeVariableName = 0x80000503;

        /// <summary>
        /// The XML element all potenial nodes of the SOE Service Enable/Disable parameter.
        /// </summary>
        public const string SoeServiceEnableDisableElementName = "SOE_SERVICE_ENABLE_DISABLE";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Ethernet Interface parameter.
        /// </summary>
        public const string SoeEthernetInterfaceElementName = "ETHERNET_INTERFACE";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Keep Alive Interval parameter.
        /// </summary>
        public const string SoeKeepAliveIntervalElementName = "KEEP_ALIVE_INTERVAL";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Event Queque Size parameter.
        /// </summary>
        public const string SoeEventQueueSizeElementName = "EVENT_QUEUE_SIZE";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Q Retain Start parameter.
        /// </summary>
        public const string SoeQRetainStartElementName = "Q_RETAIN_START";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Q Retain Size parameter.
        /// </summary>
        public const string SoeQRetainSizeElementName = "Q_RETAIN_SIZE";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Number of Clients parameter.
        /// </summary>
        public const string SoeNumberOfClientsElementName = "NUMBER_OF_CLIENTS";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Port Client 1 parameter.
        /// </summary>
        public const string SoePortClient1ElementName = "PORT_CLIENT_1";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Port Client 2 parameter.
        /// </summary>
        public const string SoePortClient2ElementName = "PORT_CLIENT_2";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Source Address parameter if advanced configuration is used.
        /// </summary>
        public const string AdvancedSourceAddressElementName = "SOURCE_ADDRESS";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Destination Client 1 parameter if advanced configuration is used.
        /// </summary>
        public const string AdvancedDestinationClient1ElementName = "DESTINATION_CLIENT_1";

        /// <summary>
        /// The XML element all potenial nodes of the SOE Destination Client 2 parameter if advanced configuration is used.
        /// </summary>
        public const string AdvancedDestinationClient2ElementName = "DESTINATION_CLIENT_2";
        #endregion

        private const string MasterToolConnectorInterfaceName = "Nexto.MT";

        /// <summary>Returns the size for an IParameter (i.e. its base type size).</summary>
        /// <param name="param">The parameter.</param>
        /// <returns>The size.</returns>
        public static decimal GetParameterSize(IParameter param)
        {
            // This stays 0 when the element has a base type that is not listed (STRING and
            // so on), and when the parameter is not an IDataElement2.
            decimal ret = 0;
            var dataElement = param as IDataElement2;
            if (dataElement != null && dataElement.HasBaseType)
            {
                // The match on the base type name is exact and case sensitive, so "bool" falls
                // through and gives 0.
                switch (param.BaseType)
                {
                    case "BIT":
                    case "BOOL":
                        // A single bit is counted as a tenth of a byte, so sums of sizes stay
                        // decimal. Eight BOOLs add up to 0.8, not 1.
                        ret = 0.1M;
                        break;
                    case "USINT":
                    case "SINT":
                    case "BYTE":
                        ret = 1;
                        break;
                    case "UINT":
                    case "INT":
                    case "WORD":
                        ret = 2;
                        break;
                    case "UDINT":
                    case "DINT":
                    case "DWORD":
                    case "REAL":
                        ret = 4;
                        break;
                    case "ULINT":
                    case "LINT":
                    case "LWORD":
                    case "LREAL":
                        ret = 8;
                        break;
                }
            }
            else if (dataElement != null)
            {
                // GetBitSize is divided by 8 in integer arithmetic before the value becomes a
                // decimal, so partial bytes are dropped. For example, 12 bits gives 1 and 4 bits
                // gives 0.
                ret = dataElement.GetBitSize() / 8;
            }

            return ret;
        }

        /// <summary>
        /// Gets the type of a parameter - its elementary type or its typedef name.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The parameter type</returns>
        public static string GetParameterType(IParameter parameter)
        {
            // The members are read by reflection rather than through an interface. A parameter
            // whose runtime type lacks DataElementBase, HasBaseType or TypeName makes GetProperty
            // return null, and the call then throws NullReferenceException.
            object dataElementBase = parameter.GetType().GetProperty("DataElementBase").GetValue(parameter, null);
            if (!(bool)dataElementBase.GetType().GetProperty("HasBaseType").GetValue(dataElementBase, null))
            {
                // no basic type but a custom type => return the name
                return dataElementBase.GetType().GetProperty("TypeName").GetValue(dataElementBase, null) as string;
            }

            // An elementary type returns an empty string, not the type name, despite what the
            // summary says.
            return string.Empty;
        }

        /// <summary>Converts a device parameter value containing IP address to string (for use in device view).</summary>
        /// <param name="devDescAddress">The device parameter value.</param>
        /// <returns>The IP address as string.</returns>
        public static string ToIPAddress(string devDescAddress)
        {
            return devDescAddress.Trim(new char[] { '[', ']' }).Replace(", ", ".").Replace(",", ".");
        }

        /// <summary>Converts an IP address as string to a string of specific syntax for use as device parameter value.</summary>
        /// <param name="address">The IP address as string.</param>
        /// <returns>The resulting string.</returns>
        public static string FromIPAddress(string address)
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", address.Replace(".", ", "));
        }

        /// <summary>Adds a new parameter to the given device. The method gets the connector by iterate the device's connectors for the given moduleType.</summary>
        /// <param name="editor">The editor containing the device.</param>
        /// <param name="moduleType">Type of the module.</param>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="online">The online rights.</param>
        /// <param name="offline">The offline rights.</param>
        /// <param name="channelType">Type of the channel.</param>
        /// <param name="type">The parameter's base type name.</param>
        /// <exception cref="ArgumentNullException">If parameter editor is null</exception>
        public static void AddParameter(IEditor editor, int moduleType, long parameterId, string name, AccessRight online, AccessRight offline, ChannelType channelType, string type)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            // If the object being edited is not a device, deviceObject is null. GetConnector then
            // returns null and the next line throws NullReferenceException. The same happens when
            // no connector has the module type.
            IDeviceObject deviceObject = editor.GetObjectToModify().Object as IDeviceObject;
            var connector = GetConnector(deviceObject, moduleType);
            // Only the first connector with this module type receives the parameter.
            connector.HostParameterSet.AddParameter(parameterId, name, online, offline, channelType, type);
        }

        /// <summary>Returns the device's parameter with the given device parameter identifier.</summary>
        /// <param name="lparameterId">The parameter identifier.</param>
        /// <param name="deviceObject">The device object.</param>
        /// <returns>The <see cref="IParameter" />.</returns>
        public static IParameter8 GetParameter(long lparameterId, IDeviceObject deviceObject)
        {
            // search in device
            if (!deviceObject.DeviceParameterSet.Contains(lparameterId))
            {
                return null;
            }

            // The Contains check comes first, so a missing id returns null instead of relying on
            // GetParameter. A parameter that is not IParameter8 also yields null.
            return deviceObject.DeviceParameterSet.GetParameter(lparameterId) as IParameter8;
        }

        /// <summary>Returns the device's parameter with the given device parameter identifier and module type.</summary>
        /// <param name="lparameterId">The parameter identifier.</param>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="moduleType">The connector module type.</param>
        /// <returns>The parameter - IParameter8</returns>
        public static IParameter8 GetParameter(long lparameterId, IDeviceObject deviceObject, int moduleType)
        {
            // Only the first connector whose module type matches is searched. If it lacks the id,
            // the result is null even when a later connector of the same type has it.
            foreach (IConnector connector in deviceObject.Connectors)
            {
                if (connector.ModuleType.Equals(moduleType))
                {
                    return GetConnectorParameter(lparameterId, connector);
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the device parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="param">The parameter.</param>
        public static void SetParameter(string value, IEditor editor, IParameter param)
        {
            // The cast result is used below, so a non-IParameter8 has to be rejected before
            // GetAssociatedConnector is read.
            var par = param as IParameter8;
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            // The module type is taken from the parameter's own connector, so the value is written
            // through the connector that owns it.
            int moduleType = par.GetAssociatedConnector.ModuleType;
            ParameterHelper.SetParameter(value, editor, param.Id, moduleType, null, null);
        }

        /// <summary>
        /// Sets the device parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="param">The parameter.</param>
        /// <param name="subElementName">Name of the sub element.</param>
        public static void SetParameter(string value, IEditor editor, IParameter param, string subElementName)
        {
            var par = param as IParameter8;
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            int moduleType = par.GetAssociatedConnector.ModuleType;
            ParameterHelper.SetParameter(value, editor, param.Id, moduleType, subElementName, null);
        }

        /// <summary>
        /// Sets the device parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="param">The parameter.</param>
        /// <param name="subElementName">Name of the sub element.</param>
        /// <param name="subSubElementName">Name of the sub sub element.</param>
        public static void SetParameter(string value, IEditor editor, IParameter param, string subElementName, string subSubElementName)
        {
            var par = param as IParameter8;
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            int moduleType = par.GetAssociatedConnector.ModuleType;
            ParameterHelper.SetParameter(value, editor, param.Id, moduleType, subElementName, subSubElementName);
        }

        /// <summary>
        /// Sets the device parameter identified by paramId and the module type specified by the conneModuleType parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="paramId">The parameter identifier.</param>
        /// <param name="connModuleType">Module type of the connection.</param>
        /// <param name="subElementName">Name of the sub element.</param>
        /// <param name="subSubElementName">Name of the sub sub element.</param>
        public static void SetParameter(string value, IEditor editor, long paramId, int connModuleType, string subElementName, string subSubElementName)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            IParameter8 parameter = null;
            // The type is tested on the read object, but the parameter is taken from the object to
            // modify. This makes the write land on the editable copy.
            if (typeof(IDeviceObject).IsAssignableFrom(editor.GetObjectToRead().Object.GetType()))
            {
                parameter = GetParameter(paramId, editor.GetObjectToModify().Object as IDeviceObject, connModuleType);
            }
            else if (typeof(IExplicitConnector).IsAssignableFrom(editor.GetObjectToRead().Object.GetType()))
            {
                // An explicit connector is searched directly and connModuleType is ignored.
                parameter = GetConnectorParameter(paramId, editor.GetObjectToModify().Object as IExplicitConnector);
            }

            // This also covers editors that hold neither a device nor an explicit connector. In
            // that case the message says the id is invalid.
            if (parameter == null)
            {
                throw new ArgumentNullException("paramId", "Invalid paramId.");
            }

            // The SubElements indexers are used as they stand. A misspelled sub element name fails
            // there, not with a message from this method.
            IDataElement el;
            if (string.IsNullOrEmpty(subElementName))
            {
                el = parameter;
            }
            else
            {
                if (string.IsNullOrEmpty(subSubElementName))
                {
                    el = parameter.SubElements[subElementName];
                }
                else
                {
                    el = parameter.SubElements[subElementName].SubElements[subSubElementName];
                }
            }

            // The string is assigned unconverted. Parsing and range checks are left to the data
            // element.
            el.Value = value;
        }

        /// <summary>
        /// Sets the device parameter access rights.
        /// </summary>
        /// <param name="onLine">if set to <c>true</c> [on line].</param>
        /// <param name="editor">The editor.</param>
        /// <param name="param">The parameter.</param>
        /// <param name="rights">The rights.</param>
        /// <exception cref="ArgumentException">Parameter is not a IParamter8.;param</exception>
        public static void SetAccessRightsParameter(bool onLine, IEditor editor, IParameter param, AccessRight rights)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            var par = param as IParameter8;

            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            int moduleType = par.GetAssociatedConnector.ModuleType;

            ParameterHelper.SetAccessRightsParameter(onLine, editor, param.Id, rights, moduleType);
        }

        /// <summary>
        /// Sets the device parameter access rights.
        /// </summary>
        /// <param name="onLine">if set to <c>true</c> [on line].</param>
        /// <param name="editor">The editor.</param>
        /// <param name="paramId">The parameter identifier.</param>
        /// <param name="rights">The rights.</param>
        /// <param name="connModuleType">Module type of the connection.</param>
        /// <exception cref="ArgumentNullException">If parameter editor is null</exception>
        public static void SetAccessRightsParameter(bool onLine, IEditor editor, long paramId, AccessRight rights, int connModuleType)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            IDeviceObject deviceObject = editor.GetObjectToModify().Object as IDeviceObject;

            // A device without a connector of this type or without this id gives a null par, and
            // SetAccessRight then throws NullReferenceException. A non-device editor object gives
            // a null device and the same failure in GetParameter.
            var par = ParameterHelper.GetParameter(paramId, deviceObject, connModuleType);

            // The onLine flag chooses whether the online or offline right is changed.
            par.SetAccessRight(onLine, rights);
        }

        /// <summary>
        /// Gets the connector of a device based on the connectors module type.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="moduleType">Type of the module.</param>
        /// <returns>The connector</returns>
        public static IConnector GetConnector(IDeviceObject deviceObject, int moduleType)
        {
            // A null device returns null instead of throwing, unlike GetConnectors and
            // GetParameter with a module type.
            if (deviceObject != null)
            {
                foreach (IConnector connector in deviceObject.Connectors)
                {
                    if (connector.ModuleType.Equals(moduleType))
                    {
                        return connector;
                    }
                }
            }

            return null;
        }

        /// <summary>Gets the explicit connectors of a device.</summary>
        /// <param name="device">The device.</param>
        /// <returns><see cref="IExplicitConnector"/></returns>
        public static IEnumerable<IExplicitConnector> GetExplicitConnectors(IDeviceObject device)
        {
            // Iteration is deferred, so none of this runs until the caller enumerates. A null
            // device yields an empty sequence.
            if (device == null)
            {
                yield break;
            }

            int projectHandle = device.MetaObject.ProjectHandle;
            Type explicitConType = typeof(IExplicitConnector);
            foreach (var connectorGuid in device.MetaObject.SubObjectGuids)
            {
                // The stub is checked first, so only sub objects whose type is an explicit
                // connector are loaded.
                var metaObjStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, connectorGuid);
                if (explicitConType.IsAssignableFrom(metaObjStub.ObjectType))
                {
                    // The object is opened read-only. Changes require GetObjectToModify on the
                    // same guid.
                    yield return SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, connectorGuid).Object as IExplicitConnector;
                }
            }
        }

        /// <summary>
        /// Gets the explicit connectors of a device with the specified moduleType.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="moduleType">Type of the module.</param>
        /// <returns>IExplicitConnector collection</returns>
        public static IEnumerable<IExplicitConnector> GetExplicitConnectors(IDeviceObject device, int moduleType)
        {
            foreach (var exConnector in GetExplicitConnectors(device))
            {
                if (exConnector.ModuleType == moduleType)
                {
                    yield return exConnector;
                }
            }
        }

        /// <summary>
        /// Gets the device connectors of a device.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="moduleType">Type of the module.</param>
        /// <returns>The connectors</returns>
        public static IEnumerable<IConnector> GetConnectors(IDeviceObject deviceObject, int moduleType)
        {
            // This is deferred like the other iterators, so a null device throws only when
            // enumeration starts. Every matching connector is yielded, not just the first.
            foreach (IConnector connector in deviceObject.Connectors)
            {
                if (connector.ModuleType.Equals(moduleType))
                {
                    yield return connector;
                }
            }
        }

        /// <summary>Returns the Ethernet connectors in the project.</summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>collection of connectors</returns>
        public static IEnumerable<IExplicitConnector> GetEthConnectors(int projectHandle)
        {
            foreach (var device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle, null))
            {
                // Devices are scanned lazily across the whole project, so each enumeration repeats
                // the project walk.
                foreach (var conn in GetExplicitConnectors(device, 60000))
                {
                    yield return conn;
                }
            }
        }

        /// <summary>Returns the Serial connectors in the project.</summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>collection of connectors</returns>
        public static IEnumerable<IExplicitConnector> GetComConnectors(int projectHandle)
        {
            foreach (var device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle, null))
            {
                foreach (var conn in GetExplicitConnectors(device, 60002))
                {
                    yield return conn;
                }
            }
        }

        /// <summary>
        /// Gets the device's explicit connector parameter with the specified id.
        /// </summary>
        /// <param name="lparameterId">The parameter identifier.</param>
        /// <param name="connector">The connector.</param>
        /// <returns>The parameter</returns>
        public static IParameter8 GetConnectorParameter(long lparameterId, IConnector connector)
        {
            // A missing connector or host parameter set returns null instead of throwing.
            if (connector == null || connector.HostParameterSet == null)
            {
                return null;
            }

            IHostParameterSet hostParameter = connector.HostParameterSet;
            return hostParameter.GetParameter(lparameterId) as IParameter8;
        }

        /// <summary>
        /// Gets the visible name of the current value of an enumeration parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The visible name of the enumeration value</returns>
        /// <exception cref="ArgumentException">The parameter is not an enumeration.</exception>
        public static string GetEnumerationValue(IParameter parameter)
        {
            var enumParam = parameter as IEnumerationDataElement;
            if (enumParam == null)
            {
                throw new ArgumentException("Parameter doesn't an enumeration.", "parameter");
            }

            foreach (IEnumerationValue enumValue in enumParam.EnumerationValues)
            {
                // String == compares by ordinal value. A value stored in another spelling, such as
                // different case or leading zeros, matches nothing and the method returns null.
                if (enumParam.GetValueForEnumeration(enumValue) == parameter.Value)
                {
                    return enumValue.VisibleName;
                }
            }

            // A null return means the current value matched no enumeration entry.
            return null;
        }

        /// <summary> Returns the <see cref="IConnector"/> of device with field bus interface (e.g. BACnet,X-OPC,...)</summary>
        /// <param name="projectHandle">The projectHandle</param>
        /// <returns>The connector <see cref="IConnector"/></returns>        
        public static IConnector GetCpuMasterToolConnector(int projectHandle)
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            if (cpuDevice != null)
            {
                return GetMasterToolConnector(cpuDevice);
            }

            return null;
        }

        /// <summary> Returns the <see cref="IConnector"/> of device with field bus interface (e.g. BACnet,X-OPC,...)</summary>
        /// <param name="device">The device <see cref="IDeviceObject"/></param>
        /// <returns>The connector <see cref="IConnector"/></returns>
        public static IConnector GetMasterToolConnector(IDeviceObject device)
        {
            if (device != null)
            {
                // Devices in this category use their first connector directly. An empty connector
                // list would throw here.
                if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, 4096))
                {
                    return device.Connectors[0];
                }

                // Otherwise the first connector with the child role is used, or null if there is
                // none.
                return GetMasterToolConnector(device.Connectors);
            }

            return null;
        }

        /// <summary> Returns the <see cref="IConnector"/> of device with field bus interface (e.g. BACnet,X-OPC,...)</summary>
        /// <param name="device">The device <see cref="IDeviceDescription"/></param>
        /// <returns>The connector <see cref="IConnector"/></returns>
        public static IConnector GetMasterToolConnector(IDeviceDescription device)
        {
            if (device != null)
            {
                if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, 4096))
                {
                    return device.Connectors[0];
                }

                return GetMasterToolConnector(device.Connectors);
            }

            return null;
        }

        /// <summary>
        /// Returns the CPU object <see cref="IMetaObject"/> from the device Id Guid
        /// </summary>
        /// <param name="projectHandle">The projectHandle</param>
        /// <param name="targetId">The Guid of the device</param>
        public static IMetaObject GetCpu(int projectHandle, Guid targetId)
        {
            var metaObjStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, targetId);

            // This takes the first device of the category from the target's configuration. An
            // empty result throws ArgumentOutOfRangeException, and a target without a
            // configuration throws NullReferenceException.
            return DeviceData.Configuration.FindConfigurationForTarget(metaObjStub.ProjectHandle, metaObjStub.ObjectGuid).GetDevicesByCategory(43000)[0].MetaObject;
        }

        /// <summary> Returns first <see cref="IConnector"/> of device</summary>
        /// <param name="connectors"> Connectors of device</param>
        /// <returns>The <see cref="IConnector"/></returns>
        public static IConnector GetFirstChlidConnector(IConnectorCollection connectors)
        {
            // This returns the first child-role connector, not necessarily the first connector in
            // the collection.
            return GetMasterToolConnector(connectors);
        }

        /// <summary>This heuristic is used to detect a structure (a struct type or function block type).</summary>
        /// <param name="par">The parameter.</param>
        /// <returns>value indicating whether the parameter is a structure (true) or not (false).</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static bool IsComposite(IParameter par)
        {
            for (int iter = 0; iter < par.CustomItems.Count; iter++)
            {
                // Only the first custom item named COMPOSITE in any case counts, and only if its
                // value reads "1". Other values such as "true" do not count.
                if (par.CustomItems[iter].Name.ToUpper(CultureInfo.InvariantCulture) == "COMPOSITE" &&
                    CoDeSysDeviceHelper.GetVarTypeName(par, iter).ToString(CultureInfo.InvariantCulture) == "1")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>This heuristic is used to detect a tag (a VAR_GLOBAL element).</summary>
        /// <param name="par">The parameter</param>
        /// <returns>value indicating whether the parameter is a tag element (true) or not (false).</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static bool IsTag(IParameter par)
        {
            for (int iter = 0; iter < par.CustomItems.Count; iter++)
            {
                // This follows the same rule as IsComposite, with the item named TAG.
                if (par.CustomItems[iter].Name.ToUpper(CultureInfo.InvariantCulture) == "TAG" &&
                    CoDeSysDeviceHelper.GetVarTypeName(par, iter).ToString(CultureInfo.InvariantCulture) == "1")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>This heuristic is used to detect a Hide parameter attribute.</summary>
        /// <param name="dataElement">The data element.</param>
        /// <returns>value indicating whether the parameter is Hide.</returns>
        public static bool IsHidden(IDataElement dataElement)
        {
            for (int i = 0; i < dataElement.CustomItems.Count; i++)
            {
                // This follows the same rule as IsComposite, with the item named HIDDEN.
                if (dataElement.CustomItems[i].Name.ToUpperInvariant() == "HIDDEN" &&
                    CoDeSysDeviceHelper.GetVarTypeName(dataElement, i).ToString(CultureInfo.InvariantCulture) == "1")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Gets the boolean value from an <see cref="IParameter"/>.</summary>
        /// <param name="param">The parameter - <see cref="IParameter"/>.</param>
        /// <param name="defaultValue">The default value to return if param is null or param value is not a boolean one.</param>
        /// <returns>The boolean value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is valid in our case.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static bool GetBooleanValue(IParameter param, bool defaultValue)
        {
            bool result;
            // bool.TryParse accepts only "true" or "false" in any case. "1" and "0" fall back to
            // the default.
            return param != null && bool.TryParse(param.Value, out result) ? result : defaultValue;
        }

        /// <summary>Gets the integer value from an <see cref="IParameter"/>.</summary>
        /// <param name="param">The parameter - <see cref="IParameter"/>.</param>
        /// <param name="defaultValue">The default value to return if param is null or param value is not a integer one.</param>
        /// <returns>The integer value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is valid in our case.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "This is valid in our case.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static int GetIntegerValue(IParameter param, int defaultValue)
        {
            int result;
            // The current culture is used and values outside Int32 fail. Hex such as "16#FF" and
            // "0x10" fall back to the default.
            return param != null && int.TryParse(param.Value, out result) ? result : defaultValue;
        }

        /// <summary>Gets the IP address value from an <see cref="IParameter"/>.</summary>
        /// <param name="param">The parameter - <see cref="IParameter"/>.</param>
        /// <param name="defaultValue">The default value to return if param is null or param value is not an IP address one.</param>
        /// <returns>The IPAddress.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is valid in our case.")]
        public static IPAddress GetIPAddress(IParameter param, IPAddress defaultValue)
        {
            IPAddress result;
            // The stored value is first converted from the bracketed list form. For example, "[10,
            // 0, 0, 1]" gives 10.0.0.1.
            return param != null && IPAddress.TryParse(ToIPAddress(param.Value), out result) ? result : defaultValue;
        }

        /// <summary>Convert a byte array represented by a string param in the following format [0, 1, 3, 4, 5, 6, 3, 1, 4, 2] to a byte array type </summary>
        /// <param name="bytes">string in the following format [0, 1, 3, 4, 5, 6, 3, 1, 4, 2] that will be converted</param>
        /// <returns>returns a byte array</returns>
        public static byte[] ConvertStringParamToByteArray(string bytes)
        {
            // The pattern is not anchored with ^ and $, so it only needs a bracketed list of
            // digits somewhere in the string. An empty list "[]" does not match, because at least
            // one number is required. Signs and hex digits are rejected.
            if (!Regex.IsMatch(bytes, "\\s*\\[(\\s*\\d+\\s*,)*(\\s*\\d+\\s*)\\]\\s*"))
            {
                throw new ArgumentException("Invalid parameter format");
            }

            // Trim only strips '[' and ']' at the ends, so surrounding whitespace that the pattern
            // accepts stays on the first or last token. int.Parse allows leading and trailing
            // white space by default, so " 5" still parses. The cast to byte keeps only the low 8
            // bits, so 256 becomes 0 and 300 becomes 44.
            return bytes.Trim(new char[] { '[', ']' }).Split(new char[] { ',' }).Select(x => (byte)int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary> Format a byte array in to a string with the format [0, 1, 3, 4, 5, 6, 3, 1, 4, 2]</summary>
        /// <param name="array">array of bytes that will be converted to a string in the format [0, 1, 3, 4, 5, 6, 3, 1, 4, 2]</param>
        /// <returns>the string in the format [0, 1, 3, 4, 5, 6, 3, 1, 4, 2]</returns>
        public static string ConvertByteArrayToStringParam(byte[] array)
        {
            // This is the inverse of ConvertStringParamToByteArray. {1, 2} becomes "[1, 2]", and
            // an empty array gives "[]", which that method rejects.
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", string.Join(", ", array.Select(x => x.ToString(CultureInfo.InvariantCulture))));
        }

        private static IConnector GetMasterToolConnector(IConnectorCollection connectors)
        {
            foreach (IConnector connector in connectors)
            {
                // The first connector with the child role is chosen, so the order of the
                // connectors decides the result.
                if (connector.ConnectorRole == ConnectorRole.Child)
                {
                    return connector;
                }
            }

            return null;
        }
    }
}
