/*
 * Declares a public interface that has no members of its own.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface IElementConverter
    {
    }
}
