/*
 * Declares a public interface with no members and no base interface.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITableComplexElementDelegate4
    {
    }
}
