/*
 * Declares no members, so it serves only as a type to implement or reference.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableSymbolLibrariesControl
    {
    }
}
