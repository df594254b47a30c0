/*
 * Declares an empty interface in the generated visualization namespace.
 */
namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface IRequiredExternalMethods3
    {
    }
}
