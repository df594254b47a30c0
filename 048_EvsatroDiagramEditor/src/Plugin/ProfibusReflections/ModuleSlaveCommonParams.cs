/*
 * Defines a SymbolicValues boolean parameter for reuse by other parameter lists, and ModuleParams
 * exposes this same instance. The abstract class with a protected constructor only holds the
 * static field.
 */
#region Using Directives


using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Reflection;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using System.Windows.Forms;

using CoDeSysConstants = _3S.ElreVia.Core.Constants;
using CodeSysResources = _3S.ElreVia.Core.Resources;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal abstract class ModuleSlaveCommonParams
    {
        protected ModuleSlaveCommonParams()
        {
        }

        public static readonly Parameter SymbolicValues =
            new Parameter("SymbolicValues", 524288, StdTypes.Bool, "Symbols are used to represent user parameter values");
    }
}
