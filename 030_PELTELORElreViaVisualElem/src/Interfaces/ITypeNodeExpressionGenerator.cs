namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITypeNodeExpressionGenerator
    {
    }
}
