/*
 * Lists the descriptors of a Profibus DP module's parameters. It reuses the shared input, output,
 * count and symbolic-value entries, so module and slave code compare the same Ids.
 */
using System;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class ModuleParams
    {
        protected ModuleParams() { }

        /// <summary>
        /// An empty type string is passed, so Type here is empty rather than null.
        /// </summary>
        public static readonly Parameter ConfigData = new Parameter
        (
            "ConfigData",
            327680,
            string.Empty,
            "Configuration data of the ProfiBus DP module"
        );

        /// <summary>
        /// Its type name, TUsrPrmData, is the father of the UsrPrmDataComponents entries and the
        /// type of SlavePrmDataComponents.UserPrmData.
        /// </summary>
        public static readonly Parameter ExtPrmData = new Parameter
        (
            "ExtPrmData",
            327681,
            "TUsrPrmData",
            "Extended parameter data of the Profibus DP module"
        );

        public static readonly Parameter Input = CommonParams.Input;

        public static readonly Parameter ModuleIndex = new Parameter
        (
            "ModuleIndex",
            458752,
            StdTypes.DInt,
            "Index of the module in the slaves module list"
        );

        public static readonly Parameter NumberOfInputs = CommonParams.NumberOfInputs;

        public static readonly Parameter NumberOfOutputs = CommonParams.NumberOfOutputs;

        public static readonly Parameter Output = CommonParams.Output;

        public static readonly Parameter SymbolicValues = ModuleSlaveCommonParams.SymbolicValues;
    }
}
