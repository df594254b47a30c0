namespace Evsatro.Devices
{
    using Evsatro.Utilities;
    using ParameterHelper = Evsatro.Devices.Configurations.Helpers.ParameterHelper;

    // The parameter and device-type identifiers ProfibusHelper reads by name: ParameterHelper's
    // constants where it names the parameter, else the numbers the older ProfibusHelper
    // (ProfibusHelper.2.cs) spells out.

    /// <summary>
    /// The PROFIBUS parameters of a master, slave or module connector.
    /// </summary>
    public static class ProfibusParameters
    {
        public static class Common
        {
            public const long Address = ParameterHelper.ParameterEtherCatAddress;
            public const long Identification = ParameterHelper.ParameterMasterIdentification;
            public const long Redundancy = 2147483654;
            public const long NetworkRedundancy = 2147483658;
            public const long FailureMode = ParameterHelper.ParameterFailureMode;
            public const long InputModuleArea = 16777218;
            public const long OutputModuleArea = 33554434;
            public const long RackEthernetBeEthernetNode = 327681;
        }

        public static class DataOffset
        {
            public const long InputOffsetForNextProfibus = 2147483656;
            public const long OutputOffsetForNextProfibus = 2147483659;
        }

        public static class ExpansionBus
        {
            public const long SegmentId = ParameterHelper.ParameterProfibusPontoExpansionCable;
            public const long RemoteModuleType = ParameterHelper.ParameterProfibusPontoConnectionModule;
        }

        public static class Ports
        {
            public const long NX5001_R = 2147483653;
            public const long P7000_RackTypeOnSecondaryService = 2231369729;
            public const long P7002_RackTopologyOnSecondaryService = 2231369728;
            public const long P15032_DeviceList = ParameterHelper.ParameterModulesInfo;
        }

        public static class SubParameters
        {
            public static class ExpandedModules
            {
                public const string SlotSize = "SlotSize";
                public const string CurrentConsumption = "CurrentConsumption";
            }
        }
    }

    /// <summary>
    /// The module types (and categories) of the PROFIBUS devices.
    /// </summary>
    public static class DeviceObjectTypeConstants
    {
        public const int IProfibusMaster = 32;
        public const int Profibus = 33;
        public const int ProfibusIoModule = 35;
        public const int IProfibusGenericModule = 36;
    }

    /// <summary>
    /// The redundancy parameters of a PROFIBUS master.
    /// </summary>
    public static class DEV_REDUNDANCY
    {
        public const long NETWORK_REDUNDANCY = ProfibusParameters.Common.NetworkRedundancy;
        public const long MAX_DEVICE_INPUT = ParameterHelper.ParameterUseSpecificDiagnosticsToSlaves;
    }

    /// <summary>
    /// The diagnostic parameters of a PROFIBUS slave.
    /// </summary>
    public static class PROFIBUS_SAFE
    {
        public const long MAX_DIAG_DATA_LEN_INTERNALLY = 327682;
    }

    /// <summary>
    /// The master's list of the slaves' diagnostic sizes.
    /// </summary>
    public static class DiagSizeSlavesList
    {
        public const long DiagSlaveVector = ParameterHelper.ParameterSlaveMaxDiagDataLen;
    }

    /// <summary>
    /// The DP parameters (with the user parameter data) of a PROFIBUS slave.
    /// </summary>
    public static class GetPrmDataPropertyId
    {
        public const long P0 = ParameterHelper.ParameterDpParametersProfibus;
    }

    /// <summary>
    /// The parameters of a CPU connector.
    /// </summary>
    public static class Cpu
    {
        public static class Common
        {
            public const long ExportVisualElements = ParameterHelper.ParameterRedundancyWithoutPanel;
        }
    }

    /// <summary>
    /// The vendor identifiers of the PROFIBUS heads, as their device identifications carry them.
    /// </summary>
    public static class Profibus
    {
        public static string NX5110VendorId => ProductOEMCustomization.IsVeltebex ? ProductOEMCustomization.OldVendorId : ProductOEMCustomization.VendorId;

        public static string NJ5110VendorId => NX5110VendorId;

        public static string NX5210VendorId => NX5110VendorId;
    }
}
