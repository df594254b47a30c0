namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A complex input of a visual element, handled by an input function block.</summary>
    public interface IComplexInput
    {
        /// <summary>The name of the function block type that implements the input.</summary>
        string ImplementationName { get; }
    }
}
