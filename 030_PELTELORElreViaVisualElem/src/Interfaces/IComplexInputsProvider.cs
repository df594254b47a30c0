namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Tells which complex inputs are assigned for a basic type node of an element. Written from its callers
    /// (032's VarAssignGeneratorVisitor and the complex-inputs variable search, 026's TypeNodeCollectorComplete).
    /// </summary>
    public interface IComplexInputsProvider
    {
        /// <summary>The complex inputs assigned for the node (those of the element owning it); null where there are none.</summary>
        IComplexInput[] DetermineComplexInputs(IBasicTypeNode node);
    }
}
