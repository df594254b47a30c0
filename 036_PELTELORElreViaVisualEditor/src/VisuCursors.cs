using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its caller (the editor's cursor while elements are dragged: plain, onto a group, out of a
    /// group). The editor's own cursor files are not there; each is the standard move cursor, its plainest form.
    /// </summary>
    internal static class VisuCursors
    {
        /// <summary>Dragging elements.</summary>
        public static Cursor Pan
        {
            get { return Cursors.SizeAll; }
        }

        /// <summary>Dragging elements onto a group, which takes them in.</summary>
        public static Cursor PanAdd
        {
            get { return Cursors.SizeAll; }
        }

        /// <summary>Dragging elements out of their group.</summary>
        public static Cursor PanRemove
        {
            get { return Cursors.SizeAll; }
        }
    }
}
