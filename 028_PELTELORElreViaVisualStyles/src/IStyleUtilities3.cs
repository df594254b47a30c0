/*
 * Declares an interface that extends IStyleUtilities2 and adds no members of its own.
 */
namespace PELTELOR.ElreVia.VisualStyles
{
    public interface IStyleUtilities3 : IStyleUtilities2
    {
    }
}
