namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>Connector module types of the Profibus devices.</summary>
    static class ModuleTypeIds
    {
        internal const int DpMaster = 32;
        internal const int DpSlave = 34;
        internal const int Module = 37;
    }

    /// <summary>A parameter or parameter component: its name and, for a parameter, its id.</summary>
    class ParameterInfo
    {
        internal ParameterInfo(string name, long id)
        {
            Name = name;
            Id = id;
        }

        internal string Name { get; private set; }

        internal long Id { get; private set; }
    }

    static class MasterParams
    {
        /// <summary>The bus parameter set of a DP master connector (a structure of MasterPrmComponents).</summary>
        internal static readonly ParameterInfo MasterPrmSet = new ParameterInfo("MasterPrmSet", 327690);
    }

    /// <summary>The components of the master's bus parameter set.</summary>
    static class MasterPrmComponents
    {
        internal static readonly ParameterInfo stationAddress = new ParameterInfo("stationAddress", 0);
        internal static readonly ParameterInfo baudrate = new ParameterInfo("baudrate", 0);
        internal static readonly ParameterInfo tslot = new ParameterInfo("tslot", 0);
        internal static readonly ParameterInfo minTsdr = new ParameterInfo("minTsdr", 0);
        internal static readonly ParameterInfo maxTsdr = new ParameterInfo("maxTsdr", 0);
        internal static readonly ParameterInfo ttr = new ParameterInfo("ttr", 0);
        internal static readonly ParameterInfo hsa = new ParameterInfo("hsa", 0);
        internal static readonly ParameterInfo maxRetryLimit = new ParameterInfo("maxRetryLimit", 0);
        /// <summary>The watchdog time the master's description gives its slaves by default.</summary>
        internal static readonly ParameterInfo watchdogTime = new ParameterInfo("watchdogTime", 0);
    }

    static class SlaveParams
    {
        internal static readonly ParameterInfo SlavePrmData = new ParameterInfo("SlavePrmData", 327680);
        internal static readonly ParameterInfo StationAddress = new ParameterInfo("StationAddress", 327681);
        /// <summary>The communication parameters of the slave (a structure of SlavePrmComponents).</summary>
        internal static readonly ParameterInfo SlavePrmSet = new ParameterInfo("SlaveParams", 327682);
        /// <summary>Set once the master's controller gave a new slave its address and watchdog.</summary>
        internal static readonly ParameterInfo Initialized = new ParameterInfo("Initialized", 327683);
    }

    /// <summary>The components of the slave's parameter sets.</summary>
    static class SlavePrmComponents
    {
        internal static readonly ParameterInfo slFlag = new ParameterInfo("slFlag", 0);
        internal static readonly ParameterInfo watchdogTime = new ParameterInfo("watchdogTime", 0);
        internal static readonly ParameterInfo userPrmData = new ParameterInfo("userPrmData", 0);
    }

    static class ModuleParams
    {
        internal static readonly ParameterInfo ConfigData = new ParameterInfo("ConfigData", 327680);
        internal static readonly ParameterInfo ExtPrmData = new ParameterInfo("ExtPrmData", 327681);
        internal static readonly ParameterInfo FPrmData = new ParameterInfo("FPrmData", 327682);
    }

    /// <summary>Bits of the slave flag (slFlag) of the slave's communication parameters.</summary>
    enum SlaveMasterConstants : byte
    {
        /// <summary>The slave takes structured parameter data.</summary>
        SL_Structure = 0x04
    }
}
