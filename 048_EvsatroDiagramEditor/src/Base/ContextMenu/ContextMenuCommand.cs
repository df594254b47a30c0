/*
 * Names the actions a context menu can issue, from clipboard and edit actions through view toggles
 * and zoom to CSV import and export.
 */
namespace Evsatro.DiagramEditor.Base.ContextMenu
{
    public enum ContextMenuCommand
    {
        None,
        Cut,
        Copy,
        Paste,
        Delete,
        EditObject,
        Reset,
        View,
        Grid,
        Rulers,
        Ports,
        Arrowheads,
        Shadows,
        ZoomIn,
        ZoomOut,
        SnapToGrid,
        Properties,
        SiteSearch,
        ImportFromCsv,
        ExportToCsv
    }
}
