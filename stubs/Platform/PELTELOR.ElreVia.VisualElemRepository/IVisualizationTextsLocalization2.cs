// Stand-in for the host platform: the texts of a library in the languages it is localized to (the helper the
// active profile creates).
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualizationTextsLocalization2 : IVisualizationTextsLocalization
    {
    }
}
