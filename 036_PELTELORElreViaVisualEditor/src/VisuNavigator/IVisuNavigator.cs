/*
 * Declares IVisuNavigator, a public interface with no members.
 */
namespace PELTELOR.ElreVia.VisualEditor.VisuNavigator
{
    public interface IVisuNavigator
    {
    }
}
