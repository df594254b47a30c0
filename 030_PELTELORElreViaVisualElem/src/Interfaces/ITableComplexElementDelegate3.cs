/*
 * Declares a public interface that extends ITableComplexElementDelegate without adding members.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITableComplexElementDelegate3 : ITableComplexElementDelegate
    {
    }
}
