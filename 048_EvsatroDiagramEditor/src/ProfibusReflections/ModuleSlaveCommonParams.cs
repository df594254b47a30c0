/*
 * Holds the single boolean descriptor, with Id 524288, that both ModuleParams and SlaveParams
 * expose as SymbolicValues.
 */
namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class ModuleSlaveCommonParams
    {
        protected ModuleSlaveCommonParams() { }

        public static readonly Parameter SymbolicValues = new Parameter
        (
            "SymbolicValues",
            524288,
            StdTypes.Bool,
            "Symbols are used to represent user parameter values"
        );

    }
}
