/*
 * Defines the input, output and channel-count parameters for reuse by other parameter lists;
 * ModuleParams exposes these same instances, not copies. Each entry pairs a name with an id from
 * which Parameter builds its NameRef. Input and Output carry neither type nor description.
 */
#region Using Directives


using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Reflection;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;

using CoDeSysConstants = _3S.ElreVia.Core.Constants;
using CodeSysResources = _3S.ElreVia.Core.Resources;

#endregion


namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal abstract class CommonParams
    {
        protected CommonParams() { }

        public static readonly Parameter Input =
            new Parameter("Input", 1, null, null);

        public static readonly Parameter NumberOfInputs =
            new Parameter("NumberOfInputs", 0, StdTypes.Word, "Number of input channels");

        public static readonly Parameter NumberOfOutputs =
            new Parameter("NumberOfOutputs", 65536, StdTypes.Word, "Number of output channels");

        public static readonly Parameter Output =
            new Parameter("Output", 65537, null, null);
    }
}
