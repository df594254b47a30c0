using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using CodeBase.Extensions;
using CodeObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities;

namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// This class contains constants and static methods that aid in handling IParameters.
    /// </summary>
    public static class ParameterHelper
    {
        /// <summary>
        /// Connector type ids for nexto mii and eth modules. (Experimental API).
        /// </summary>
        public const int MediaIndependentInterfaceConnectorId = 1;

        public const long ParameterModbusBindingControl = 2147483767;

        /// <summary>
        /// Constant for modbus destination address (RTU_Master).
        /// </summary>
        public const int ParameterDestAddrRtuMaster = 0;

        public const int ParameterDestAddrEthClient = 11;

        /// <summary>
        /// Constant for redundancy memory offset (Master Device).
        /// </summary>
        public const int ParameterRedundancyMOffset = 10;

        /// <summary>
        /// Constant for redundancy memory length (Master Device).
        /// </summary>
        public const int ParameterRedundancyMLength = 6;

        /// <summary>
        /// Constant for redundancy input memory offset (Master Device).
        /// </summary>
        public const int ParameterRedundancyIOffset = 11;

        /// <summary>
        /// Constant for redundancy input memory length (Master Device).
        /// </summary>
        public const int ParameterRedundancyILength = 7;

        /// <summary>
        /// Constant for redundancy output memory offset (Master Device) (Multi Cpu).
        /// </summary>
        public const int ParameterRedundancyQOffsetDvr = 12;

        /// <summary>
        /// Constant for redundancy output memory length (Master Device) (Multi Cpu).
        /// </summary>
        public const int ParameterRedundancyQLengthDvr = 8;

        /// <summary>
        /// Constant for redundancy output memory offset (Master Device) (Online Change).
        /// </summary>
        public const int ParameterRedundancyQOffsetDiag = 13;

        /// <summary>
        /// Constant for redundancy output memory length (Master Device) (Online Change).
        /// </summary>
        public const int ParameterRedundancyQLengthDiag = 9;

        public const long ParameterGenerateErrorWatchDog = 2231369734;

        public const long ParameterIntervalTaskConfiguration = 2231369735;

        public const long ParameterIntervalTaskConfigurationIncrement = 2231369737;

        public const long ParameterCheckAreaRetainPersistent = 2231369736;
        /// <summary>
        /// Has the same value as ParameterRedundantCurrentId; the connector searched decides which
        /// one is read.
        /// </summary>
        public const long ParameterClusterRedEnable = 2231369733;

        public const long ParameterEnableExpertSettings = 805306368;

        public const long ParameterDCEnable = 1610678272;

        public const long ParameterDCSync1Enable = 1610809344;

        public const int ParameterCommunicationStatus = 10;

        public const int ParameterMappingPoling = 9;

        public const int ParameterMappingTimeOut = 1;

        public const long ParameterEmbeddedFiles = 2147483792;

        public const long ParameterMCFFile = 2147483793;

        public const long ParameterCpuSumDiagInfo = 2147483728;

        public const long ParameterDiagInfo2 = 2147483648;
        /// <summary>
        /// Small ids, from 0 up to the twenties, are reused by serial, CAN, Ethernet, Modbus, task
        /// and mapping parameters. They only have meaning together with the connector whose
        /// HostParameterSet they are looked up in.
        /// </summary>
        public const long ParameterSerialInterfaceName = 0;              // Serial parameter identifier.
        public const long ParameterSerialHandshake = 6;                  // Serial parameter identifier.
        /// <summary>
        /// Has the same value as ParameterCpuRackAddress. Ids are resolved against one connector's
        /// parameter set, so the connector searched decides which parameter this number reaches.
        /// </summary>
        public const long ParameterBootMode = 2147483664;
        public const long ParameterVFInitGenerate = 2231369743;

        /// <summary>
        /// Serial type parameter identifier (RS485 or RS232).
        /// </summary>
        public const long ParameterSerialType = 1;

        public const long ParameterHotSwap = 2147483744;

        public const long EtcSlaveCycleTimeSync0 = 1610633216;

        public const long EtcSlaveCycleTimeSync1 = 1610764288;

        public const long ParameterSerialStopBits = 5;                     // Serial parameter identifier.

        public const long ParameterDiagMarkerOffset = 2147483729;
        public const long ParameterDiagMarkerSize = 2147483730;
        public const long ParameterDiagMarkerOffset2 = 2147483732;
        /// <summary>
        /// Has the same value as ParameterDiagMarkerLength; both reach the same parameter on a
        /// given connector.
        /// </summary>
        public const long ParameterDiagMarkerSize2 = 2147483733;

        public const long ParameterSerialParity = 3;                       // Serial parameter identifier.
        public const long ParameterStartAppAfterWatchdog = 2147483712;
        public const long ParameterCANBaudRate = 0;                        // CAN parameter identifier.
        public const long ParameterCANNetID = 2;
        public const long ParameterCANPossibleBaudRates = 3;
        public const long ParameterCANTermination = 2147483714;

        public const long ParameterProfinetMrpDomain = 0x500;
        public const long ParameterForceMotorolaBitfieldSetting = 2231369744;

        public const long ParameterRedundantCpuDiagAddressOffset = 2231369745;

        public const long ParameterSerialBaudrate = 2;                     // Serial parameter identifier.
        public const long ParameterAllowCopyFromFlash = 2147483680;
        public const long ParameterAllowCopyFromSD = 2147483681;

        public const long ParameterInitialTimeout = 2147483696;             // Serial RS485/RS232 modbus parameter
        public const long ParameterAckDelay = 2147483697;                   // Serial RS485/RS232 modbus parameter
        public const long ParameterDiagMarkerLength = 2147483733;
        public const long DiagnosticVariableParameterId = 2147483670;

        /// <summary>
        /// Ethernet parameters identifers.
        /// </summary>
        public const long ParameterNetworkInterface = 0;

        public const long ParameterEnableDynamicMac = 7;
        public const long ParameterRedundancyPeriodTest = 8;
        public const long ParameterRedundancyRetriesTest = 9;
        public const long ParameterSwitchingTest = 10;

        /// <summary>
        /// Serial type parameter identifier (DataBits).
        /// </summary>
        public const long ParameterSerialDataBits = 4;

        /// <summary>
        /// Serial type parameter identifier (ModbusSerialMode).
        /// </summary>
        public const long ParameterSerialMode = 7;
        public const long ParameterUartRxThreshold = 9;
        public const long ParameterDisableRXOnTX = 10;
        public const long ParameterRxDcdEvent = 12;
        public const long ParameterRxCtsEvent = 13;
        public const long ParameterEnableComTermination = 14;
        public const long ParameterIOPoints = 2231369731;

        /// <summary>
        /// "VariableName" parameter identifier (with quality).
        /// </summary>
        public const long QualityVariableNameParameterId = 2147487999;

        /// <summary>
        /// "HotSwapSupport" parameter identifier.
        /// </summary>
        public const long HotSwapSupportParameterId = 2147488000;

        /// <summary>
        /// Modbus ip parameter identifier.
        /// </summary>
        public const long ParameterModbusDestinationIp = 3;

        /// <summary>
        /// Modbus port parameter identifier.
        /// </summary>
        public const long ParameterModbusTcpPort = 4;

        /// <summary>
        /// Modbus slave address parameter identifier.
        /// </summary>
        public const long ParameterModbusSlaveAddress = 0;

        public const long InstanceIdParameter = 2147483649;

        // Connector Parameters IDs
        public const long ParameterCpuRackAddress = 2147483664;

        public const long ParameterEtherCatAddress = 1074855936;

        // Mapping Parameters IDs
        public const long ParameterDataSize = 3;

        public const long ParameterDataStartAddress = 2;

        /// <summary>
        /// Has the same value as ParameterDataStartAddress; both reach the same parameter on a
        /// given connector.
        /// </summary>
        public const long ParameterStartAddress = 2;

        public const long ParameterStartAddressDisablingMapping = 10;

        public const long ParameterIec = 4;
        public const long ParameterRackType = 2147483761;
        public const long ParameterRetainMarkerOffset = 2147483776;

        public const long ParameterRetainMarkerLength = 2147483777;

        public const long ParameterPersistentMarkerOffset = 2147483778;

        public const long ParameterPersistentMarkerLength = 2147483779;

        public const uint ParameterIOModuleAddressInterrupt = 2147483765;

        public const long ParameterDiagInfo = 2147483650;                    // Generic light diagnostic variable configuration parameters identifier. Common for all interface/device that provide diag.

        // MasterInterface
        public const long ParameterReadOnly = 11;

        // ModbusRTUDevice
        public const long ParameterMaxReq = 5;

        public const long ParameterDataStartAddressRead = 3;

        public const long ParameterDataSizeRead = 4;

        public const long ParameterIecRead = 5;

        public const long ParameterDataStartAddressWrite = 6;

        public const long ParameterDataSizeWrite = 7;

        public const long ParameterIecWrite = 8;

        // ModbusTCPDevice
        public const long ParameterModbusFunction = 2;

        public const long ParameterModbusRtu = 4;

        public const long ParameterTcpPort = 5;

        // Modbus RTU Client, EthernetExplicitConnector8, ModbusTCPMaster, VirtualModbusConnector
        public const long ParameterSlaveAddress = 7;

        // ModbusTCPDevice, ModbusRTUDevice, ProfibusSlaveSYCONet, RS485ToolDeviceone
        public const long ParameterDisablingMappings = 3;

        public const long ParameterDisablingMappingsModbusDevice = 2;

        // Task Parameter Ids
        public const long ParameterTaskName = 0;

        public const long ParameterTaskCycle = 1;

        /// <summary>
        /// Mapping index parameterid.
        /// </summary>
        public const long ParameterMappingIndex = 1;

        public const long ParameterCurrentId = 2231369728;
        public const long ParameterMaxCurrentConsumptionOfUCPId = 2231369742;
        public const long ParameterRedundantCurrentId = 2231369733;
        public const long ParameterSlotsId = 2231369729;
        public const long ParameterRedundancyId = 3;
        public const long ParameterMaxChildCount = 8;
        public const long ParameterWriteFilterIPId = 5;
        public const long ParameterWriteFilterMaskId = 6;
        public const long ParameterReadFilterIPId = 7;
        public const long ParameterReadFilterMaskId = 8;
        public const long ParameterIOEventsAvailable = 2147483658;
        /// <summary>
        /// Declared uint, while the lookups take long; passing it widens without changing the
        /// value.
        /// </summary>
        public const uint ParameterEventEnable = 2147483660;
        public const uint ParameterEventMask = 2147483661;
        public const uint ParameterEventIOStart = 2147483662;
        public const int ParameterEventIOSize = 8;

        /// <summary>
        /// Specify generic parameter type of io module (Input).
        /// </summary>
        public const int ParameterNumberOfInputs = 0;

        /// <summary>
        /// Specify generic parameter type of io module (Output).
        /// </summary>
        public const int ParameterNumberOfOutputs = 65536;            // (1 << 16)

        public const uint ParameterNumberOfOutputsLimit = 2147487825;
        public const uint ParameterNumberOfInputsLimit = 2147487826;

        /// <summary>
        /// Param specifing network selection by name in the libs for master.
        /// </summary>
        public const uint ParameterSelectNetworkByNameEthercatMaster = 805458176;

        /// <summary>
        /// Common Cpu Moudle type id.
        /// </summary>
        public const int CommonCpuConnectorModuleType = 63004;

        /// <summary>
        /// Compared with a connector's Interface string, where IsInterfaceConnector ignores case.
        /// </summary>
        public const string ConnectorInterface = "Nexto.CYTATRO";
        public const string ConnectorInterfaceNX3003 = "Nexto.NX3003";
        public const string ConnectorInterfaceXP350 = "Nexto.XP350";
        public const string ConnectorInterfaceXP351 = "Nexto.XP351";
        public const string ConnectorInterfaceNX3004 = "Nexto.NX3004";
        public const string ConnectorInterfaceNX3005 = "Nexto.NX3005";
        public const string ConnectorInterfaceNX3008 = "Nexto.NX3008";
        public const string ConnectorInterfaceNX3010 = "Nexto.NX3010";
        public const string ConnectorInterfaceNX3020 = "Nexto.NX3020";
        public const string ConnectorInterfaceNX3030 = "Nexto.NX3030";
        public const string ConnectorInterfaceNX3035 = "Nexto.NX3035";
        public const string ConnectorInterfaceNX3035R = "Nexto.NX3035R";
        public const string ConnectorInterfaceNX5100 = "Nexto.NX5100";
        public const string ConnectorInterfaceNX5101 = "Nexto.NX5101";
        public const string ConnectorInterfaceNX5110 = "Nexto.NX5110";
        public const string ConnectorInterfaceXP300 = "Nexto.XP300";
        public const string ConnectorInterfaceXP315 = "Nexto.XP315";
        public const string ConnectorInterfaceXP325 = "Nexto.XP325";
        public const string ConnectorInterfaceXP340 = "Nexto.XP340";
        public const string ConnectorInterfaceNL717 = "Nexto.NL717";
        public const string ConnectorInterfaceMii = "Nexto.MII";
        public const string ConnectorInterfaceEth = "Nexto.ETH";
        public const string ConnectorInterfaceCom = "Nexto.COM";
        public const string ConnectorInterfaceIO = "Nexto.IO";
        public const string ConnectorInterfaceProfibus = "Common.DP";
        public const string ConnectorInterfaceDeviceRackPio = "MyCompany:Internal";
        public const int ConnectorProfibusSlaveModuleType = 0x24;

        public const string ConnectorInterfaceProfinet = "Common.PNIO2";
        public const int ConnectorProfinetSlaveModuleType = 0x52;

        public const string ConnectorInterfaceNextoRedundancy = "Nexto.Redundancy";
        public const string ConnectorInterfaceModbusClient = "Nexto.MB_CLIENT";
        public const string TcpParameterCustomItemName = "TCP_PortsParameters";

        public const int ParameterDpParametersProfibus = 327680;
        public const int ParameterDpParametersProfibusSlaveModule = 327681;

        public const int ParameterSymbolicValuesProfibusSlave = 524288;

        /// <summary>
        /// Together with ComConnectorModuleType and CanConnectorModuleType, one of the only module
        /// types that IsInterfaceConnector(IMetaObjectStub) accepts.
        /// </summary>
        public const int EthConnectorModuleType = 60000;

        public const int NextoMIIConnectorModuleType = 40065;

        public const int ComConnectorModuleType = 60002;
        public const int CanConnectorModuleType = 0xF;
        public const int CpuRedundancyConnectorModuleType = 49168;
        public const int ModbusTCPMasterModuleType = 0x58;
        public const int ModbusTCPSlaveModuleType = 0x73;
        public const int J1939ManagerModuleType = 0x18;
        public const int J1939ECUSlaveModuleType = 0x19;
        public const long ParameterStartAddressSlaveDiagnostic = 2147483653;
        public const long ParameterRevisionNumberOfTheSlave = 1074796547;
        public const long ParameterFailureMode = 2147483655;
        public const long ParameterUseSpecificDiagnosticsToSlaves = 2147483671;
        public const long ParameterSlaveMaxDiagDataLen = 2231369888;
        public const long ParameterNonVeltebexSlaveParams = 327682;

        /// <summary>
        /// Has the same value as ParameterEventEnable; the connector searched decides which one is
        /// read.
        /// </summary>
        public const long ManualUserChangeStartAddressSlaves = 2147483660;

        public const long ParameterUserCommandOffSet = 2147483656;
        public const long ParameterFastDiagnosticOffSet = 2147483659;
        public const long ParameterNetworkRedundancy = 2147483654;
        public const long ParameterMasterIdentification = 2147483657;
        /// <summary>
        /// Has the same value as ParameterIOEventsAvailable; the connector searched decides which
        /// one is read.
        /// </summary>
        public const long ParameterNXRedundant = 2147483658;

        public const int ParameterDigitalCommand = 0x1000002;
        public const int ParameterCommandInput = 0x2000002;
        public const int ParameterStartAddOffsetDigOut = 3;
        public const int ParameterStartAddOffsetDigIn = 2;

        public const long ParameterOffsetMaximumRedundancyOverhead = 14;
        public const long ParameterTByteMaximumRedundancyOverhead = 15;
        public const long ParameterRedundancyVariableMaximumSize = 16;
        public const long ParameterOffsetMaximumRedundancyTimeout = 17;
        public const string RedundancyParametersSectionName = "Redundancy Parameters";

        public const long ParameterCPUSNTPService = 2147484929;
        public const long ParameterTimeZone = 2147605042;

        public const string SntpServiceEnableElementName = "SNTP_SERVICE_ENABLE_DISABLE";
        public const string SntpSynchronizationPeriodElementName = "PERIOD_FOR_SNTP_SYNCHRONIZATION";
        public const string SntpMinErrorBeforeClockUpdateElementName = "MIN_ERROR_BEFORE_CLOCK_UPDATE";
        public const string SntpTimeZoneElementName = "TIMEZONE";
        public const string SntpFirstSntpServerIpElementName = "IP_ADD_OF_FIRST_SNTP_SERVER";
        public const string SntpSecondSntpServerIpElementName = "IP_ADD_OF_SECOND_SNTP_SERVER";

        public const long ParameterPulseCatchElongationTime = 1627394052;
        public const long ParameterRackNumber = 1627394048;
        public const long ParameterCabletype = 1627394049;
        public const long ParameterConnectionType = 1627394050;
        public const long ParameterMultiRackStruct = 2147483763;

        public const long ParameterCpuSlotNumber = 2147483764;
        public const long ParameterMaxNumberOfRacks = 2147483762;

        /// <summary>
        /// Has the same value as CycleTimeClockDistributedValueEthertCAT; the connector searched
        /// decides which one is read.
        /// </summary>
        public const long ParameterIntervalTaskConfigurationDefault = 805326848;
        public const long ParameterEnableTaskMessage = 805458432;

        // ConnectorHolders Param Ids.
        public const long ParameterIP = 1;

        public const long ParameterNetmask = 2;

        public const long ParameterGateway = 3;

        public const long ParameterIPPlcANonActive = 4;

        public const long ParameterIpPlcBNonActive = 5;

        public const long ParameterEnableRedundancyComm = 6;

        public const long ParameterIpPlcBActive = 13;

        public const long ParameterIpMethod = 14;

        public const long ParameterEnableSwitchMode = 15;

        public const long ParameterEnableConnector = 16;

        public const long ParameterEnableSwitchoverOnFailure = 17;

        public const long ParameterEthName = 18;

        public const long ParameterEnableCPSupportsEterCatMaster = 19;

        public const long ParameterObtainIpAutomatic = 20;

        public const long ParameterMasterInterfaceName = 21;

        public const long ParameterLoopProtectionModes = 22;

        public const long ParameterRstpBridgePriority = 23;

        public const long ParameterRstpMaxAge = 24;

        public const long ParameterRstpHelloTime = 25;

        public const long ParameterRstpForwardDelay = 26;

        public const long ParameterRstpTxHoldCount = 27;

        public const long ParameterRstpPathCost = 28;

        public const long ParameterRstpAutoPathCost = 29;

        public const long ParameterEnableCpuRedundancy = 2231369739;

        public const long ParameterPrimaryCpuGuid = 2231369740;

        public const long ParameterCounterChangesMCF = 2231369738;
        public const long CycleTimeClockDistributedValueEthertCAT = 805326848;
        public const long ParameterOfVendorId = 1074796545;
        public const long ParameterExtendedInputParametersHeader = 2147487744;

        public const long ParameterRackSize = 2147483766;

        public const long ParameterModulesInfo = 2147487760;
        public const long ParameterIoModulesLimit = 2147675040;
        public const long ParameterLedPwmEnable = 2147483808;
        public const long ParameterRedundancyWithoutPanel = 2147484932;

        public const long ParameterProfibusPontoExpansionCable = 2231369850;
        public const long ParameterProfibusPontoConnectionModule = 2231369851;
        public const long ParameterProfibusPontoModuleBase = 2231369860;

        public const long ProfibusBaseNames = 2231369861;

        public const long ParameterPontoMaxNumberOfSegments = 2231369800;
        public const long ParameterPontoMaxNumberOfModules = 2231369801;
        public const long ParameterPontoMaxNumberOfModulesWithoutPowerSupply = 2231369802;
        public const long ParameterPontoMaxNumberOfSegmentsWithoutPowerSupply = 2231369803;
        public const long ParameterPontoMaxNumberOfModulesPerSegment = 2231369804;

        public const long ParameterNetworkNameEthercatMaster = 805457920;
        public const long ParameterDestAddressFirstWordEthercatMaster = 1073741831;
        public const long ParameterDestAddressSecondWordEthercatMaster = 1073741832;
        public const long ParameterSrcAddressFirstWordEthercatMaster = 1073741829;
        public const long ParameterSrcAddressSecondWordEthercatMaster = 1073741830;

        public const long NumberDevicesReadPerCycle = 2147484713;

        public const long ListHeaderParam = 10000;
        public const long MappingSettingDefaultParam = 10001;
        public const long MinImageOutAddress = 2147484714;
        public const long MaxImageOutAddress = 2147484715;
        public const long MinimumCycleTime = 2147484716;

        public const long EventsGroupingParameterHeaderId = 2147575040;

        public const long DigitalInputsQuantityParameterId = 2147483666;

        public const long DigitalOutputsQuantityParameterId = 2147483905;

        public const string ProfibusSlaveParamsSlFlagSubelementName = "slFlag";

        public const string ProfibusUserParameterDataSubelementName = "userPrmData";
        public const string ProfibusUserParameterSubelementName = "userParameter";
        public const string ProfibusMinimumTsdrSubelementName = "minTsdr";
        public const string ProfibusStationStatusSubelementName = "stationStatus";
        public const string ProfibusWatchdogFactor1SubelementName = "wdFact1";
        public const string ProfibusWatchdogFactor2SubelementName = "wdFact2";
        public const string ProfibusGroupSubelementName = "group";

        public const string SDOsParametersSectionName = "SDOs";

        public const string SubelementItemIdIndex = "Index";
        public const string SubelementItemIdSubIndex = "Subindex";
        public const string SubelementItemIdValue = "Value";
        public const string SubelementItemIdSize = "Size";
        public const string SubelementItemIdAbortIfError = "AbortIfError";
        public const string SubelementItemIdJumpToLine = "JumpToLine";
        public const string SubelementItemIdLine = "Line";
        public const string SubelementItemIdTransition = "Transition";
        public const string SubelementItemIdCompleteAccess = "CompleteAccess";
        public const string SubelementConsumptionIdentifier = "CurrentConsumption";
        public const string SubelementSlotSizeIdentifier = "SlotSize";

        public const long ParameterSoeService = 2147484930;
        public const long ParameterSoeVariableName = 2147484931;

        public const string SoeServiceEnableDisableElementName = "SOE_SERVICE_ENABLE_DISABLE";
        public const string SoeEthernetInterfaceElementName = "ETHERNET_INTERFACE";
        public const string SoeKeepAliveIntervalElementName = "KEEP_ALIVE_INTERVAL";
        public const string SoeEventQueueSizeElementName = "EVENT_QUEUE_SIZE";
        public const string SoeQRetainStartElementName = "Q_RETAIN_START";
        public const string SoeQRetainSizeElementName = "Q_RETAIN_SIZE";
        public const string SoeNumberOfClientsElementName = "NUMBER_OF_CLIENTS";
        public const string SoePortClient1ElementName = "PORT_CLIENT_1";
        public const string SoePortClient2ElementName = "PORT_CLIENT_2";
        public const string AdvancedSourceAddressElementName = "SOURCE_ADDRESS";
        public const string AdvancedDestinationClient1ElementName = "DESTINATION_CLIENT_1";
        public const string AdvancedDestinationClient2ElementName = "DESTINATION_CLIENT_2";

        /// <summary>
        /// Converts the string semantic IP address expected on the device address field to our internal format.
        /// </summary>
        /// <param name="devDescAddress">The given IP address in the semantics [192, 168, 1, 1].</param>
        /// <returns>The same address formatted as 192.168.1.1</returns>
        public static string ToIPAddress(this string devDescAddress)
        {
            return devDescAddress.Trim('[', ']').Replace(", ", ".").Replace(",", ".");
        }

        /// <summary>
        /// Converts an IP address expressed by our internal format to the expected on device address field.
        /// </summary>
        /// <param name="address">The given IP address expressed by our internal format, as 192.168.1.1.</param>
        /// <returns>A string formatted as IP address semantics expected on device address field ([192, 168, 1, 1]).</returns>
        public static string FromIPAddress(this string address)
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", address.Replace(".", ", "));
        }

        /// <summary>
        /// Gets the IParameter from the IDeviceObject given the parameter identifier.
        /// </summary>
        /// <param name="lparameterId">The parameter identifier.</param>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="moduleType">Specifies the module type that the connector shall be of.</param>
        /// <returns>A reference to the IParameter object or null if not found or invalid parameters given.</returns>
        public static IParameter8 GetParameter(long lparameterId, IDeviceObject deviceObject, int moduleType)
        {
            foreach (IConnector connector in deviceObject.Connectors)
            {
                // Only the first connector of the module type is searched. If that connector lacks
                // the id, null is returned even when a later connector of the same type holds it.
                // deviceObject must not be null.
                if (connector.ModuleType.Equals(moduleType))
                {
                    return GetConnectorParameter(lparameterId, connector);
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the new string value to a parameter.
        /// The device object associated with the parameter should represent the same object as within the editor.
        /// This also works for ExplicitConnectors.
        /// </summary>
        /// <param name="value">The new value to configure.</param>
        /// <param name="editor">Editor instance.</param>
        /// <param name="param">The parameter to configure.</param>
        public static void SetParameter(string value, IEditor editor, IParameter param)
        {
            IParameter8 parameter8 = param as IParameter8;
            // A null param also fails this test and is reported as ArgumentException, not
            // ArgumentNullException.
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            // The parameter is looked up again by its id and by the module type of its connector
            // on the editor's object to modify. The value therefore lands on that object, which
            // need not be the instance passed in.
            int moduleType = parameter8.GetAssociatedConnector.ModuleType;
            SetParameter(value, editor, param.Id, moduleType, null, null);
        }

        /// <summary>
        /// Sets the new string value to a parameter sub element.
        /// The device object associated with the parameter should represent the same object as within the editor.
        /// This also works for ExplicitConnectors. SubElement name is used to retrieve IDataElement
        /// value to be changed.
        /// </summary>
        /// <param name="value">The new value to configure.</param>
        /// <param name="editor">Editor instance.</param>
        /// <param name="param">The parameter to configure.</param>
        /// <param name="subElementName">The name of sub element whose value is being changed.</param>
        public static void SetParameter(string value, IEditor editor, IParameter param, string subElementName)
        {
            IParameter8 parameter8 = param as IParameter8;
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            int moduleType = parameter8.GetAssociatedConnector.ModuleType;
            SetParameter(value, editor, param.Id, moduleType, subElementName, null);
        }

        public static bool IsInterfaceConnector(this IDeviceObject deviceObj, int moduleType, string interfaceName)
        {
            var connector = GetConnector(deviceObj, moduleType);
            if (connector == null)
            {
                return false;
            }

            // Only the first connector of the module type is compared. The interface name match
            // ignores case, so "nexto.eth" equals ConnectorInterfaceEth.
            return connector.Interface.Equals(interfaceName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Sets the new string value to a parameter sub element.
        /// The device object associated with the parameter should represent the same object as within the editor.
        /// This also works for ExplicitConnectors. SubSubElement name is used to retrieve IDataElement value to be
        /// changed.
        /// </summary>
        /// <param name="value">The new value to configure.</param>
        /// <param name="editor">Editor instance.</param>
        /// <param name="param">The parameter to configure.</param>
        /// <param name="subElementName">The name of sub element.</param>
        /// <param name="subSubElementName">The name of sub element contained in previous name.</param>
        public static void SetParameter(string value, IEditor editor, IParameter param, string subElementName, string subSubElementName)
        {
            IParameter8 parameter8 = param as IParameter8;
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            int moduleType = parameter8.GetAssociatedConnector.ModuleType;
            SetParameter(value, editor, param.Id, moduleType, subElementName, subSubElementName);
        }

        /// <summary>
        /// Sets the new string value to a parameter sub element.
        /// The device object associated with the parameter should represent the same object as within the editor.
        /// This also works for ExplicitConnectors. SubSubElement name is used to retrieve IDataElement value to be
        /// changed.
        /// </summary>
        /// <param name="value">The new value to configure.</param>
        /// <param name="editor">Editor instance.</param>
        /// <param name="paramId">Id of parameter to get.</param>
        /// <param name="connModuleType">Module type of connector.</param>
        /// <param name="subElementName">The name of sub element.</param>
        /// <param name="subSubElementName">The name of sub element contained in previous name.</param>
        public static void SetParameter(string value, IEditor editor, long paramId, int connModuleType, string subElementName, string subSubElementName)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            // editor is checked before value, so when both are null the editor is the one
            // reported.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            IParameter8 param = null;

            // The type test uses the read object, but the write goes to the object to modify. If
            // the object is neither a device nor an explicit connector, param stays null and the
            // check below throws.
            if (typeof(IDeviceObject).IsAssignableFrom(editor.GetObjectToRead().Object.GetType()))
            {
                param = GetParameter(paramId, editor.GetObjectToModify().Object as IDeviceObject, connModuleType);
            }
            else if (typeof(IExplicitConnector).IsAssignableFrom(editor.GetObjectToRead().Object.GetType()))
            {
                // An explicit connector holds the parameter itself, so connModuleType is not used
                // on this path.
                param = GetConnectorParameter(paramId, editor.GetObjectToModify().Object as IExplicitConnector);
            }

            if (param == null)
            {
                // This is reached both for an unknown id and for an editor object of another type.
                throw new ArgumentNullException("paramId", "Invalid paramId.");
            }

            IDataElement element;
            if (string.IsNullOrEmpty(subElementName))
            {
                element = param;
            }
            else
            {
                // subSubElementName is only used when subElementName is given. With both names,
                // the value goes two levels down, as in param.SubElements["a"].SubElements["b"].
                element = string.IsNullOrEmpty(subSubElementName) ? param.SubElements[subElementName] : param.SubElements[subElementName].SubElements[subSubElementName];
            }

            element.Value = value;
        }

        /// <summary>
        /// Sets the new AccessRights value to a parameter.
        /// The device object associated with the parameter should represent the same object as within the editor.
        /// </summary>
        /// <param name="onLine">True if sets the AccessRights value to Online, otherwise to Offline.</param>
        /// <param name="editor">Editor instance.</param>
        /// <param name="param">The parameter to configure.</param>
        /// <param name="rights">The AccessRight to configure.</param>
        public static void SetAccessRightsParameter(bool onLine, IEditor editor, IParameter param, AccessRight rights)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            IParameter8 parameter8 = param as IParameter8;
            if (!(param is IParameter8))
            {
                throw new ArgumentException("Parameter is not a IParamter8.", "param");
            }

            int moduleType = parameter8.GetAssociatedConnector.ModuleType;
            SetAccessRightsParameter(onLine, editor, param.Id, rights, moduleType);
        }

        /// <summary>
        /// Sets the new AccessRights value to a parameter.
        /// The device object associated with the parameter should represent the same object as within the editor.
        /// </summary>
        /// <param name="onLine">True if sets the AccessRights value to Online, otherwise to Offline.</param>
        /// <param name="editor">Editor instance.</param>
        /// <param name="paramId">Id of parameter to get.</param>
        /// <param name="rights">The AccessRight to configure.</param>
        /// <param name="connModuleType">Module type of connector.</param>
        public static void SetAccessRightsParameter(bool onLine, IEditor editor, long paramId, AccessRight rights, int connModuleType)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            // Only a device object is handled here; unlike SetParameter, an explicit connector
            // open in the editor is not resolved. The id must exist on the first connector of
            // connModuleType, because the result is used below without a null check.
            IDeviceObject deviceObject = editor.GetObjectToModify().Object as IDeviceObject;
            IParameter8 param = GetParameter(paramId, deviceObject, connModuleType);
            param.SetAccessRight(onLine, rights);
        }

        /// <summary>
        /// Returns the first Interconnector found with the given ModuleType.
        /// </summary>
        /// <param name="deviceObject">DeviceObject with the connector which is searched for.</param>
        /// <param name="moduleType">The module type of the connector which is searched for.</param>
        /// <returns>Returns the very first with the module type as an associated connector.</returns>
        public static IConnector GetConnector(this IDeviceObject deviceObject, int moduleType)
        {
            // A null device and a device without a matching connector both give null. The first
            // match in collection order wins.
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

        /// <summary>
        /// Get the value indicating whether a MetaObjectStub is representing an interface connector.
        /// </summary>
        /// <param name="metaObjectStub">The MetaObjectStub.</param>
        /// <returns>True if it is an interface connector, otherwise false.</returns>
        public static bool IsInterfaceConnector(IMetaObjectStub metaObjectStub)
        {
            if (metaObjectStub != null)
            {
                // A stub whose object is not an explicit connector gives false.
                var explCon = ObjectMgrHelper.GetMetaObject(metaObjectStub).Object as IExplicitConnector;
                if (explCon == null)
                {
                    return false;
                }

                // Only CAN, Ethernet and COM explicit connectors count. Other module types, such
                // as NextoMIIConnectorModuleType, give false.
                switch (explCon.ModuleType)
                {
                    case CanConnectorModuleType:
                    case EthConnectorModuleType:
                    case ComConnectorModuleType:
                    {
                        return true;
                    }

                    default:
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets all explicit connectors of the given device.
        /// </summary>
        /// <param name="device">The device, to iterate.</param>
        /// <returns>
        /// A list of explicit connectors of the given device.
        /// </returns>
        public static IEnumerable<IExplicitConnector> GetExplicitConnectors(this IDeviceObject device)
        {
            // This is an iterator, so the null check and the whole lookup only run when the
            // sequence is enumerated, and they run again on each enumeration.
            if (device == null)
            {
                yield break;
            }

            int projectHandle = device.MetaObject.ProjectHandle;
            var explicitConType = typeof(IExplicitConnector);

            foreach (var subObjectGuid in device.MetaObject.SubObjectGuids)
            {
                var connMetaObj = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, subObjectGuid);
                // The stub's ObjectType is tested before the object is loaded, so sub-objects that
                // are not explicit connectors are never fetched. Only direct sub-objects of the
                // device are visited.
                if (explicitConType.IsAssignableFrom(connMetaObj.ObjectType))
                {
                    yield return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, subObjectGuid).Object as IExplicitConnector;
                }
            }
        }

        /// <summary>
        /// Gets all explicit connectors of the given device.
        /// </summary>
        /// <param name="device">The device, to iterate.</param>
        /// <param name="moduleType">Module type of connector to get.</param>
        /// <returns>
        /// A list of explicit connectors of the given device.
        /// </returns>
        public static IEnumerable<IExplicitConnector> GetExplicitConnectors(IDeviceObject device, int moduleType)
        {
            // A null device yields an empty sequence, because the inner iterator stops at once.
            foreach (var connector in GetExplicitConnectors(device))
            {
                if (connector.ModuleType.Equals(moduleType))
                {
                    yield return connector;
                }
            }
        }

        /// <summary>
        /// Gets all connectors of the given device.
        /// </summary>
        /// <param name="deviceObject">The device, to iterate.</param>
        /// <param name="moduleType">Module type of connector to get.</param>
        /// <returns>
        /// A list of explicit connectors of the given device.
        /// </returns>
        public static IEnumerable<IConnector> GetConnectors(IDeviceObject deviceObject, int moduleType)
        {
            // deviceObject must not be null. Since this is an iterator, a null device fails on
            // first enumeration, not at the call.
            foreach (IConnector connector in deviceObject.Connectors)
            {
                if (connector.ModuleType.Equals(moduleType))
                {
                    yield return connector;
                }
            }
        }

        /// <summary>
        /// Returns all connectors of type IEthernetExplicitConnector.
        /// </summary>
        /// <param name="projectHandle">Project handle to get IDeviceObjects.</param>
        /// <returns>All IEthernetExplicitConnector of era Ethernet modules.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<IExplicitConnector> GetEthConnectors(int projectHandle)
        {
            // Walks every device in the project lazily, and each enumeration repeats the search.
            foreach (var dev in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle))
            {
                foreach (IExplicitConnector con in GetExplicitConnectors(dev, ParameterHelper.EthConnectorModuleType))
                {
                    yield return con;
                }
            }
        }

        /// <summary>
        /// Returns all connectors of type IComConnector.
        /// </summary>
        /// <param name="projectHandle">Project handle to get IDeviceObjects.</param>
        /// <returns>All ICOMConnector of era serial ports.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<IExplicitConnector> GetComConnectors(int projectHandle)
        {
            foreach (var dev in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle))
            {
                foreach (IExplicitConnector con in GetExplicitConnectors(dev, ComConnectorModuleType))
                {
                    yield return con;
                }
            }
        }

        /// <summary>
        /// Gets the given connector (explicit) parameter.
        /// </summary>
        /// <param name="parameterId">Id of the parameter to get.</param>
        /// <param name="connector">The connector, the parameter shall be get from.</param>
        /// <returns>
        /// Returns the given parameter.
        /// </returns>
        public static IParameter8 GetConnectorParameter(long parameterId, IConnector connector)
        {
            // A null connector, or a connector without a host parameter set, gives null.
            if (connector == null || connector.HostParameterSet == null)
            {
                return null;
            }

            // The as cast also turns a parameter that is not an IParameter8 into null.
            return connector.HostParameterSet.GetParameter(parameterId) as IParameter8;
        }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        /// <param name="parameter">Parameter object which we are checking the type for.</param>
        /// <returns>Type of parameter as a string value.</returns>
        [Obsolete("Use the properties 'IParameter.BaseType' or 'IParameter10.ParamType' instead of this method. It will be removed.")]
        public static string GetParameterType(IParameter parameter)
        {
            // Implementation properties are read by name through reflection. If a property is not
            // present, GetProperty returns null and the following GetValue throws
            // NullReferenceException.
            Object datElemBase = parameter.GetType().GetProperty("DataElementBase").GetValue(parameter, null);
            // When the data element has a base type, an empty string is returned; only types
            // without a base type yield their TypeName.
            if ((bool)datElemBase.GetType().GetProperty("HasBaseType").GetValue(datElemBase, null))
            {
                return string.Empty;
            }

            return datElemBase.GetType().GetProperty("TypeName").GetValue(datElemBase, null) as string;
        }

        /// <summary>
        /// Gets the CPU's master tool connector. Only works if there is one single Cpu in project.
        /// </summary>
        /// <param name="projectHandle">Represents the id used by the infrastructure to locate the corresponding
        /// project.</param>
        /// <returns>The Cpu Master Tool connector or null in case of error.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IConnector GetCpuMasterToolConnector(int projectHandle)
        {
            // Uses the CPU found for the project, and gives null when none is found.
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            if (cpu != null)
            {
                return GetMasterToolConnector(cpu);
            }

            return null;
        }

        /// <summary>
        /// Gets the CPU's master tool connector.
        /// </summary>
        /// <param name="cpuDevice">CPU device which connetor i want to get.</param>
        /// <returns>The Cpu Master Tool connector or null in case of error.</returns>
        public static IConnector GetCpuMasterToolConnector(IDeviceObject cpuDevice)
        {
            return GetMasterToolConnector(cpuDevice);
        }

        /// <summary>
        /// Gets the master tool connector of the IDeviceObject.
        /// </summary>
        /// <param name="device">The device object, you need the connector of.</param>
        /// <returns>
        /// The connector.
        /// </returns>
        public static IConnector GetMasterToolConnector(this IDeviceObject device)
        {
            if (device != null)
            {
                // PLC devices take their first connector whatever its role. All other devices take
                // the first connector with ConnectorRole.Child, or null if none has it.
                if (Devicer.IsPlcDevice(device))
                {
                    return device.Connectors.GetFirstConnector();
                }

                return GetMasterToolConnector(device.Connectors);
            }

            return null;
        }

        /// <summary>
        /// Gets the parent connector of the IDeviceObject. Should only be used to get the parent of a tool device.
        /// </summary>
        /// <param name="device">The device object, you need the parent connector of.</param>
        /// <returns>
        /// The connector.
        /// </returns>
        public static IConnector GetParentConnector(IDeviceObject device)
        {
            if (device != null)
            {
                // A device in the Master category takes its first connector. Other devices take
                // the first connector with ConnectorRole.Parent, or null when none has that role.
                if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, DeviceCategory.Master))
                {
                    // Master Devices have no parent connector.
                    return device.Connectors[0];
                }
                else
                {
                    return GetParentConnector(device.Connectors);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the master tool connector of an <see cref="IDeviceDescription"/>.
        /// </summary>
        /// <param name="device">
        /// An <see cref="IDeviceDescription"/> of which you need the master tool connector of.
        /// </param>
        /// <returns>
        /// The connector.
        /// </returns>
        public static IConnector GetMasterToolConnector(IDeviceDescription device)
        {
            if (device != null)
            {
                // Uses the same Master rule as GetParentConnector. Other descriptions take the
                // first connector with ConnectorRole.Child.
                if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, DeviceCategory.Master))
                {
                    // Master Devices have no parent connector.
                    return device.Connectors[0];
                }
                else
                {
                    return GetMasterToolConnector(device.Connectors);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the CPU instance with the given guid.
        /// </summary>
        /// <param name="projectHandle">The project handle of the object.</param>
        /// <param name="targetId">The guid of the CPU instance.</param>
        /// <returns>The IMetaObject of the CPU.</returns>
        public static IMetaObject GetCpu(int projectHandle, Guid targetId)
        {
            var metaStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, targetId);
            // Assumes the configuration for the target holds at least one CPU, and returns the
            // first one found.
            return DeviceData.Configuration.FindConfigurationForTarget(metaStub.ProjectHandle, metaStub.ObjectGuid).GetDevicesByCategory(DeviceCategory.Cpu)[0].MetaObject;
        }

        /// <summary>
        /// Returns the first connector with its parent connector ability on. Only works for Master Tool Devices.
        /// </summary>
        /// <param name="connectors">Connectors from which the slave connectors will be retrieved.</param>
        /// <returns>The connector or null on error.</returns>
        public static IConnector GetFirstChlidConnector(IConnectorCollection connectors)
        {
            // Uses the same search as GetMasterToolConnector: the first connector with
            // ConnectorRole.Child, or null if none.
            return GetMasterToolConnector(connectors);
        }

        /// <summary>
        /// Returns a value indicating if a parameter is composite or not.
        /// </summary>
        /// <param name="par">The IParameter.</param>
        /// <returns>A value indicating if a parameter is composite or not.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static bool IsComposite(IParameter par)
        {
            for (int ii = 0; ii < par.CustomItems.Count; ii++)
            {
                // The custom item name is compared without regard to case, but its value must be
                // exactly "1"; "true" does not mark the parameter composite. The first matching
                // item decides.
                if (par.CustomItems[ii].Name.ToUpper(CultureInfo.InvariantCulture) == "COMPOSITE" && CoDeSysDeviceHelper.GetVarTypeName(par, ii).ToString(CultureInfo.InvariantCulture) == "1")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a value indicating if a parameter is a tag or not.
        /// </summary>
        /// <param name="par">The IParameter.</param>
        /// <returns>A value indicating if a parameter is a tag or not.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static bool IsTag(IParameter par)
        {
            for (int ii = 0; ii < par.CustomItems.Count; ii++)
            {
                // Follows the same rule as IsComposite, with the item name "TAG".
                if (par.CustomItems[ii].Name.ToUpper(CultureInfo.InvariantCulture) == "TAG" && CoDeSysDeviceHelper.GetVarTypeName(par, ii).ToString(CultureInfo.InvariantCulture) == "1")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the value indicating if the parameter is marked as a Hidden parameter.
        /// </summary>
        /// <param name="dataElement">The parameter.</param>
        /// <returns>True if the parameter is marked as hidden, False otherwise.</returns>
        public static bool IsHidden(IDataElement dataElement)
        {
            for (int i = 0; i < dataElement.CustomItems.Count; i++)
            {
                // Follows the same rule as IsComposite, with the item name "HIDDEN". Any data
                // element is accepted, not only parameters.
                if (((dataElement.CustomItems[i].Name.ToUpperInvariant() == "HIDDEN")) && (CoDeSysDeviceHelper.GetVarTypeName(dataElement, i).ToString(CultureInfo.InvariantCulture) == "1"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts a IParameter into a boolean.
        /// </summary>
        /// <param name="param">The IParameter.</param>
        /// <param name="defaultValue">The default value in case of failure.</param>
        /// <returns>A boolean, or defaultValue in case of failure.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is valid in our case.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static bool GetBooleanValue(IParameter param, bool defaultValue)
        {
            bool value;
            // bool.TryParse only accepts "True" or "False" in any case, with surrounding
            // whitespace allowed. "1", "0" and a null param all give defaultValue.
            return param != null && bool.TryParse(param.Value, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Get the boolean value of the available connector parameter set.
        /// </summary>
        /// <param name="connector">The connector whose HostParameterSet to be used.</param>
        /// <param name="parameterId">Id of the parameter to get.</param>
        /// <param name="defaultValue">Default value in case of parameter value being not available.</param>
        /// <returns>Value of the available connector parameter.</returns>
        public static bool GetBoolValue(IConnector connector, long parameterId, bool defaultValue = false)
        {
            bool boolValue;
            return TryGetBoolValue(connector, parameterId, out boolValue) ? boolValue : defaultValue;
        }

        public static bool TryGetBoolValue(IConnector connector, long parameterId, out bool value)
        {
            // The out value must be set before the early return, and false is also what a failed
            // parse leaves.
            value = false;

            if (connector == null)
            {
                return false;
            }

            var paramSet = connector.HostParameterSet;
            // Contains is checked first, so a missing id gives false without calling GetParameter.
            // value only carries a parsed result when true is returned.
            return paramSet.Contains(parameterId) && bool.TryParse(paramSet.GetParameter(parameterId).Value, out value);
        }

        /// <summary>
        /// Converts a IParameter into a int.
        /// </summary>
        /// <param name="param">The IParameter.</param>
        /// <param name="defaultValue">The default value in case of failure.</param>
        /// <returns>An int, or defaultValue in case of failure.</returns>
        public static int GetIntegerValue(IParameter param, int defaultValue)
        {
            int value;
            // A null param or a null value makes TryParse fail and returns defaultValue. Parsing
            // uses the current culture and decimal digits only: " 42 " gives 42, while "0x10" and
            // "1.5" give defaultValue.
            if (int.TryParse(param?.Value, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the integer value from the parameter with the given Id.
        /// </summary>
        /// <param name="deviceObject">The device object to search into.</param>
        /// <param name="moduleType">The module type to select the connector.</param>
        /// <param name="parameterId">The id of the parameter to search.</param>
        /// <param name="defaultValue">The default value in case of error.</param>
        /// <returns>The value of the parameter.</returns>
        public static int GetIntegerValue(IDeviceObject deviceObject, int moduleType, long parameterId, int defaultValue)
        {
            return GetIntegerValue(deviceObject?.Connectors, moduleType, parameterId, defaultValue);
        }

        /// <summary>
        /// Gets the integer value from the parameter with the given Id.
        /// </summary>
        /// <param name="devDesc">The device description to search into.</param>
        /// <param name="moduleType">The module type to select the connector.</param>
        /// <param name="parameterId">The id of the parameter to search.</param>
        /// <param name="defaultValue">The default value in case of error.</param>
        /// <returns>The value of the parameter.</returns>
        public static int GetIntegerValue(IDeviceDescription devDesc, int moduleType, long parameterId, int defaultValue)
        {
            return GetIntegerValue(devDesc?.Connectors, moduleType, parameterId, defaultValue);
        }

        /// <summary>
        /// Gets the integer value from the parameter with the given Id.
        /// </summary>
        /// <param name="connectors">The connector collection to search into.</param>
        /// <param name="moduleType">The module type to select the connector.</param>
        /// <param name="parameterId">The id of the parameter to search.</param>
        /// <param name="defaultValue">The default value in case of error.</param>
        /// <returns>The value of the parameter.</returns>
        public static int GetIntegerValue(IConnectorCollection connectors, int moduleType, long parameterId, int defaultValue)
        {
            return GetIntegerValue(connectors.GetConnector(moduleType), parameterId, defaultValue);
        }

        /// <summary>
        /// Gets the integer value from the parameter with the given Id.
        /// </summary>
        /// <param name="connector">The connector to search into.</param>
        /// <param name="parameterId">The id of the parameter to search.</param>
        /// <param name="defaultValue">The default value in case of error.</param>
        /// <returns>The value of the parameter.</returns>
        public static int GetIntegerValue(IConnector connector, long parameterId, int defaultValue)
        {
            var paramSet = connector?.HostParameterSet;
            // Contains guards the lookup, so a missing id, a null connector or a null parameter
            // set all end in defaultValue.
            return GetIntegerValue(paramSet != null && paramSet.Contains(parameterId) ? paramSet.GetParameter(parameterId) : null, defaultValue);
        }

        /// <summary>
        /// Converts a IParameter into an IPAddress.
        /// </summary>
        /// <param name="param">The IParameter.</param>
        /// <param name="defaultValue">The default value in case of failure.</param>
        /// <returns>An IPAddress, or defaultValue in case of failure.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is valid in our case.")]
        public static IPAddress GetIPAddress(IParameter param, IPAddress defaultValue)
        {
            IPAddress ip;
            return param != null && IPAddress.TryParse(ToIPAddress(param.Value), out ip) ? ip : defaultValue;
        }

        /// <summary>
        /// Converts a string of byte numbers with the format "[1,2,3,...]" into a byte[].
        /// </summary>
        /// <param name="bytes">The string.</param>
        /// <returns>A byte[].</returns>
        public static byte[] ConvertStringParamToByteArray(this string bytes)
        {
            // At least one number is required, so "[]" is rejected with ArgumentException. A null
            // string throws from Regex.IsMatch itself.
            if (!Regex.IsMatch(bytes, @"\s*\[(\s*\d+\s*,)*(\s*\d+\s*)\]\s*"))
            {
                throw new ArgumentException("Invalid parameter format");
            }

            // Trim removes the brackets and int.Parse accepts the spaces left around each number.
            // In an unchecked context the cast keeps only the low 8 bits, so "[1, 2, 255]" gives
            // {1, 2, 255} and "[256, 300]" gives {0, 44}. A number beyond the int range throws
            // OverflowException.
            return bytes.Trim('[', ']').Split(',').Select(x => (byte)int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// Converts a byte[] to a string of byte numbers with the format "[1,2,3,...]".
        /// </summary>
        /// <param name="array">The byte array.</param>
        /// <returns>A string.</returns>
        public static string ConvertByteArrayToStringParam(this byte[] array)
        {
            // Numbers are joined with ", ", so {1, 2, 3} becomes "[1, 2, 3]". An empty array
            // becomes "[]", which ConvertStringParamToByteArray rejects, so empty arrays do not
            // round-trip.
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", string.Join(", ", array.Select(x => x.ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Searches for a master tool connector.
        /// </summary>
        /// <param name="connectors">Connectors from which the master connector will be retrieved.</param>
        /// <returns>The connector.</returns>
        private static IConnector GetMasterToolConnector(IConnectorCollection connectors)
        {
            foreach (IConnector connector in connectors)
            {
                // Returns the first connector in collection order with the Child role, or null
                // when there is none.
                if (connector.ConnectorRole == ConnectorRole.Child)
                {
                    return connector;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the connector with its parent connector ability on.
        /// Should only be used to get the parent of a tool device, returns NULL in other cases.
        /// </summary>
        /// <param name="connectors">Connectors from which the parent connector will be retrieved.</param>
        /// <returns>The connector or null on error.</returns>
        private static IConnector GetParentConnector(IConnectorCollection connectors)
        {
            foreach (IConnector connector in connectors)
            {
                // Returns the first connector in collection order with the Parent role, or null
                // when there is none.
                if (connector.ConnectorRole == ConnectorRole.Parent)
                {
                    return connector;
                }
            }

            return null;
        }

        /// <summary>
        /// The connector's parameter with the given identifier, called on the connector; see
        /// <see cref="GetConnectorParameter(long, IConnector)"/>.
        /// </summary>
        public static IParameter8 GetConnectorParameter(this IConnector connector, long parameterId)
        {
            return GetConnectorParameter(parameterId, connector);
        }

        /// <summary>
        /// Gets all connectors of the given device, of any module type.
        /// </summary>
        public static IEnumerable<IConnector> GetConnectors(IDeviceObject deviceObject)
        {
            return deviceObject.Connectors.Cast<IConnector>();
        }

        /// <summary>
        /// The parameters of a device's connector, by device (written from their caller, CanConstraintsVerifier).
        /// </summary>
        public static class Devices
        {
            /// <summary>The CAN bus device's connector (module type 15).</summary>
            public static class CAN
            {
                /// <summary>The baud rate (project update copies the CAN connector's parameter 0 to it).</summary>
                public const long Baudrate = ParameterCANBaudRate;

                /// <summary>The list of baud rates the device takes, as "[125,250,500]".</summary>
                public const long BitrateSettings = ParameterCANPossibleBaudRates;

                /// <summary>The network's mode. No file gives its id: the one chosen clashes with none of the CAN ids above.</summary>
                public const long Mode = 1;
            }
        }
    }
}
