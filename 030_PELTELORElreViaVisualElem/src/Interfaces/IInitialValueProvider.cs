namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Gives the initial value of an element's variable that names it (by the type node's InitialValueProvider
    /// attribute). Members written from their callers (the visual editor on inserting an element).
    /// </summary>
    public interface IInitialValueProvider
    {
        object GetInitialValue(IBasicTypeNode typeNode);
    }
}
