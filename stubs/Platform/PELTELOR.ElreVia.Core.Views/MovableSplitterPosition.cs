// Stand-in for the host platform: which panels of a view with a movable splitter are shown.
namespace PELTELOR.ElreVia.Core.Views
{
    public enum MovableSplitterPosition
    {
        BothPanelsVisible,
        Panel1Visible,
        Panel2Visible
    }
}
