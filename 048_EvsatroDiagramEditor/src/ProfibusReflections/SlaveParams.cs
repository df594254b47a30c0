/*
 * Lists the descriptors of a Profibus DP slave's parameters. These are the shared input, output,
 * count and symbolic-value entries, plus slave diagnostics, parameter data, the parameter set and
 * the station address.
 */
namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class SlaveParams
    {
        protected SlaveParams() { }

        public static readonly Parameter Input = CommonParams.Input;

        public static readonly Parameter NumberOfInputs = CommonParams.NumberOfInputs;

        public static readonly Parameter NumberOfOutputs = CommonParams.NumberOfOutputs;

        public static readonly Parameter Output = CommonParams.Output;

        public static readonly Parameter SlaveDiag = new Parameter
        (
            "SlaveDiag",
            327936,
            "TSlaveDiag",
            "ProfiBus DP slave diagnostic information"
        );

        public static readonly Parameter SlaveDiagAcknowledge = new Parameter
        (
            "SlaveDiagAcknowledge",
            327937,
            StdTypes.Bool,
            "ProfiBus DP slave diagnostic acknowledge"
        );

        /// <summary>
        /// Uses the same Id, 327680, as ModuleParams.ConfigData. Its type, TSlavePrmData, is the
        /// father of every SlavePrmDataComponents entry.
        /// </summary>
        public static readonly Parameter SlavePrmData = new Parameter
        (
            "SlavePrmData",
            327680,
            "TSlavePrmData",
            "Configuration telegram of the ProfiBus DP slave"
        );

        /// <summary>
        /// The name passed is SlaveParams, so Name and VisibleName return SlaveParams rather than
        /// the field's name.
        /// </summary>
        public static readonly Parameter SlavePrmSet = new Parameter
        (
            "SlaveParams",
            327682,
            "TSlavePrmSet",
            "Parameter set of a single ProfiBus DP slave"
        );

        /// <summary>
        /// Uses the same Id, 327681, as ModuleParams.ExtPrmData.
        /// </summary>
        public static readonly Parameter StationAddress = new Parameter
        (
            "StationAddress",
            327681,
            StdTypes.Byte,
            "Station address of the slave"
        );

        public static readonly Parameter SymbolicValues = ModuleSlaveCommonParams.SymbolicValues;
    }
}
