/*
 * An empty interface that declares no members for implementers to provide.
 */
namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface ILanguageManager
    {
    }
}
