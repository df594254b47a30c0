// Stand-in for the host platform: the repository of installed element types; it names the property view's categories
// it defines for the elements' inputs.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementRepository5 : IVisualElementRepository
    {
        IVisualElementPredefinedCategories PredefinedCategories { get; }
    }

    public interface IVisualElementPredefinedCategories
    {
        string HotkeyRootCategory { get; }

        string ConfiguredInputActionsCategory { get; }
    }
}
