// Stand-in for the host platform: a view of two panels whose splitter the frame's commands move.
namespace PELTELOR.ElreVia.Core.Views
{
    public interface IViewHasMovableSplitter
    {
        MovableSplitterPosition MovableSplitterPosition { get; set; }
    }
}
