namespace Protocols.AdjustingMappings
{
    /// <summary>The fragments the adjuster generates for a device; each keeps its own language model guid.</summary>
    public enum Operator
    {
        /// <summary>The function that loops over the mapping table.</summary>
        FunctionDeclarationVariableMapperFragment,

        /// <summary>The global variable list holding the mapping table.</summary>
        GlobalVariableListMapperFragment
    }
}
