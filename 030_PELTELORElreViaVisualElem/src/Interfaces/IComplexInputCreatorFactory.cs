/*
 * Declares a public, memberless interface in the VisualElem namespace.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface IComplexInputCreatorFactory
    {
    }
}
