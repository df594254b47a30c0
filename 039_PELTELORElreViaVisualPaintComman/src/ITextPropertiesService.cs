/*
 * Declares an interface with no members, so it serves only as a type.
 */
namespace PELTELOR.ElreVia.VisualPaintCommands
{
    public interface ITextPropertiesService
    {
    }
}
