// Stand-in for the host platform: a style entry an element type refers to, by name and type.
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IReferencedStyleEntry
    {
        VisualizationStyleEntryType Type { get; }

        string StyleEntryName { get; }
    }
}
