namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A complex element's initializer that names the variables its generated code uses.</summary>
    public interface IComplexElementVariableListProvider
    {
        string[] VariableList { get; }
    }
}
