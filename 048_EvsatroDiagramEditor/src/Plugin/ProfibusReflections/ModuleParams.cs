/*
 * Lists the parameters of a module, combining module-specific entries with shared instances from
 * CommonParams and ModuleSlaveCommonParams. Referencing those classes in these initialisers runs
 * their static initialisation first, so the shared fields are already set when they are read here.
 */
#region Using Directives

using System;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using System.Windows.Forms;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal abstract class ModuleParams
    {
        protected ModuleParams() { }

        public static readonly Parameter ConfigData =
            new Parameter("ConfigData", 327680, string.Empty, "Configuration data of the ProfiBus DP module");

        /// <summary>
        /// Its type string TUsrPrmData is the father that UsrPrmDataComponents gives its
        /// sub-parameters.
        /// </summary>
        public static readonly Parameter ExtPrmData =
            new Parameter("ExtPrmData", 327681, "TUsrPrmData", "Extended parameter data of the Profibus DP module");

        public static readonly Parameter Input =
            CommonParams.Input;

        public static readonly Parameter ModuleIndex =
            new Parameter("ModuleIndex", 458752, StdTypes.DInt, "Index of the module in the slaves module list");

        public static readonly Parameter NumberOfInputs =
            CommonParams.NumberOfInputs;

        public static readonly Parameter NumberOfOutputs =
            CommonParams.NumberOfOutputs;

        public static readonly Parameter Output =
            CommonParams.Output;

        public static readonly Parameter SymbolicValues =
            ModuleSlaveCommonParams.SymbolicValues;
    }
}
