namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Declares no members, so it serves only as a type to implement or reference.
    /// </summary>
    public interface IComplexInputsVariableSearcher
    {
    }
}
