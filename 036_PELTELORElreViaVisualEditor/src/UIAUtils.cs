/*
 * Small helpers for UI Automation providers: extending runtime id arrays and converting
 * System.Drawing rectangles to WPF rectangles.
 */
using System.Linq;
using System.Windows;


namespace PELTELOR.ElreVia.VisualEditor
{
    internal static class UIAUtils
    {
        /// <summary>
        /// Returns a new array; for example, [0, 0] with 3 becomes [0, 0, 3].
        /// </summary>
        internal static int[] JoinIds(int[] ids, int toAdd)
        {
            System.Diagnostics.Debug.Assert(ids != null, "ids != null");
            return ids.Concat(new int[]{toAdd}).ToArray();
        }
        
        internal static Rect Rect(System.Drawing.Rectangle r)
        {
            return new System.Windows.Rect(r.Left, r.Top, r.Width, r.Height);
        }
    }
}
